using System.Data;
using PrineMex.DL.Infrastructure;
using PrineMex.Domain;
using PrineMex.Domain.Enums;
using PrineMex.IBL.DatabaseCache;
using PrineMex.Utilities;

namespace PrineMex.Config;

/// <summary>The installation's configuration row (tsysConfig), as last read.</summary>
public class TsysConfig
{
    public SystemConfig Config { get; private set; } = new SystemConfig { FirstRun = true };

    public void Update(IDbConnection conn)
    {
        using var table = DB.Instance.ExecuteDataset(conn,
            "SELECT AssetState, FirstRun, InstallationMode, InstallStatus, ServiceVersion, IsExtendedDisplayScanningEnabled, LatestLsPushVersion FROM tsysConfig");
        if (table.Rows.Count == 0)
        {
            return;
        }

        var row = table.Rows[0];
        Config = new SystemConfig
        {
            AssetState = Utils.FixDbNull<string>(row["AssetState"]),
            FirstRun = Utils.FixDbNull<bool>(row["FirstRun"]),
            InstallationMode = (InstallationMode)Utils.FixDbNull<int>(row["InstallationMode"]),
            InstallStatus = (InstallStatus)Utils.FixDbNull<int>(row["InstallStatus"]),
            ServiceVersion = Utils.FixDbNull<string>(row["ServiceVersion"]),
            IsExtendedDisplayScanningEnabled = Utils.FixDbNull<bool>(row["IsExtendedDisplayScanningEnabled"]),
            LatestLsPushVersion = Utils.FixDbNull<string>(row["LatestLsPushVersion"]),
        };
    }
}

public partial class TsysASServersCachedRow : ITsysASServersCachedRow
{
    public string Servername { get; set; }

    public int Listenport { get; set; }

    public int Threads { get; set; }

    public int IPThreads { get; set; }

    public bool EnableAssetRecognition { get; set; }

    public bool DoFallbackScanning { get; set; }

    public bool MAKEACTIVE { get; set; }

    public bool MergeAzureAdDevice { get; set; }
}

/// <summary>The scanning servers' settings (tsysASServers), as last read.</summary>
public class TsysAsServersCache
{
    public TsysASServersCachedRow ThisServer { get; private set; }

    public void Update(IDbConnection conn, string thisServer)
    {
        using var table = DB.Instance.ExecuteDataset(conn,
            "SELECT * FROM tsysASServers WHERE Servername = @server",
            DB.Instance.NewDBParameter("@server", thisServer));
        if (table.Rows.Count == 0)
        {
            return;
        }

        var row = table.Rows[0];
        ThisServer = new TsysASServersCachedRow
        {
            Servername = Utils.FixDbNull<string>(row["Servername"]),
            Listenport = Utils.FixDbNull<int>(row["Listenport"]),
            Threads = Utils.FixDbNull<int>(row["Threads"]),
            IPThreads = Utils.FixDbNull<int>(row["IPThreads"]),
            EnableAssetRecognition = Utils.FixDbNull<bool>(row["EnableAssetRecognition"]),
            DoFallbackScanning = Utils.FixDbNull<bool>(row["DoFallbackScanning"]),
            MAKEACTIVE = Utils.FixDbNull<bool>(row["MAKEACTIVE"]),
            MergeAzureAdDevice = Utils.FixDbNull<bool>(row["MergeAzureAdDevice"]),
        };
        ThisServer.ReadCleanupOptions(row);
    }
}
