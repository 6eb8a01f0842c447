using PrineMex.Domain.Mac;

namespace PrineMex.IDL.Mac;

public interface IMacOsInfoRepository : IAssetDetailRepository<MacOsInfo>
{
}
