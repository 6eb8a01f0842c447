using System.Data;
using PrineMex.Utilities;

namespace PrineMex.Config;

/// <summary>The cleanup options of the server's row (columns of tsysASServers of the same names).</summary>
public partial class TsysASServersCachedRow
{
    public int MaxDeploymentThreads { get; set; } = 10;

    public bool RMADCOMP { get; set; }

    public bool REFRADCOMP { get; set; }

    public bool NAADCOMP { get; set; }

    public bool NACOMP { get; set; }

    public bool RMDICOMP { get; set; }

    public bool NADICOMP { get; set; }

    public bool DELHIST { get; set; }

    public bool DELSCCMCOMP { get; set; }

    public bool DELCOMP { get; set; }

    public bool NonActiveAssetRadarComp { get; set; }

    public bool NonActiveAssetRadarCompUnknownOnly { get; set; }

    public bool DelAssetRadarComp { get; set; }

    public bool DelAssetRadarCompUnknownOnly { get; set; }

    public bool RemoveDisabledAzureAdDevices { get; set; }

    public bool RemoveNotFoundAzureAdDevices { get; set; }

    public bool SetNotFoundAzureAdDevicesToNonActive { get; set; }

    public bool RefreshAzureAdDeviceDetails { get; set; }

    public bool SetDisabledAzureAdDevicesToNonActive { get; set; }

    public bool RemoveDisabledAzureAdUsers { get; set; }

    public bool RefreshAzureAdUserDetails { get; set; }

    public bool RemoveNotFoundAzureAdUsers { get; set; }

    public bool RemoveNotFoundAzureAdGroups { get; set; }

    public bool RMADUSER { get; set; }

    public bool RMDIUSER { get; set; }

    public bool RemoveNotFoundAdGroups { get; set; }

    public int NACOMPDAYS { get; set; }

    public int DELHISTDAYS { get; set; }

    public int DELDEPLOYMENTLOGDAYS { get; set; }

    public int DelSccmDataDays { get; set; }

    public int DELCOMPDAYS { get; set; }

    public int DELEVENTDAYS { get; set; }

    public int DELSYSLOGDAYS { get; set; }

    public int DELLOGONINFO { get; set; }

    public int DELUptimeDays { get; set; }

    public int DelConfigurationLogDays { get; set; }

    public int DelLoginLogDays { get; set; }

    public int DelPerformanceCounterDays { get; set; }

    public int DelWindowsClusterLogsDays { get; set; }

    public int DelHyperVLogsDays { get; set; }

    public int DelAssetRadarLogDays { get; set; }

    public int UniTableCleanupDays { get; set; }

    public int DelLapsDays { get; set; }

    public int ScanHistoryDays { get; set; }

    public int NonActiveAssetRadarCompDays { get; set; }

    public int NonActiveAssetRadarCompUnknownOnlyDays { get; set; }

    public int DelAssetRadarDays { get; set; }

    public int DelAssetRadarCompUnknownOnlyDays { get; set; }

    /// <summary>Sets each option whose column the row holds.</summary>
    internal void ReadCleanupOptions(DataRow row)
    {
        foreach (var property in GetType().GetProperties().Where(p => p.CanWrite && row.Table.Columns.Contains(p.Name)))
        {
            property.SetValue(this, property.PropertyType == typeof(bool)
                ? Utils.FixDbNull<bool>(row[property.Name])
                : property.PropertyType == typeof(int) ? Utils.FixDbNull<int>(row[property.Name]) : row[property.Name] == DBNull.Value ? null : row[property.Name]);
        }
    }
}
