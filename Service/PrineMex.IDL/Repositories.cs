using System.Linq.Expressions;
using PrineMex.Domain;
using PrineMex.Domain.Recognition;
using Ralvorix.EF.Toolkit;

namespace PrineMex.IDL;

public interface IAssetRepository
{
    List<Asset> GetAssetsWithDeviceRecognition(IDbContext context);

    Asset GetAssetByAssetUnique(string assetUnique);

    Asset UpdateAndSave(Asset asset);
}

public interface IAssetCustomRepository
{
    AssetCustom GetByAssetId(int assetId, IDbContext context);

    AssetCustom UpdateAndSave(AssetCustom assetCustom, IDbContext context);
}

public interface ICatalogOsRepository
{
    CatalogOs FindById(int id, IDbContext context);
}

/// <summary>The queries that the OS-specific tables (Linux, macOS, Chrome OS) share.</summary>
public interface IAssetDetailRepository<T>
{
    bool Any(Expression<Func<T, bool>> predicate);

    T FirstOrDefault(Expression<Func<T, bool>> predicate, IDbContext context);

    T AddOrUpdateAndSave(T entity, IDbContext context);
}
