namespace PrineMex.IDL.ChromeOs;

public interface IChromeOsRepository : IAssetDetailRepository<global::PrineMex.Domain.ChromeOs.ChromeOs>
{
}
