using PrineMex.Deployment;
using PrineMex.Jobs;
using PrineMex.Utilities;
using PrineMex.Utilities.Jobs;
using Xunit;

namespace Tests.Service;

/// <summary>The deployment jobs (refused without a licence) and, behind the check, schedule → deployer → monitor.</summary>
[Collection("ServiceDatabase")]
public class DeploymentTests
{
    private static CleanupDatabase DatabaseWithOverdueSchedule(params string[] targets)
    {
        var db = new CleanupDatabase();
        db.Options("MaxDeploymentThreads = 10");
        db.Run(@"INSERT INTO tsysPackages (PackageName, SharePath, Timeout) VALUES ('App 2.0', '\\server\packages', 2)");
        db.Run("INSERT INTO tsysPackageSteps (PackageID, StepNr, Command) VALUES (1, 1, 'msiexec /i app.msi /qn')");
        db.Run($@"INSERT INTO tsysPackageSchedule (PackageID, ScheduleName, Servername, NextRun, Username, Password)
                  VALUES (1, 'Install app', '{db.ScanConfig.ThisServer}', '{CleanupDatabase.DaysAgo(1)}', 'CORP\deploy', 'pw')");
        foreach (var target in targets)
        {
            var id = db.Asset(target, 0, ip: target);
            db.Run($"INSERT INTO tsysPackageScheduleAssets (PackageScheduleID, AssetID) VALUES (1, {id})");
        }

        return db;
    }

    [Fact]
    public void TheJobsTakeTheirUnlicensedBranch()
    {
        var db = DatabaseWithOverdueSchedule("127.0.0.11");
        foreach (var job in new JobDefinition[]
                 {
                     PrineMex.DiContainer.GetInstance<DeploymentScheduleJob>(), PrineMex.DiContainer.GetInstance<DeploymentScheduleStarterJob>(),
                     PrineMex.DiContainer.GetInstance<DeploymentProcessJob>(), PrineMex.DiContainer.GetInstance<DeploymentWaitForDeployerJob>(),
                     PrineMex.DiContainer.GetInstance<DeploymentDeployerJob>(),
                 })
        {
            var args = new JobExecutionResultEventArgs(job);
            job.Execute(args);
            Assert.Equal(TimeSpan.FromMinutes(1), job.Interval);
            Assert.Equal(JobReturnStatus.Success, args.ReturnStatus);
        }

        Assert.Empty(db.ScanConfig.PackageDeploymentQueues.PackageScheduleList);
        Assert.Equal(1L, db.Run("SELECT Enabled FROM tsysPackageSchedule"));
    }

    [Fact]
    public async Task ARepeatingScheduleIsQueuedAndMovesOnByWholeIntervals()
    {
        var db = DatabaseWithOverdueSchedule("127.0.0.11");
        // Overdue by 24 h 25 min: whole hourly intervals on, the next run is 25 intervals later.
        var previous = DateTime.Parse(CleanupDatabase.DaysAgo(1)).AddMinutes(-25);
        db.Run($"UPDATE tsysPackageSchedule SET RepeatInterval = 60, NextRun = '{previous:yyyy-MM-dd HH:mm:ss}'");
        var scanConfig = db.ScanConfig;

        await DeploymentRuleProcessor.ProcessDeploymentRuleScheduleOverdueInternalAsync(PrineMex.DL.Infrastructure.DB.Instance, scanConfig,
            PrineMex.DiContainer.GetInstance<IDateTimeService>());
        Assert.Empty(scanConfig.PackageDeploymentQueues.PackageScheduleList);
        await DeploymentRuleProcessor.ProcessDeploymentRuleRepeatIntervalOverdueInternalAsync(PrineMex.DL.Infrastructure.DB.Instance, scanConfig,
            PrineMex.DiContainer.GetInstance<IDateTimeService>(), PrineMex.DiContainer.GetInstance<Ralvorix.Scanning.IAssetFactory>());

        Assert.Single(scanConfig.PackageDeploymentQueues.PackageScheduleList);
        Assert.Equal(1L, db.Run("SELECT Enabled FROM tsysPackageSchedule"));
        var next = DateTime.Parse((string)db.Run("SELECT NextRun FROM tsysPackageSchedule"));
        Assert.Equal(previous.AddMinutes(25 * 60), next);
        scanConfig.PackageDeploymentQueues.PackageScheduleList.Clear();
    }

    [Fact]
    public async Task BehindTheCheckAScheduleIsDeployedMonitoredAndLogged()
    {
        var folder = Directory.CreateTempSubdirectory("prinemex-windows").FullName;
        const string program = "\"programs\": { \"remotedeployment_x64.exe\": ";
        File.WriteAllText(Path.Combine(folder, "127.0.0.11.json"), "{ \"credentials\": [ { \"user\": \"CORP\\\\deploy\", \"password\": \"pw\" } ], " + program +
            "{ \"exits\": true, \"registry\": { \"HKLM\\\\SOFTWARE\\\\ralvorix\\\\Remote Deployment\\\\{1}\": " +
            "{ \"Success\": \"1\", \"Errorcode\": \"0\", \"LastStepID\": \"1\", \"Errormessage\": \"stop(success)\", \"Version\": \"2.0\" } } } } }");
        File.WriteAllText(Path.Combine(folder, "127.0.0.13.json"), "{ " + program + "{ } } }");
        // .14 reports success with a step that is no number; .15 never reports, and its step is no number either.
        const string key = "\"registry\": { \"HKLM\\\\SOFTWARE\\\\ralvorix\\\\Remote Deployment\\\\{1}\": ";
        File.WriteAllText(Path.Combine(folder, "127.0.0.14.json"), "{ " + program + "{ \"exits\": true, " + key + "{ \"Success\": \"1\", \"LastStepID\": \"x\" } } } } }");
        File.WriteAllText(Path.Combine(folder, "127.0.0.15.json"), "{ " + program + "{ " + key + "{ \"LastStepID\": \"x\" } } } } }");
        var previous = Environment.GetEnvironmentVariable("WINDOWS_STANDIN_DIR");
        Environment.SetEnvironmentVariable("WINDOWS_STANDIN_DIR", folder);
        try
        {
            // .11 reports success, .12 does not answer, .13 never reports (its program keeps running).
            var db = DatabaseWithOverdueSchedule("127.0.0.11", "127.0.0.12", "127.0.0.13", "127.0.0.14", "127.0.0.15");
            var scanConfig = db.ScanConfig;
            var dateTime = PrineMex.DiContainer.GetInstance<IDateTimeService>();
            var dbAccess = PrineMex.DL.Infrastructure.DB.Instance;

            await DeploymentRuleProcessor.ProcessDeploymentRuleScheduleOverdueInternalAsync(dbAccess, scanConfig, dateTime);
            Assert.Equal(5, scanConfig.PackageDeploymentQueues.PackageScheduleList.Count);
            Assert.Equal(0L, db.Run("SELECT Enabled FROM tsysPackageSchedule"));

            PrineMex.DiContainer.GetInstance<PackageDeployer>().CheckPackageDeployer(dbAccess, scanConfig, new FolderConnecter(), dateTime);
            for (var i = 0; i < 300 && db.Count("tsysPackageScheduleAssets", "Status = 2") < 5; i++)
            {
                await DeploymentWorker.StartPackageQueueMonitor(dbAccess, scanConfig, dateTime);
                await Task.Delay(50);
            }

            Assert.Equal(1, db.Count("tsysPackageLogs", "Ipaddress = '127.0.0.11' AND Errormessage LIKE 'Preliminary checks complete!%'"));
            Assert.Equal(1, db.Count("tsysPackageLogs", "Ipaddress = '127.0.0.11' AND Success = 1 AND Version = '2.0' AND LastStepID IS NULL AND Errormessage LIKE '%stop(success)%'"));
            Assert.Equal(1, db.Count("tsysPackageLogs", "Ipaddress = '127.0.0.12' AND Success = 0 AND Errormessage LIKE '%RPC server is unavailable%'"));
            Assert.Equal(1, db.Count("tsysPackageLogs", "Ipaddress = '127.0.0.13' AND Success = 0 AND Errorcode = -1 AND Errormessage LIKE '%Stopping deployment executable: Successful%'"));
            Assert.Equal(1, db.Count("tsysPackageLogs", "Ipaddress = '127.0.0.14' AND Success = 1 AND LastStepID IS NULL AND Errormessage LIKE '%not in a correct format%'"));
            Assert.Equal(1, db.Count("tsysPackageLogs", "Ipaddress = '127.0.0.15' AND Success = 0 AND Errorcode = -1 AND LastStepID IS NULL AND Errormessage LIKE 'Package timeout reached!%'"));
            Assert.Equal(0, db.Count("tsysPackageLogs", "Errormessage LIKE '%task couldn''t be removed%'"));
            Assert.Equal(0, scanConfig.DeploymentThreads);
        }
        finally
        {
            Environment.SetEnvironmentVariable("WINDOWS_STANDIN_DIR", previous);
        }
    }
}
