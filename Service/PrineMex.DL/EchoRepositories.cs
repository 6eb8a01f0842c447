using System.Data;
using PrineMex.DL.Infrastructure;
using PrineMex.Domain.Echo;
using PrineMex.IDL.Echo;
using PrineMex.Utilities;
using Ralvorix.EF.Toolkit;

namespace PrineMex.DL;

/// <summary>The agent installations (tsysEchoAssets), one per agent key.</summary>
public class EchoAssetRepository : IEchoAssetRepository
{
    private const string Columns = "Id, EchoGroupID, ComputerUnique, AssetID, AssetType, Version, Status, Created, LastChanged";

    public EchoAsset FindById(Guid id, IDbContext context) => Read(context, "Id = @p", id.ToString());

    public EchoAsset FindByAssetId(int assetId, IDbContext context) => Read(context, "AssetID = @p", assetId);

    public EchoAsset AddAndSave(EchoAsset echoAsset, IDbContext context)
    {
        DB.Instance.ExecuteNonQuery(context.Connection,
            $"INSERT INTO tsysEchoAssets ({Columns}) VALUES (@id, @group, @unique, @asset, @type, @version, @status, @created, @changed)",
            Parameters(echoAsset));
        return echoAsset;
    }

    public EchoAsset UpdateAndSave(EchoAsset echoAsset, IDbContext context)
    {
        DB.Instance.ExecuteNonQuery(context.Connection,
            "UPDATE tsysEchoAssets SET EchoGroupID = @group, ComputerUnique = @unique, AssetID = @asset, AssetType = @type, Version = @version, Status = @status, Created = @created, LastChanged = @changed WHERE Id = @id",
            Parameters(echoAsset));
        return echoAsset;
    }

    public void UpdateAssetId(EchoAsset echoAsset, int assetId, IDbContext context)
    {
        echoAsset.AssetID = assetId;
        UpdateAndSave(echoAsset, context);
    }

    public void RemoveAndSave(EchoAsset echoAsset, IDbContext context) => RemoveById(echoAsset.Id, context);

    public void RemoveById(Guid id, IDbContext context) =>
        DB.Instance.ExecuteNonQuery(context.Connection, "DELETE FROM tsysEchoAssets WHERE Id = @id",
            DB.Instance.NewDBParameter("@id", id.ToString()));

    private static IDbDataParameter[] Parameters(EchoAsset a) => new[]
    {
        DB.Instance.NewDBParameter("@id", a.Id.ToString()),
        DB.Instance.NewDBParameter("@group", a.EchoGroupID.ToString()),
        DB.Instance.NewDBParameter("@unique", a.ComputerUnique),
        DB.Instance.NewDBParameter("@asset", a.AssetID),
        DB.Instance.NewDBParameter("@type", a.AssetType),
        DB.Instance.NewDBParameter("@version", a.Version),
        DB.Instance.NewDBParameter("@status", (int)a.Status),
        DB.Instance.NewDBParameter("@created", a.Created),
        DB.Instance.NewDBParameter("@changed", a.LastChanged),
    };

    private static EchoAsset Read(IDbContext context, string condition, object value)
    {
        using var table = DB.Instance.ExecuteDataset(context.Connection, $"SELECT {Columns} FROM tsysEchoAssets WHERE {condition}",
            DB.Instance.NewDBParameter("@p", value));
        return table.Rows.Cast<DataRow>().Select(row => new EchoAsset
        {
            Id = Guid.Parse((string)row["Id"]),
            EchoGroupID = Guid.TryParse(Utils.FixDbNull<string>(row["EchoGroupID"]), out var group) ? group : Guid.Empty,
            ComputerUnique = Utils.FixDbNull<string>(row["ComputerUnique"]),
            AssetID = Utils.FixDbNull<int?>(row["AssetID"]),
            AssetType = Utils.FixDbNull<int?>(row["AssetType"]),
            Version = Utils.FixDbNull<string>(row["Version"]),
            Status = (EchoAssetStatus)Utils.FixDbNull<int>(row["Status"]),
            Created = Utils.FixDbNull<DateTime>(row["Created"]),
            LastChanged = Utils.FixDbNull<DateTime>(row["LastChanged"]),
        }).FirstOrDefault();
    }
}

/// <summary>The agent groups (tsysEchoGroups).</summary>
public class EchoGroupRepository : IEchoGroupRepository
{
    public Guid GetDefaultGroupId(IDbContext context) =>
        Guid.TryParse(Utils.FixDbNull<string>(DB.Instance.ExecuteScalar(context.Connection,
            "SELECT Id FROM tsysEchoGroups WHERE IsDefault = 1")), out var id) ? id : Guid.Empty;

    public EchoGroup FindById(Guid id, IDbContext context)
    {
        using var table = DB.Instance.ExecuteDataset(context.Connection, "SELECT Id, Name, Status FROM tsysEchoGroups WHERE Id = @id",
            DB.Instance.NewDBParameter("@id", id.ToString()));
        return table.Rows.Cast<DataRow>().Select(row => new EchoGroup
        {
            Id = id,
            Name = Utils.FixDbNull<string>(row["Name"]),
            Status = (EchoAssetGroupStatus)Utils.FixDbNull<int>(row["Status"]),
        }).FirstOrDefault();
    }
}

/// <summary>The installation's relay settings (tsysEchoRelayConfig), as the start path created them.</summary>
public class EchoRelayConfigRepository : IEchoRelayConfigRepository
{
    public EchoRelayConfig GetEchoRelayConfig(IDbContext context) =>
        new global::PrineMex.BL.EchoRelayConfigManager(null).GetEchoRelayConfig(context, null);
}
