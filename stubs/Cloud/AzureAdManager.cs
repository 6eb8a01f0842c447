// Stand-in for the Microsoft Entra ID (Azure AD) side of the cleanup: Microsoft Graph can't be reached
// here, so the refresh and "not found" steps that would ask it only log that they were skipped; the
// steps that need only the database (delete devices of deleted assets, remove disabled users) run.
using PrineMex.BL;
using PrineMex.IBL.AzureAd;
using PrineMex.Logging;

namespace PrineMex.BL;

public class AzureAdManager : IAzureAdManager
{
    public void DeleteAzureAdDevices(List<int> assetIds) =>
        ContextSql.ExecuteIn(null, "DELETE FROM tblAzureAdDevice WHERE AssetId IN ({0})", assetIds);

    public void RemoveDisabledAzureAdUsers() =>
        ContextSql.Execute(null, "DELETE FROM tblAzureAdUser WHERE AccountEnabled = 0");

    public void RefreshAzureAdDeviceDetails() => NoGraph(nameof(RefreshAzureAdDeviceDetails));

    public void RefreshAzureAdUserDetails() => NoGraph(nameof(RefreshAzureAdUserDetails));

    public void RemoveNotFoundAzureAdUsers() => NoGraph(nameof(RemoveNotFoundAzureAdUsers));

    public void RemoveNotFoundAzureAdGroups() => NoGraph(nameof(RemoveNotFoundAzureAdGroups));

    private static void NoGraph(string step) =>
        Logger.LogSection(LogSection.Cleanup, LogLevel.Core, $"{step}: Microsoft Graph is not reachable here (stand-in), skipped");
}
