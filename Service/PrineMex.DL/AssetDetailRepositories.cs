using System.Data;
using System.Linq.Expressions;
using System.Reflection;
using PrineMex.DL.Infrastructure;
using PrineMex.Domain;
using PrineMex.Domain.Linux;
using PrineMex.Domain.Mac;
using PrineMex.Domain.Recognition;
using PrineMex.IDL;
using PrineMex.IDL.ChromeOs;
using PrineMex.IDL.Linux;
using PrineMex.IDL.Mac;
using PrineMex.Utilities;
using Ralvorix.EF.Toolkit;

namespace PrineMex.DL;

/// <summary>
/// One row per asset of an OS-specific table (tblLinuxSystem, tblMacOSInfo, tblChromeOs): the
/// columns are named after the entity's properties, its key column after <c>Id</c>.
/// </summary>
public abstract class AssetDetailRepository<T> : IAssetDetailRepository<T> where T : new()
{
    private readonly string _table;
    private readonly string _idColumn;
    private static readonly PropertyInfo IdProperty = typeof(T).GetProperty("Id");
    private static readonly PropertyInfo[] Columns = typeof(T).GetProperties().Where(p => p.Name != "Id").ToArray();

    protected AssetDetailRepository(string table, string idColumn)
    {
        _table = table;
        _idColumn = idColumn;
    }

    public bool Any(Expression<Func<T, bool>> predicate)
    {
        using var context = new DatabaseContext();
        return ReadAll(context).Any(predicate.Compile());
    }

    public T FirstOrDefault(Expression<Func<T, bool>> predicate, IDbContext context) =>
        ReadAll(context).FirstOrDefault(predicate.Compile());

    public T AddOrUpdateAndSave(T entity, IDbContext context)
    {
        var parameters = Columns.Select(p => DB.Instance.NewDBParameter("@" + p.Name, p.GetValue(entity)))
            .Append(DB.Instance.NewDBParameter("@id", IdProperty.GetValue(entity))).ToArray();
        if ((int)IdProperty.GetValue(entity) == 0)
        {
            DB.Instance.ExecuteNonQuery(context.Connection,
                $"INSERT INTO {_table} ({string.Join(", ", Columns.Select(p => p.Name))}) VALUES ({string.Join(", ", Columns.Select(p => "@" + p.Name))})",
                parameters);
            IdProperty.SetValue(entity, Convert.ToInt32(DB.Instance.ExecuteScalar(context.Connection, "SELECT last_insert_rowid()")));
        }
        else
        {
            DB.Instance.ExecuteNonQuery(context.Connection,
                $"UPDATE {_table} SET {string.Join(", ", Columns.Select(p => p.Name + " = @" + p.Name))} WHERE {_idColumn} = @id",
                parameters);
        }

        return entity;
    }

    private IEnumerable<T> ReadAll(IDbContext context)
    {
        using var table = DB.Instance.ExecuteDataset(context.Connection, $"SELECT * FROM {_table}");
        return table.Rows.Cast<DataRow>().Select(row =>
        {
            var entity = new T();
            IdProperty.SetValue(entity, Utils.FixDbNull<int>(row[_idColumn]));
            foreach (var column in Columns)
            {
                column.SetValue(entity, row[column.Name] == DBNull.Value ? null :
                    Convert.ChangeType(row[column.Name], Nullable.GetUnderlyingType(column.PropertyType) ?? column.PropertyType));
            }

            return entity;
        }).ToList();
    }
}

public class LinuxSystemRepository : AssetDetailRepository<LinuxSystem>, ILinuxSystemRepository
{
    public LinuxSystemRepository() : base("tblLinuxSystem", "Id")
    {
    }
}

public class MacOsInfoRepository : AssetDetailRepository<MacOsInfo>, IMacOsInfoRepository
{
    public MacOsInfoRepository() : base("tblMacOSInfo", "Id")
    {
    }
}

public class ChromeOsRepository : AssetDetailRepository<global::PrineMex.Domain.ChromeOs.ChromeOs>, IChromeOsRepository
{
    public ChromeOsRepository() : base("tblChromeOs", "ChromeOsId")
    {
    }
}

/// <summary>The custom fields of an asset (tblAssetCustom).</summary>
public class AssetCustomRepository : IAssetCustomRepository
{
    public AssetCustom GetByAssetId(int assetId, IDbContext context)
    {
        using var table = DB.Instance.ExecuteDataset(context.Connection,
            "SELECT AssetID, Model, ModelLock, Manufacturer, ManufacturerLock, Serialnumber, SerialnumberLock, Lastchanged FROM tblAssetCustom WHERE AssetID = @id",
            DB.Instance.NewDBParameter("@id", assetId));
        return table.Rows.Cast<DataRow>().Select(row => new AssetCustom
        {
            AssetID = Utils.FixDbNull<int>(row["AssetID"]),
            Model = Utils.FixDbNull<string>(row["Model"]),
            ModelLock = Utils.FixDbNull<bool?>(row["ModelLock"]),
            Manufacturer = Utils.FixDbNull<string>(row["Manufacturer"]),
            ManufacturerLock = Utils.FixDbNull<bool?>(row["ManufacturerLock"]),
            Serialnumber = Utils.FixDbNull<string>(row["Serialnumber"]),
            SerialnumberLock = Utils.FixDbNull<bool?>(row["SerialnumberLock"]),
            LastChanged = Utils.FixDbNull<DateTime>(row["Lastchanged"]),
        }).FirstOrDefault();
    }

    public AssetCustom UpdateAndSave(AssetCustom assetCustom, IDbContext context)
    {
        DB.Instance.ExecuteNonQuery(context.Connection,
            "UPDATE tblAssetCustom SET Model = @model, Manufacturer = @manufacturer, Serialnumber = @serial, Lastchanged = @changed WHERE AssetID = @id",
            DB.Instance.NewDBParameter("@model", assetCustom.Model),
            DB.Instance.NewDBParameter("@manufacturer", assetCustom.Manufacturer),
            DB.Instance.NewDBParameter("@serial", assetCustom.Serialnumber),
            DB.Instance.NewDBParameter("@changed", assetCustom.LastChanged),
            DB.Instance.NewDBParameter("@id", assetCustom.AssetID));
        return assetCustom;
    }
}

/// <summary>The operating systems of the recognition catalogue (tsysCatalogOs).</summary>
public class CatalogOsRepository : ICatalogOsRepository
{
    public CatalogOs FindById(int id, IDbContext context)
    {
        var name = DB.Instance.ExecuteScalar(context.Connection, "SELECT FullName FROM tsysCatalogOs WHERE Id = @id",
            DB.Instance.NewDBParameter("@id", id));
        return name == null ? null : new CatalogOs { Id = id, FullName = Utils.FixDbNull<string>(name) };
    }
}
