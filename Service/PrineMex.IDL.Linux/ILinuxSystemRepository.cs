using PrineMex.Domain.Linux;

namespace PrineMex.IDL.Linux;

public interface ILinuxSystemRepository : IAssetDetailRepository<LinuxSystem>
{
}
