using PrineMex.Config;
using PrineMex.DL.Infrastructure;
using PrineMex.Utilities;
using PrineMex.Utilities.Jobs;

namespace PrineMex.Jobs;

/// <summary>Reads the settings that the web console changes (tsysConfig, tsysASServers) again.</summary>
public class ConfigRefreshJob : JobDefinition
{
    private readonly ScanConfiguration _scanConfig;
    private readonly IDateTimeService _dateTimeService;

    public ConfigRefreshJob(ScanConfiguration scanConfig, IDateTimeService dateTimeService) : base(TimeSpan.FromMinutes(1))
    {
        _scanConfig = scanConfig ?? throw new ArgumentNullException(nameof(scanConfig));
        _dateTimeService = dateTimeService ?? throw new ArgumentNullException(nameof(dateTimeService));
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
        using var conn = DB.Instance.NewDbConnection();
        DB.Instance.OpenConn(conn);
        _scanConfig.Refresh(conn, DB.Instance, _dateTimeService);
        e.ReturnStatus = JobReturnStatus.Success;
    }
}
