using System.Data;
using System.Net;
using PrineMex.BL;
using PrineMex.Domain.Deployment;
using PrineMex.Domain.Scanning;
using PrineMex.Logging;
using PrineMex.Utilities;
using PrineMex.Utilities.Data;
using Ralvorix.Scanning;

/// <summary>
/// Queues the deployments of the schedules (tsysPackageSchedule) of this server whose time has come:
/// one DeploymentPackage per asset of the schedule, for the package deployer. A schedule without a
/// repeat interval runs once; a repeating one gets its next run time (global namespace: the
/// deployment jobs name it through a file-level alias).
/// </summary>
public static class DeploymentRuleProcessor
{
    public static Task ProcessDeploymentRuleScheduleOverdueInternalAsync(IDB db, IScanConfig scanConfig, IDateTimeService dateTimeService)
    {
        QueueOverdueSchedules(db, scanConfig, dateTimeService, false, () => new ScanningAsset());
        return Task.CompletedTask;
    }

    public static Task ProcessDeploymentRuleRepeatIntervalOverdueInternalAsync(IDB db, IScanConfig scanConfig,
        IDateTimeService dateTimeService, IAssetFactory assetFactory)
    {
        QueueOverdueSchedules(db, scanConfig, dateTimeService, true, assetFactory.Create);
        return Task.CompletedTask;
    }

    private static void QueueOverdueSchedules(IDB db, IScanConfig scanConfig, IDateTimeService dateTimeService, bool repeating, Func<ScanningAsset> createAsset)
    {
        var now = dateTimeService.GetDatabaseDateTime();
        using var conn = db.NewDbConnection();
        using var schedules = db.ExecuteDataset(conn,
            @"SELECT s.PackageScheduleID, s.ScheduleName, s.NextRun, s.RepeatInterval, s.Executor, s.Username, s.Password, s.IsVisible,
              p.PackageID, p.PackageName, p.SharePath, p.Timeout, p.Rescan, p.ShutDown, p.ShutDownTime, p.RunMode
              FROM tsysPackageSchedule s INNER JOIN tsysPackages p ON p.PackageID = s.PackageID
              WHERE s.Servername = @server AND s.Enabled = 1 AND s.NextRun <= @now AND " + (repeating ? "s.RepeatInterval > 0" : "s.RepeatInterval = 0"),
            db.NewDBParameter("@server", scanConfig.ThisServer), db.NewDBParameter("@now", now));
        foreach (DataRow schedule in schedules.Rows)
        {
            var scheduleId = Utils.FixDbNullInt(schedule["PackageScheduleID"]);
            var packageId = Utils.FixDbNullInt(schedule["PackageID"]);
            using var steps = db.ExecuteDataset(conn, "SELECT StepNr, Command FROM tsysPackageSteps WHERE PackageID = @package ORDER BY StepNr",
                db.NewDBParameter("@package", packageId));
            var commands = steps.Rows.Cast<DataRow>().ToDictionary(r => Utils.FixDbNullInt(r["StepNr"]), r => Utils.FixDbNull<string>(r["Command"]));
            using var assets = db.ExecuteDataset(conn,
                @"SELECT a.AssetID, a.AssetUnique, a.AssetName, a.Domain, a.IPAddress, a.FQDN FROM tsysPackageScheduleAssets sa
                  INNER JOIN tblAssets a ON a.AssetID = sa.AssetID WHERE sa.PackageScheduleID = @schedule",
                db.NewDBParameter("@schedule", scheduleId));
            foreach (DataRow row in assets.Rows)
            {
                var asset = createAsset();
                asset.AssetID = row["AssetID"].ToString();
                asset.AssetUnique = Utils.FixDbNull<string>(row["AssetUnique"]);
                asset.AssetName = Utils.FixDbNull<string>(row["AssetName"]);
                asset.Domain = Utils.FixDbNull<string>(row["Domain"]);
                asset.IpAddress = Utils.FixDbNull<string>(row["IPAddress"]);
                asset.ScanDestination = asset.IpAddress ?? Utils.FixDbNull<string>(row["FQDN"]) ?? asset.AssetName;
                var user = Utils.FixDbNull<string>(schedule["Username"]);
                var package = new DeploymentPackage
                {
                    Guid = Guid.NewGuid().ToString(),
                    PackageID = packageId,
                    PackageName = Utils.FixDbNull<string>(schedule["PackageName"]),
                    PackageScheduleID = scheduleId,
                    ScheduleName = Utils.FixDbNull<string>(schedule["ScheduleName"]),
                    SharePath = Utils.FixDbNull<string>(schedule["SharePath"]),
                    Executor = Utils.FixDbNull<string>(schedule["Executor"]),
                    Destination = asset.ScanDestination,
                    ExecutionMode = (ExecutionMode)Utils.FixDbNullInt(schedule["RunMode"]),
                    IsVisible = Utils.FixDbNull<bool>(schedule["IsVisible"]),
                    ThisScanningAsset = asset,
                    UserName = user,
                    Password = new NetworkCredential(string.Empty, Utils.FixDbNull<string>(schedule["Password"]) ?? string.Empty).SecurePassword,
                    CredShowName = user,
                    ShareUserName = string.Empty,
                    StepCount = commands.Count,
                    CommandDic = commands,
                    Timeout = Utils.FixDbNullInt(schedule["Timeout"]),
                    Rescan = Utils.FixDbNull<bool>(schedule["Rescan"]),
                    ShutDown = Utils.FixDbNullInt(schedule["ShutDown"]),
                    ShutDownTime = Utils.FixDbNullInt(schedule["ShutDownTime"]),
                };
                lock (scanConfig.PackageDeploymentQueues.PackageScheduleListLock)
                {
                    scanConfig.PackageDeploymentQueues.PackageScheduleList.Add(package);
                }

                db.ExecuteNonQuery(conn, "UPDATE tsysPackageScheduleAssets SET Status = 1, Guid = @guid, Ended = NULL WHERE PackageScheduleID = @schedule AND AssetID = @asset",
                    db.NewDBParameter("@guid", package.Guid), db.NewDBParameter("@schedule", scheduleId), db.NewDBParameter("@asset", asset.AssetID));
            }

            // A repeating schedule moves on by whole intervals past now; a single one is done.
            var interval = TimeSpan.FromMinutes(Utils.FixDbNullInt(schedule["RepeatInterval"]));
            var next = Utils.FixDbNull<DateTime>(schedule["NextRun"]);
            while (repeating && next <= now)
            {
                next += interval;
            }

            db.ExecuteNonQuery(conn, "UPDATE tsysPackageSchedule SET NextRun = @next, Enabled = @enabled, LastRun = @now WHERE PackageScheduleID = @schedule",
                db.NewDBParameter("@next", next), db.NewDBParameter("@enabled", repeating), db.NewDBParameter("@now", now),
                db.NewDBParameter("@schedule", scheduleId));
            Logger.LogSection(LogSection._1410_packages, LogLevel.Info,
                $"Deployment schedule '{schedule["ScheduleName"]}' is due: package '{schedule["PackageName"]}' queued for {assets.Rows.Count} asset(s)");
        }
    }
}
