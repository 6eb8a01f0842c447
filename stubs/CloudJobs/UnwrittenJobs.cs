// Stand-ins for the jobs that ServiceStart starts but whose code the first commit does not hold
// (nothing says what they do beyond their names). Each is registered and runs on its interval; a
// run does nothing.
using PrineMex.Utilities.Jobs;

namespace PrineMex.BL.Jobs;

/// <summary>Stand-in: no code in the first commit.</summary>
public class AssetRadarJob : JobDefinition
{
    public AssetRadarJob() : base(TimeSpan.FromMinutes(5))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: no code in the first commit.</summary>
public class SyncNetworkInterfacesJob : JobDefinition
{
    public SyncNetworkInterfacesJob() : base(TimeSpan.FromMinutes(10))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: no code in the first commit.</summary>
public class SsdpDiscoveryJob : JobDefinition
{
    public SsdpDiscoveryJob() : base(TimeSpan.FromMinutes(30))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: no code in the first commit.</summary>
public class ActiveScanJob : JobDefinition
{
    public ActiveScanJob() : base(TimeSpan.FromMinutes(5))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: no code in the first commit.</summary>
public class WorkgroupScanningJob : JobDefinition
{
    public WorkgroupScanningJob() : base(TimeSpan.FromMinutes(30))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: no code in the first commit.</summary>
public class ServiceStatusJob : JobDefinition
{
    public ServiceStatusJob() : base(TimeSpan.FromMinutes(5))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: no code in the first commit.</summary>
public class RescanAssetsJob : JobDefinition
{
    public RescanAssetsJob() : base(TimeSpan.FromMinutes(5))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: no code in the first commit.</summary>
public class EventLogScheduleJob : JobDefinition
{
    public EventLogScheduleJob() : base(TimeSpan.FromMinutes(30))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: no code in the first commit.</summary>
public class UserScanningJob : JobDefinition
{
    public UserScanningJob() : base(TimeSpan.FromMinutes(30))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: no code in the first commit.</summary>
public class ScanProgressJob : JobDefinition
{
    public ScanProgressJob() : base(TimeSpan.FromMinutes(5))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: no code in the first commit.</summary>
public class CreateDefaultPerformanceScanningTargetJob : JobDefinition
{
    public CreateDefaultPerformanceScanningTargetJob() : base(TimeSpan.FromHours(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: no code in the first commit.</summary>
public class LdapConfigurationTestJob : JobDefinition
{
    public LdapConfigurationTestJob() : base(TimeSpan.FromHours(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: no code in the first commit.</summary>
public class MailProcessingJob : JobDefinition
{
    public MailProcessingJob() : base(TimeSpan.FromMinutes(5))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: no code in the first commit.</summary>
public class EventLogMailingJob : JobDefinition
{
    public EventLogMailingJob() : base(TimeSpan.FromHours(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: no code in the first commit.</summary>
public class ReportMailingJob : JobDefinition
{
    public ReportMailingJob() : base(TimeSpan.FromHours(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: no code in the first commit.</summary>
public class PerformanceCounterScanningJob : JobDefinition
{
    public PerformanceCounterScanningJob() : base(TimeSpan.FromMinutes(15))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: no code in the first commit.</summary>
public class NotificationsJob : JobDefinition
{
    public NotificationsJob() : base(TimeSpan.FromMinutes(15))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: no code in the first commit.</summary>
public class JsonImportJob : JobDefinition
{
    public JsonImportJob() : base(TimeSpan.FromMinutes(5))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: no code in the first commit.</summary>
public class LogThreadsJob : JobDefinition
{
    public LogThreadsJob() : base(TimeSpan.FromDays(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}

/// <summary>Stand-in: no code in the first commit.</summary>
public class ExtendedDisplayScanningJob : JobDefinition
{
    public ExtendedDisplayScanningJob() : base(TimeSpan.FromDays(1))
    {
        TriggerOnStartup = false;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}
