using System.Data;
using PrineMex.Utilities.Data;

namespace PrineMex.DL.Infrastructure;

public interface ISqlRepository
{
    void TruncateDeviceRecognition(IDB db, IDbConnection conn);

    void TruncateRecognitionQueue(IDB db, IDbConnection conn);
}

/// <summary>SQL pieces that differ between SQL Server and the database stand-in.</summary>
public class SqlRepository : ISqlRepository
{
    /// <summary>The SQL for today's date moved by <paramref name="days"/> days.</summary>
    public string GetCurrentDateCondition(int days) =>
        DB.Instance.IsSqlServer ? $"DATEADD(day, {days}, GETDATE())" : $"datetime('now', 'localtime', '{days} days')";

    public int GetNumberOfServers(IDB db, IDbConnection conn) =>
        Convert.ToInt32(db.ExecuteScalar(conn, "SELECT COUNT(1) FROM tsysASServers"));

    public void TruncateDeviceRecognition(IDB db, IDbConnection conn) =>
        db.ExecuteNonQuery(conn, "DELETE FROM tblDeviceRecognition");

    public void TruncateRecognitionQueue(IDB db, IDbConnection conn) =>
        db.ExecuteNonQuery(conn, "DELETE FROM RecognitionQueue");

    /// <summary>The id of the asset with this AssetUnique; 0 when there is none.</summary>
    public int GetAssetIdForAssetUnique(IDB db, string assetUnique)
    {
        using var conn = db.NewDbConnection();
        return Convert.ToInt32(db.ExecuteScalar(conn, "SELECT AssetID FROM tblAssets WHERE AssetUnique = @unique",
            db.NewDBParameter("@unique", assetUnique)) ?? 0);
    }

    /// <summary>Links an AD computer object to its asset (tblADComputers).</summary>
    public void SetAdObjectForAdComputer(IDB db, IDbConnection conn, int objectId, int assetId)
    {
        db.ExecuteNonQuery(conn, "DELETE FROM tblADComputers WHERE ADObjectID = @object OR AssetID = @asset",
            db.NewDBParameter("@object", objectId), db.NewDBParameter("@asset", assetId));
        db.ExecuteNonQuery(conn, "INSERT INTO tblADComputers (ADObjectID, AssetID) VALUES (@object, @asset)",
            db.NewDBParameter("@object", objectId), db.NewDBParameter("@asset", assetId));
    }
}
