using PrineMex.Config;
using PrineMex.DL.Infrastructure;
using PrineMex.Interfaces;

namespace PrineMex.BL;

/// <summary>The scans of this server, queued or running: one row per asset in tsysCurrentScans until its scan ends.</summary>
public partial class ScanProgressManager : IScanProgress
{
    private readonly ScanConfiguration _scanConfig;

    public ScanProgressManager(ScanConfiguration scanConfig)
    {
        _scanConfig = scanConfig;
    }

    private void AddScan(string assetUnique)
    {
        using var conn = DB.Instance.NewDbConnection();
        DB.Instance.ExecuteNonQuery(conn, "INSERT INTO tsysCurrentScans (AssetUnique, ScanServer, Started) VALUES (@assetUnique, @server, @started)",
            DB.Instance.NewDBParameter("@assetUnique", assetUnique),
            DB.Instance.NewDBParameter("@server", _scanConfig.ThisServer),
            DB.Instance.NewDBParameter("@started", DateTime.Now));
    }

    public void DeleteScan(string assetUnique)
    {
        using var conn = DB.Instance.NewDbConnection();
        DB.Instance.ExecuteNonQuery(conn, "DELETE FROM tsysCurrentScans WHERE AssetUnique = @assetUnique",
            DB.Instance.NewDBParameter("@assetUnique", assetUnique));
    }
}
