using PrineMex.BL;
using PrineMex.Utilities;
using PrineMex.Utilities.Data;

/// <summary>
/// Takes the place of 015 DeploymentWorker.cs until that file joins the build with the
/// System.Management stand-in (issue 11); delete this file then.
/// </summary>
internal static class DeploymentWorker
{
    public static Task StartPackageQueueMonitor(IDB idb, IScanConfig iscanconfig, IDateTimeService idatetimeservice) =>
        Task.CompletedTask;
}
