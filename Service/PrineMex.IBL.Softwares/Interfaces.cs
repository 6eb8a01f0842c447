using PrineMex.Domain.Softwares;
using Ralvorix.EF.Toolkit;
using Ralvorix.IScanning.MsStore;

namespace PrineMex.IBL.Softwares;

public interface ISoftwareManager
{
    int CleanUpSoftwareDuplicates(IDbContext context, int take);

    int CleanUpMacApplicationDuplicates(IDbContext context, int take);

    IEnumerable<Software> GetWindowsSoftwareByAssetId(int assetId, IDbContext context);

    void BulkDeleteAndSaveWindowsSoftware(List<Software> software, IDbContext context);

    void BulkInsertAndSaveWindowsSoftware(List<Software> software, IDbContext context);

    void BulkUpdateAndSaveWindowsSoftware(List<Software> software, IDbContext context);

    Software MapMsStoreScanResultToSoftware(MsStoreApp app, int assetId, IDbContext context);
}

/// <summary>Finds or adds the software's name and publisher (tblSoftwareUni) and sets its id.</summary>
public interface ISoftwareUniManager
{
    void SetSoftwareUniId(Software software, IDbContext context);
}

public interface ISoftwareHistoryManager
{
    int CleanUpSoftwareHistoryDuplicates(IDbContext context, int take);
}
