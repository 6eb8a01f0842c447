using PrineMex.BL;
using PrineMex.Utilities;
using PrineMex.Utilities.Data;
using Ralvorix.Scanning;

/// <summary>
/// Runs the deployment rules whose time has come (global namespace: the deployment jobs name it
/// through a file-level alias). Filled in with the deployment work (issue 11).
/// </summary>
public static class DeploymentRuleProcessor
{
    public static Task ProcessDeploymentRuleScheduleOverdueInternalAsync(IDB db, IScanConfig scanConfig, IDateTimeService dateTimeService) =>
        Task.CompletedTask;

    public static Task ProcessDeploymentRuleRepeatIntervalOverdueInternalAsync(IDB db, IScanConfig scanConfig,
        IDateTimeService dateTimeService, IAssetFactory assetFactory) =>
        Task.CompletedTask;
}
