namespace PrineMex.IBL.DatabaseCache;

/// <summary>The cleanup options of this server (columns of tsysASServers of the same names).</summary>
public partial interface ITsysASServersCachedRow
{
    /// <summary>How many deployments run at the same time (server options page).</summary>
    int MaxDeploymentThreads { get; }

    bool RMADCOMP { get; }

    bool REFRADCOMP { get; }

    bool NAADCOMP { get; }

    bool NACOMP { get; }

    bool RMDICOMP { get; }

    bool NADICOMP { get; }

    bool DELHIST { get; }

    bool DELSCCMCOMP { get; }

    bool DELCOMP { get; }

    bool NonActiveAssetRadarComp { get; }

    bool NonActiveAssetRadarCompUnknownOnly { get; }

    bool DelAssetRadarComp { get; }

    bool DelAssetRadarCompUnknownOnly { get; }

    bool RemoveDisabledAzureAdDevices { get; }

    bool RemoveNotFoundAzureAdDevices { get; }

    bool SetNotFoundAzureAdDevicesToNonActive { get; }

    bool RefreshAzureAdDeviceDetails { get; }

    bool SetDisabledAzureAdDevicesToNonActive { get; }

    bool RemoveDisabledAzureAdUsers { get; }

    bool RefreshAzureAdUserDetails { get; }

    bool RemoveNotFoundAzureAdUsers { get; }

    bool RemoveNotFoundAzureAdGroups { get; }

    bool RMADUSER { get; }

    bool RMDIUSER { get; }

    bool RemoveNotFoundAdGroups { get; }

    int NACOMPDAYS { get; }

    int DELHISTDAYS { get; }

    int DELDEPLOYMENTLOGDAYS { get; }

    int DelSccmDataDays { get; }

    int DELCOMPDAYS { get; }

    int DELEVENTDAYS { get; }

    int DELSYSLOGDAYS { get; }

    int DELLOGONINFO { get; }

    int DELUptimeDays { get; }

    int DelConfigurationLogDays { get; }

    int DelLoginLogDays { get; }

    int DelPerformanceCounterDays { get; }

    int DelWindowsClusterLogsDays { get; }

    int DelHyperVLogsDays { get; }

    int DelAssetRadarLogDays { get; }

    int UniTableCleanupDays { get; }

    int DelLapsDays { get; }

    int ScanHistoryDays { get; }

    int NonActiveAssetRadarCompDays { get; }

    int NonActiveAssetRadarCompUnknownOnlyDays { get; }

    int DelAssetRadarDays { get; }

    int DelAssetRadarCompUnknownOnlyDays { get; }
}
