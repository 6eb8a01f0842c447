// Stand-ins for the jobs whose work needs a service that can't be had here: the vendor's cloud,
// Azure, Intune, Office 365, AWS, Chrome OS, SCCM, AirWatch, warranty look-ups, auto-update
// download and phone-home, metrics and the vendor's catalogues. Each is registered and runs on its
// interval; a run does nothing.
using PrineMex.Utilities.Jobs;

namespace PrineMex.LECServiceAgent.BL.Jobs;

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class WarrantyScanJob : JobDefinition
{
    public WarrantyScanJob() : base(TimeSpan.FromHours(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class WarrantyPrerequisitesJob : JobDefinition
{
    public WarrantyPrerequisitesJob() : base(TimeSpan.FromHours(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class CloudPrerequisitesJob : JobDefinition
{
    public CloudPrerequisitesJob() : base(TimeSpan.FromHours(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class AlignCloudInstallationDetailsJob : JobDefinition
{
    public AlignCloudInstallationDetailsJob() : base(TimeSpan.FromHours(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class LecGetSiteInstallationsJob : JobDefinition
{
    public LecGetSiteInstallationsJob() : base(TimeSpan.FromHours(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class CheckForServiceUpdatesJob : JobDefinition
{
    public CheckForServiceUpdatesJob() : base(TimeSpan.FromHours(6))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class CheckForPendingUpdateJob : JobDefinition
{
    public CheckForPendingUpdateJob() : base(TimeSpan.FromHours(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class CheckAutoUpdateRequisitesJob : JobDefinition
{
    public CheckAutoUpdateRequisitesJob() : base(TimeSpan.FromHours(6))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class CheckForUserTriggersInAutoUpdatesJob : JobDefinition
{
    public CheckForUserTriggersInAutoUpdatesJob() : base(TimeSpan.FromMinutes(5))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class AutoUpdatePhoneHomeJob : JobDefinition
{
    public AutoUpdatePhoneHomeJob() : base(TimeSpan.FromDays(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class EnablePushToCloudJob : JobDefinition
{
    public EnablePushToCloudJob() : base(TimeSpan.FromMinutes(10))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class ScanningQueueStatusJob : JobDefinition
{
    public ScanningQueueStatusJob() : base(TimeSpan.FromMinutes(10))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class InstallationDataAndScanServerStatusJob : JobDefinition
{
    public InstallationDataAndScanServerStatusJob() : base(TimeSpan.FromHours(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class LecMessageHandlerJob : JobDefinition
{
    public LecMessageHandlerJob() : base(TimeSpan.FromMinutes(10))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class SetCloudDualModeJob : JobDefinition
{
    public SetCloudDualModeJob() : base(TimeSpan.FromHours(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class CloudEncryptionJob : JobDefinition
{
    public CloudEncryptionJob() : base(TimeSpan.FromHours(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class AzureScanningJob : JobDefinition
{
    public AzureScanningJob() : base(TimeSpan.FromHours(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class IntuneScanningJob : JobDefinition
{
    public IntuneScanningJob() : base(TimeSpan.FromHours(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class IntuneV2ScanningJob : JobDefinition
{
    public IntuneV2ScanningJob() : base(TimeSpan.FromHours(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class Office365ScanningJob : JobDefinition
{
    public Office365ScanningJob() : base(TimeSpan.FromHours(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class Office365V2ScanningJob : JobDefinition
{
    public Office365V2ScanningJob() : base(TimeSpan.FromHours(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class AzureAdScanningJob : JobDefinition
{
    public AzureAdScanningJob() : base(TimeSpan.FromHours(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class AwsScanningJob : JobDefinition
{
    public AwsScanningJob() : base(TimeSpan.FromHours(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class ChromeOsScanningJob : JobDefinition
{
    public ChromeOsScanningJob() : base(TimeSpan.FromHours(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class SccmScanningJob : JobDefinition
{
    public SccmScanningJob() : base(TimeSpan.FromHours(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class AirWatchScanningJob : JobDefinition
{
    public AirWatchScanningJob() : base(TimeSpan.FromHours(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class MetricsJob : JobDefinition
{
    public MetricsJob() : base(TimeSpan.FromDays(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class UpdateDeviceCatalogDataJob : JobDefinition
{
    public UpdateDeviceCatalogDataJob() : base(TimeSpan.FromDays(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class UpdateCatalogSoftwareDataJob : JobDefinition
{
    public UpdateCatalogSoftwareDataJob() : base(TimeSpan.FromDays(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class ResourceApiJob : JobDefinition
{
    public ResourceApiJob() : base(TimeSpan.FromDays(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: needs a cloud or vendor service.</summary>
public class RiskInsightsJob : JobDefinition
{
    public RiskInsightsJob() : base(TimeSpan.FromDays(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}
