using System.Data;
using PrineMex.DL.Infrastructure;
using PrineMex.Domain;
using PrineMex.Domain.Enums;
using PrineMex.Domain.Recognition;
using PrineMex.IBL.AssetChangeLog;
using PrineMex.IBL.Recognition;
using PrineMex.IDL;
using PrineMex.IDL.Recognition;
using PrineMex.Utilities;
using PrineMex.Utilities.BaseClasses;
using Ralvorix.EF.Toolkit;

namespace PrineMex.DL;

public class AssetRepository : IAssetRepository
{
    internal const string Columns =
        "AssetID, AssetName, Domain, Assettype, IPAddress, Mac, FQDN, OScode, Version, BuildNumber, Lastseen, Lastchanged";

    public List<Asset> GetAssetsWithDeviceRecognition(IDbContext context) =>
        Read(context.Connection, $"SELECT {Columns} FROM tblAssets WHERE Mac IN (SELECT MacAddress FROM tblDeviceRecognition)");

    public Asset GetAssetByAssetUnique(string assetUnique)
    {
        using var context = new DatabaseContext();
        return Read(context.Connection, $"SELECT {Columns} FROM tblAssets WHERE AssetUnique = @unique",
            DB.Instance.NewDBParameter("@unique", assetUnique)).FirstOrDefault();
    }

    public Asset UpdateAndSave(Asset asset)
    {
        using var context = new DatabaseContext();
        DB.Instance.ExecuteNonQuery(context.Connection,
            "UPDATE tblAssets SET Assettype = @type, OScode = @os, Version = @version, BuildNumber = @build, Lastchanged = @changed WHERE AssetID = @id",
            DB.Instance.NewDBParameter("@type", (int)asset.Assettype),
            DB.Instance.NewDBParameter("@os", asset.OScode),
            DB.Instance.NewDBParameter("@version", asset.Version),
            DB.Instance.NewDBParameter("@build", asset.BuildNumber),
            DB.Instance.NewDBParameter("@changed", asset.LastChanged),
            DB.Instance.NewDBParameter("@id", asset.Id));
        return asset;
    }

    internal static List<Asset> Read(IDbConnection conn, string sql, params IDbDataParameter[] parameters)
    {
        using var table = DB.Instance.ExecuteDataset(conn, sql, parameters);
        return table.Rows.Cast<DataRow>().Select(row => new Asset
        {
            Id = Utils.FixDbNull<int>(row["AssetID"]),
            AssetName = Utils.FixDbNull<string>(row["AssetName"]),
            Domain = Utils.FixDbNull<string>(row["Domain"]),
            Assettype = (AssetTypes)Utils.FixDbNull<int>(row["Assettype"]),
            IPAddress = Utils.FixDbNull<string>(row["IPAddress"]),
            Mac = Utils.FixDbNull<string>(row["Mac"]),
            FQDN = Utils.FixDbNull<string>(row["FQDN"]),
            OScode = Utils.FixDbNull<string>(row["OScode"]),
            Version = Utils.FixDbNull<string>(row["Version"]),
            BuildNumber = Utils.FixDbNull<string>(row["BuildNumber"]),
            Lastseen = Utils.FixDbNull<DateTime>(row["Lastseen"]),
            LastChanged = Utils.FixDbNull<DateTime>(row["Lastchanged"]),
        }).ToList();
    }
}

public class DeviceRecognitionRepository : IDeviceRecognitionRepository
{
    public IList<DeviceRecognition> FindByMacAddresses(List<string> macAddresses, IDbContext context)
    {
        if (macAddresses.Count == 0)
        {
            return new List<DeviceRecognition>();
        }

        var names = macAddresses.Select((_, i) => "@mac" + i).ToList();
        using var table = DB.Instance.ExecuteDataset(context.Connection,
            $"SELECT MacAddress, Type, Brand, Model, Serial, OsName, OsVersion, OsBuild, OsId FROM tblDeviceRecognition WHERE MacAddress IN ({string.Join(", ", names)})",
            macAddresses.Select((mac, i) => DB.Instance.NewDBParameter(names[i], mac)).ToArray());
        return table.Rows.Cast<DataRow>().Select(row => new DeviceRecognition
        {
            MacAddress = Utils.FixDbNull<string>(row["MacAddress"]),
            Type = (AssetTypes)Utils.FixDbNull<int>(row["Type"]),
            Brand = Utils.FixDbNull<string>(row["Brand"]),
            Model = Utils.FixDbNull<string>(row["Model"]),
            Serial = Utils.FixDbNull<string>(row["Serial"]),
            OsName = Utils.FixDbNull<string>(row["OsName"]),
            OsVersion = Utils.FixDbNull<string>(row["OsVersion"]),
            OsBuild = Utils.FixDbNull<string>(row["OsBuild"]),
            OsId = Utils.FixDbNull<int?>(row["OsId"]),
        }).ToList();
    }

    /// <summary>Removes the recognitions added before <paramref name="olderThan"/> whose MAC address no asset has.</summary>
    public int RemoveOldAndUnlinked(DateTime olderThan, IDbContext context) =>
        DB.Instance.ExecuteNonQuery(context.Connection, "DELETE FROM tblDeviceRecognition WHERE Added < @date AND " + global::PrineMex.BL.ContextSql.Unlinked,
            DB.Instance.NewDBParameter("@date", olderThan));
}

/// <summary>Records which source changed which field of an asset (tblAssetChangeLog).</summary>
public class AssetChangeTracker : IAssetChangeTracker
{
    private readonly IDateTimeService _dateTimeService;

    public AssetChangeTracker(IDateTimeService dateTimeService)
    {
        _dateTimeService = dateTimeService;
    }

    /// <summary>The fields that the recognition of an existing asset stands for are logged as set by recognition.</summary>
    public void CreateChangeLogsForExistingAsset(Asset asset, DeviceRecognition recognition, IDbContext context)
    {
        var fields = new Dictionary<AssetField, AssetChangeSource> { [AssetField.AssetType] = AssetChangeSource.Recognition };
        if (!string.IsNullOrEmpty(recognition.OsName))
        {
            fields[AssetField.Os] = AssetChangeSource.Recognition;
        }

        if (!string.IsNullOrEmpty(recognition.OsVersion))
        {
            fields[AssetField.OsVersion] = AssetChangeSource.Recognition;
        }

        Log(context.Connection, asset.Id, fields);
    }

    public void AddChangeLogForChangedAsset(int assetId, AssetChangeSource source, Func<Asset> save,
        Dictionary<AssetField, AssetChangeSource> fieldChanges)
    {
        save();
        using var context = new DatabaseContext();
        Log(context.Connection, assetId, fieldChanges?.Where(f => !CustomFields.Contains(f.Key)).ToDictionary());
    }

    public void AddChangeLogForChangedAssetCustom(int assetId, AssetChangeSource source, Func<AssetCustom> save,
        Dictionary<AssetField, AssetChangeSource> fieldChanges)
    {
        save();
        using var context = new DatabaseContext();
        Log(context.Connection, assetId, fieldChanges?.Where(f => CustomFields.Contains(f.Key)).ToDictionary());
    }

    /// <summary>The fields kept in tblAssetCustom; the others are tblAssets'.</summary>
    private static readonly AssetField[] CustomFields = { AssetField.AssetModel, AssetField.AssetManufacturer, AssetField.Serialnumber };

    /// <summary>The fields that a scan changed, from the asset as it was before the scan and as it is stored now.</summary>
    public void AddChangeLogForChangedAsset(Asset assetBefore, AssetCustom assetCustomBefore)
    {
        if (assetBefore == null)
        {
            return;
        }

        using var context = new DatabaseContext();
        using var now = DB.Instance.ExecuteDataset(context.Connection,
            "SELECT a.Assettype, a.OScode, a.Version, a.BuildNumber, c.Model, c.Manufacturer, c.Serialnumber FROM tblAssets a LEFT JOIN tblAssetCustom c ON c.AssetID = a.AssetID WHERE a.AssetID = @id",
            DB.Instance.NewDBParameter("@id", assetBefore.Id));
        if (now.Rows.Count == 0)
        {
            return;
        }

        var row = now.Rows[0];
        var fields = new Dictionary<AssetField, AssetChangeSource>();
        void Compare(AssetField field, object before, object after)
        {
            if (!string.Equals(Convert.ToString(before), Convert.ToString(after == DBNull.Value ? null : after)))
            {
                fields[field] = AssetChangeSource.Scan;
            }
        }

        Compare(AssetField.AssetType, (int)assetBefore.Assettype, Convert.ToInt32(row["Assettype"]));
        Compare(AssetField.Os, assetBefore.OScode, row["OScode"]);
        Compare(AssetField.OsVersion, assetBefore.Version, row["Version"]);
        Compare(AssetField.BuildNumber, assetBefore.BuildNumber, row["BuildNumber"]);
        Compare(AssetField.AssetModel, assetCustomBefore?.Model, row["Model"]);
        Compare(AssetField.AssetManufacturer, assetCustomBefore?.Manufacturer, row["Manufacturer"]);
        Compare(AssetField.Serialnumber, assetCustomBefore?.Serialnumber, row["Serialnumber"]);
        Log(context.Connection, assetBefore.Id, fields);
    }

    /// <summary>True when the last change of the field came from <paramref name="source"/>.</summary>
    public bool IsAssetFieldUpdatedBySource(int assetId, AssetField field, AssetChangeSource source)
    {
        using var context = new DatabaseContext();
        var last = DB.Instance.ExecuteScalar(context.Connection,
            "SELECT TOP 1 Source FROM tblAssetChangeLog WHERE AssetID = @id AND Field = @field ORDER BY Id DESC",
            DB.Instance.NewDBParameter("@id", assetId), DB.Instance.NewDBParameter("@field", (int)field));
        return last != null && last != DBNull.Value && Convert.ToInt32(last) == (int)source;
    }

    private void Log(IDbConnection conn, int assetId, Dictionary<AssetField, AssetChangeSource> fields)
    {
        foreach (var field in fields ?? new Dictionary<AssetField, AssetChangeSource>())
        {
            DB.Instance.ExecuteNonQuery(conn,
                "INSERT INTO tblAssetChangeLog (AssetID, Field, Source, Changed) VALUES (@id, @field, @source, @changed)",
                DB.Instance.NewDBParameter("@id", assetId),
                DB.Instance.NewDBParameter("@field", (int)field.Key),
                DB.Instance.NewDBParameter("@source", (int)field.Value),
                DB.Instance.NewDBParameter("@changed", _dateTimeService.GetDatabaseDateTime()));
        }
    }
}

/// <summary>
/// Negotiated terms (tsysConfig.NegotiatedTerms): an installation under negotiated terms has
/// device recognition switched off on every scanning server.
/// </summary>
public class NegotiatedTermsManager : INegotiatedTermsManager
{
    public bool HasNegotiatedTerms(IDbContext context) =>
        !string.IsNullOrWhiteSpace(Utils.FixDbNull<string>(
            DB.Instance.ExecuteScalar(context.Connection, "SELECT NegotiatedTerms FROM tsysConfig")));

    public void UpdateNegotiatedTermsIfNotSet(IDbContext context) =>
        DB.Instance.ExecuteNonQuery(context.Connection,
            "UPDATE tsysConfig SET NegotiatedTermsSet = @now WHERE NegotiatedTermsSet IS NULL",
            DB.Instance.NewDBParameter("@now", DateTime.Now));

    public void DisableDeviceRecognitionForAllScanServers(IDbContext context) =>
        DB.Instance.ExecuteNonQuery(context.Connection, "UPDATE tsysASServers SET EnableAssetRecognition = 0");
}
