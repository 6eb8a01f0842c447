using Ralvorix.EF.Toolkit;

namespace PrineMex.IBL.Softwares;

public interface ISoftwareManager
{
    int CleanUpSoftwareDuplicates(IDbContext context, int amountOfAssetIds);

    int CleanUpMacApplicationDuplicates(IDbContext context, int amountOfAssetIds);
}

public interface ISoftwareHistoryManager
{
    int CleanUpSoftwareHistoryDuplicates(IDbContext context, int amountOfAssetIds);
}
