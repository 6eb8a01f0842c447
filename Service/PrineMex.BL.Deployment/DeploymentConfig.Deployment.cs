using System.ComponentModel;
using System.Management;
using System.Text;
using PrineMex.Domain.Deployment;
using PrineMex.Logging;
using PrineMex.Utilities;
using PrineMex.Utilities.Data;

namespace PrineMex.BL.Deployment;

/// <summary>The bookkeeping of a deployment: its log rows (tsysPackageLogs) and its asset's state (tsysPackageScheduleAssets).</summary>
public static partial class DeploymentConfig
{
    public enum Type
    {
        Deployment = 1,
    }

    /// <summary>The host to reach for the asset: "." for this server itself.</summary>
    public static string ProcessScanDestination(string scanDestination, string thisServer) =>
        string.IsNullOrEmpty(scanDestination) || string.Equals(scanDestination, thisServer, StringComparison.OrdinalIgnoreCase)
            ? "."
            : scanDestination;

    public static void WriteDeploymentLog(DeploymentLogging log, IDB db, IDateTimeService dateTimeService)
    {
        using var conn = db.NewDbConnection();
        db.ExecuteNonQuery(conn,
            @"INSERT INTO tsysPackageLogs (PackageID, PackageScheduleID, AssetID, TypeID, Servername, Ipaddress, Guid, Version, Success,
              Errorcode, LastStepID, Errormessage, IsVisible, Executor, ScheduleName, Destination, RunMode, Added)
              VALUES (@package, @schedule, @asset, @type, @server, @ip, @guid, @version, @success, @errorcode, @laststep, @message,
              @visible, @executor, @schedulename, @destination, @runmode, @added)",
            db.NewDBParameter("@package", log.PackageID), db.NewDBParameter("@schedule", log.PackageScheduleID),
            db.NewDBParameter("@asset", log.AssetID), db.NewDBParameter("@type", log.TypeID), db.NewDBParameter("@server", log.Servername),
            db.NewDBParameter("@ip", log.Ipaddress), db.NewDBParameter("@guid", log.Guid), db.NewDBParameter("@version", log.Version),
            db.NewDBParameter("@success", log.Success), db.NewDBParameter("@errorcode", log.Errorcode),
            db.NewDBParameter("@laststep", log.LastStepID), db.NewDBParameter("@message", log.Errormessage),
            db.NewDBParameter("@visible", log.IsVisible), db.NewDBParameter("@executor", log.Executor),
            db.NewDBParameter("@schedulename", log.ScheduleName), db.NewDBParameter("@destination", log.Destination),
            db.NewDBParameter("@runmode", log.RunMode), db.NewDBParameter("@added", dateTimeService.GetDatabaseDateTime()));
    }

    /// <summary>Marks the package done on its asset.</summary>
    public static void EndDeployment(DeploymentPackage package, IDB db, IScanConfig scanConfig, IDateTimeService dateTimeService)
    {
        using var conn = db.NewDbConnection();
        db.ExecuteNonQuery(conn,
            "UPDATE tsysPackageScheduleAssets SET Status = 2, Ended = @now WHERE PackageScheduleID = @schedule AND AssetID = @asset",
            db.NewDBParameter("@now", dateTimeService.GetDatabaseDateTime()), db.NewDBParameter("@schedule", package.PackageScheduleID),
            db.NewDBParameter("@asset", package.ThisScanningAsset.AssetID));
    }

    /// <summary>Frees the package's deployer slot.</summary>
    public static void ServiceReset(DeploymentPackage package, DeploymentLogging deploymentLog, IScanConfig scanConfig)
    {
        lock (scanConfig.PackageDeploymentQueues.PackageScheduleListLock)
        {
            scanConfig.DeploymentThreads = Math.Max(0, scanConfig.DeploymentThreads - 1);
        }

        Logger.LogSection(LogSection._1410_packages, LogLevel.Info,
            $"Deployment {package.Guid} of '{package.PackageName}' on {package.ThisScanningAsset.AssetName} ended: " +
            $"{(deploymentLog.Success ? "success" : "failed")}. {deploymentLog.Errormessage}");
    }

    /// <summary>The text of a Windows error code (a step's exit code or a task's last result).</summary>
    public static string FailErrorMsg(int errorCode) =>
        $"Error {errorCode} (0x{errorCode:X8}): {new Win32Exception(errorCode).Message}";
}

/// <summary>What the monitor's error handling needs of a failed poll.</summary>
public class DeploymentContext
{
    public DeploymentPackage Package { get; set; }

    public IDB Database { get; set; }

    public IScanConfig ScanConfig { get; set; }

    public IDateTimeService DateTimeService { get; set; }

    public Exception Exception { get; set; }

    public DeploymentLogging DeploymentLog { get; set; }

    public int ErrorCode { get; set; }

    public bool ResultNoError { get; set; }

    public object LastStepID { get; set; }

    public string ConnectionPath { get; set; }

    public ConnectionOptions WmiOptions { get; set; }

    public StringBuilder StringBuilderResult { get; set; }
}

/// <summary>One row of the deployment log (tsysPackageLogs).</summary>
public class DeploymentLogging
{
    public int AssetID { get; set; }

    public int PackageID { get; set; }

    public int PackageScheduleID { get; set; }

    public int TypeID { get; set; }

    public string Servername { get; set; }

    public string Ipaddress { get; set; }

    public string Guid { get; set; }

    public string Version { get; set; }

    public bool Success { get; set; }

    public int Errorcode { get; set; }

    /// <summary>The step the package stopped at: a number, the text the asset wrote, or DBNull after the last step.</summary>
    public object LastStepID { get; set; }

    public string Errormessage { get; set; }

    public bool IsVisible { get; set; }

    public string Executor { get; set; }

    public string ScheduleName { get; set; }

    public string Destination { get; set; }

    public int RunMode { get; set; }
}
