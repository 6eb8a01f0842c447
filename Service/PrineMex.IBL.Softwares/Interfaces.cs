using Ralvorix.EF.Toolkit;

namespace PrineMex.IBL.Softwares;

public interface ISoftwareManager
{
    int CleanUpSoftwareDuplicates(IDbContext context, int take);

    int CleanUpMacApplicationDuplicates(IDbContext context, int take);
}

public interface ISoftwareHistoryManager
{
    int CleanUpSoftwareHistoryDuplicates(IDbContext context, int take);
}
