using System.Data;
using PrineMex.DL.Infrastructure;
using PrineMex.Utilities;

namespace PrineMex.Domain.Scanning;

/// <summary>
/// Writes a scanned asset to tblAssets (matched on AssetUnique, else added) and its hardware
/// fields to tblAssetCustom, keeping locked fields; the asset gets its AssetID.
/// </summary>
internal static class ScanningAssetWriter
{
    public static ScanningAsset Save(ScanningAsset asset, IDbConnection conn, IDateTimeService dateTimeService, bool fromAgent)
    {
        var db = DB.Instance;
        var now = dateTimeService.GetDatabaseDateTime();
        var id = db.ExecuteScalar(conn, "SELECT AssetID FROM tblAssets WHERE AssetUnique = @unique",
            db.NewDBParameter("@unique", asset.AssetUnique));
        IDbDataParameter[] Parameters() => new[]
        {
            db.NewDBParameter("@unique", asset.AssetUnique), db.NewDBParameter("@name", asset.AssetName),
            db.NewDBParameter("@domain", asset.Domain), db.NewDBParameter("@type", (int)asset.AssetType),
            db.NewDBParameter("@ip", asset.IpAddress), db.NewDBParameter("@mac", asset.Mac),
            db.NewDBParameter("@fqdn", asset.DNSName), db.NewDBParameter("@now", now),
            db.NewDBParameter("@agent", fromAgent ? asset.LsAgentVersion : null),
            db.NewDBParameter("@direct", asset.LsAgentVersionDirect),
            db.NewDBParameter("@relay", asset.LsAgentVersionThroughRelay),
            db.NewDBParameter("@id", id),
        };

        if (id == null)
        {
            db.ExecuteNonQuery(conn,
                "INSERT INTO tblAssets (AssetUnique, AssetName, Domain, Assettype, IPAddress, Mac, FQDN, Firstseen, Lastseen, Lastchanged) VALUES (@unique, @name, @domain, @type, @ip, @mac, @fqdn, @now, @now, @now)",
                Parameters());
            id = db.ExecuteScalar(conn, "SELECT last_insert_rowid()");
        }
        else
        {
            db.ExecuteNonQuery(conn,
                "UPDATE tblAssets SET AssetName = @name, Domain = @domain, Assettype = @type, IPAddress = @ip, Mac = @mac, FQDN = @fqdn, Lastseen = @now, Lastchanged = @now WHERE AssetID = @id",
                Parameters());
        }

        asset.AssetID = Convert.ToString(id);
        if (fromAgent)
        {
            WriteAgentVersions(asset, conn, now);
        }

        var custom = new[]
        {
            db.NewDBParameter("@id", id), db.NewDBParameter("@manufacturer", asset.Manufacturer ?? string.Empty),
            db.NewDBParameter("@model", asset.Model ?? string.Empty), db.NewDBParameter("@serial", asset.SerialNumber ?? string.Empty),
            db.NewDBParameter("@now", now),
        };
        if (Utils.FixDbNull<long>(db.ExecuteScalar(conn, "SELECT COUNT(1) FROM tblAssetCustom WHERE AssetID = @id", db.NewDBParameter("@id", id))) == 0)
        {
            db.ExecuteNonQuery(conn,
                "INSERT INTO tblAssetCustom (AssetID, Manufacturer, Model, Serialnumber, State, Lastchanged) VALUES (@id, @manufacturer, @model, @serial, 1, @now)",
                custom);
        }
        else
        {
            db.ExecuteNonQuery(conn,
                "UPDATE tblAssetCustom SET Manufacturer = CASE WHEN ManufacturerLock = 1 OR @manufacturer = '' THEN Manufacturer ELSE @manufacturer END, Model = CASE WHEN ModelLock = 1 OR @model = '' THEN Model ELSE @model END, Serialnumber = CASE WHEN SerialnumberLock = 1 OR @serial = '' THEN Serialnumber ELSE @serial END, Lastchanged = @now WHERE AssetID = @id",
                custom);
        }

        return asset;
    }

    /// <summary>The agent's version, and when and in which version it (or the push client) reported directly or through the relay.</summary>
    public static void WriteAgentVersions(ScanningAsset asset, IDbConnection conn, DateTime now)
    {
        var db = DB.Instance;
        db.ExecuteNonQuery(conn,
            "UPDATE tblAssets SET LsPushVersion = COALESCE(@push, LsPushVersion), LastLsPush = CASE WHEN @push IS NULL THEN LastLsPush ELSE @now END, LsAgentVersion = COALESCE(@agent, LsAgentVersion), LsAgentVersionDirect = COALESCE(@direct, LsAgentVersionDirect), LastLsAgentDirect = CASE WHEN @direct IS NULL THEN LastLsAgentDirect ELSE @now END, LsAgentVersionThroughRelay = COALESCE(@relay, LsAgentVersionThroughRelay), LastLsAgentThroughRelay = CASE WHEN @relay IS NULL THEN LastLsAgentThroughRelay ELSE @now END WHERE AssetID = @id",
            db.NewDBParameter("@push", asset.LsPushVersion), db.NewDBParameter("@agent", asset.LsAgentVersion), db.NewDBParameter("@direct", asset.LsAgentVersionDirect),
            db.NewDBParameter("@relay", asset.LsAgentVersionThroughRelay), db.NewDBParameter("@now", now), db.NewDBParameter("@id", asset.AssetIdNumeric));
    }
}
