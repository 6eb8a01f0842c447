// Stand-ins for the jobs that ServiceStart starts but whose code the first commit does not hold
// (nothing says what they do beyond their names). Each is registered and runs on its interval; a
// run does nothing.
using PrineMex.Utilities.Jobs;

namespace PrineMex.BL.Jobs;

public class AssetRadarJob() : StandInJob(TimeSpan.FromMinutes(5));
public class SyncNetworkInterfacesJob() : StandInJob(TimeSpan.FromMinutes(10));
public class SsdpDiscoveryJob() : StandInJob(TimeSpan.FromMinutes(30));
public class ActiveScanJob() : StandInJob(TimeSpan.FromMinutes(5));
public class WorkgroupScanningJob() : StandInJob(TimeSpan.FromMinutes(30));
public class ServiceStatusJob() : StandInJob(TimeSpan.FromMinutes(5));
public class RescanAssetsJob() : StandInJob(TimeSpan.FromMinutes(5));
public class EventLogScheduleJob() : StandInJob(TimeSpan.FromMinutes(30));
public class UserScanningJob() : StandInJob(TimeSpan.FromMinutes(30));
public class ScanProgressJob() : StandInJob(TimeSpan.FromMinutes(5));
public class CreateDefaultPerformanceScanningTargetJob() : StandInJob(TimeSpan.FromHours(1));
public class LdapConfigurationTestJob() : StandInJob(TimeSpan.FromHours(1));
public class MailProcessingJob() : StandInJob(TimeSpan.FromMinutes(5));
public class EventLogMailingJob() : StandInJob(TimeSpan.FromHours(1));
public class ReportMailingJob() : StandInJob(TimeSpan.FromHours(1));
public class PerformanceCounterScanningJob() : StandInJob(TimeSpan.FromMinutes(15));
public class NotificationsJob() : StandInJob(TimeSpan.FromMinutes(15));
public class JsonImportJob() : StandInJob(TimeSpan.FromMinutes(5));
public class LogThreadsJob() : StandInJob(TimeSpan.FromDays(1));
public class ExtendedDisplayScanningJob() : StandInJob(TimeSpan.FromDays(1));
