using PrineMex.Domain.Echo;
using Ralvorix.EF.Toolkit;

namespace PrineMex.IDL.Echo;

public interface IEchoAssetRepository
{
    EchoAsset FindById(Guid id, IDbContext context);

    EchoAsset FindByAssetId(int assetId, IDbContext context);

    EchoAsset AddAndSave(EchoAsset echoAsset, IDbContext context);

    EchoAsset UpdateAndSave(EchoAsset echoAsset, IDbContext context);

    void RemoveAndSave(EchoAsset echoAsset, IDbContext context);

    void RemoveById(Guid id, IDbContext context);

    void UpdateAssetId(EchoAsset echoAsset, int assetId, IDbContext context);
}

public interface IEchoGroupRepository
{
    Guid GetDefaultGroupId(IDbContext context);

    EchoGroup FindById(Guid id, IDbContext context);
}

public interface IEchoRelayConfigRepository
{
    EchoRelayConfig GetEchoRelayConfig(IDbContext context);
}
