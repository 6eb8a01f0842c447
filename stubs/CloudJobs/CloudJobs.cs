// Stand-ins for the jobs whose work needs a service that can't be had here: the vendor's cloud
// (with its asset recognition service and the agents' cloud configuration and asset sync), Azure,
// Intune, Office 365, AWS, Chrome OS, SCCM, AirWatch, warranty look-ups, auto-update download and
// phone-home, metrics and the vendor's catalogues. Each is registered and runs on its interval; a
// run does nothing, but WarrantyPrerequisitesJob's answers the warranty check as failed.
using PrineMex.Utilities.Jobs;

namespace PrineMex.LECServiceAgent.BL.Jobs;

public class WarrantyScanJob() : StandInJob(TimeSpan.FromHours(1));

/// <summary>The vendor's warranty service can't be reached from here, so the warranty check that the console
/// starts for this server (WarrantyPrerequisitesResult NULL) is answered 1, failed.</summary>
public class WarrantyPrerequisitesJob() : StandInJob(TimeSpan.FromMinutes(1))
{
    public override void Execute(JobExecutionResultEventArgs e)
    {
        var db = global::PrineMex.DL.Infrastructure.DB.Instance;
        db.ExecuteNonQuery("UPDATE tsysASServers SET WarrantyPrerequisitesResult = 1 WHERE Servername = @server AND WarrantyPrerequisitesResult IS NULL",
            db.NewDBParameter("@server", global::PrineMex.Service.ServiceStart.ScanConfig.ThisServer));
        e.ReturnStatus = JobReturnStatus.Success;
    }
}

public class CloudPrerequisitesJob() : StandInJob(TimeSpan.FromHours(1));
public class AlignCloudInstallationDetailsJob() : StandInJob(TimeSpan.FromHours(1));
public class LecGetSiteInstallationsJob() : StandInJob(TimeSpan.FromHours(1));
public class CheckForServiceUpdatesJob() : StandInJob(TimeSpan.FromHours(6));
public class CheckForPendingUpdateJob() : StandInJob(TimeSpan.FromHours(1));
public class CheckAutoUpdateRequisitesJob() : StandInJob(TimeSpan.FromHours(6));
public class CheckForUserTriggersInAutoUpdatesJob() : StandInJob(TimeSpan.FromMinutes(5));
public class AutoUpdatePhoneHomeJob() : StandInJob(TimeSpan.FromDays(1));
public class EnablePushToCloudJob() : StandInJob(TimeSpan.FromMinutes(10));
public class ScanningQueueStatusJob() : StandInJob(TimeSpan.FromMinutes(10));
public class InstallationDataAndScanServerStatusJob() : StandInJob(TimeSpan.FromHours(1));
public class LecMessageHandlerJob() : StandInJob(TimeSpan.FromMinutes(10));
public class SetCloudDualModeJob() : StandInJob(TimeSpan.FromHours(1));
public class CloudEncryptionJob() : StandInJob(TimeSpan.FromHours(1));
public class AzureScanningJob() : StandInJob(TimeSpan.FromHours(1));
public class IntuneScanningJob() : StandInJob(TimeSpan.FromHours(1));
public class IntuneV2ScanningJob() : StandInJob(TimeSpan.FromHours(1));
public class Office365ScanningJob() : StandInJob(TimeSpan.FromHours(1));
public class Office365V2ScanningJob() : StandInJob(TimeSpan.FromHours(1));
public class AzureAdScanningJob() : StandInJob(TimeSpan.FromHours(1));
public class AwsScanningJob() : StandInJob(TimeSpan.FromHours(1));
public class ChromeOsScanningJob() : StandInJob(TimeSpan.FromHours(1));
public class SccmScanningJob() : StandInJob(TimeSpan.FromHours(1));
public class AirWatchScanningJob() : StandInJob(TimeSpan.FromHours(1));
public class MetricsJob() : StandInJob(TimeSpan.FromDays(1));
public class UpdateDeviceCatalogDataJob() : StandInJob(TimeSpan.FromDays(1));
public class UpdateCatalogSoftwareDataJob() : StandInJob(TimeSpan.FromDays(1));
public class ResourceApiJob() : StandInJob(TimeSpan.FromDays(1));
public class RiskInsightsJob() : StandInJob(TimeSpan.FromDays(1));
public class RecognitionPrerequisitesJob() : StandInJob(TimeSpan.FromHours(1));
public class RecognitionDispatchJob() : StandInJob(TimeSpan.FromMinutes(1));
public class RecognitionFillQueueJob() : StandInJob(TimeSpan.FromMinutes(10));
public class RecognitionNewInstallDispatchJob() : StandInJob(TimeSpan.FromMinutes(10));
public class SyncEchoConfigurationJob() : StandInJob(TimeSpan.FromMinutes(5));
public class SynchronizeEchoAssetsJob() : StandInJob(TimeSpan.FromMinutes(5));
