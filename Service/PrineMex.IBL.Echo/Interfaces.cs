using PrineMex.BL.Credentials;
using PrineMex.Domain;
using PrineMex.Domain.Echo;
using PrineMex.IBL.DatabaseCache;
using Ralvorix.EF.Toolkit;

namespace PrineMex.IBL.Echo;

public interface IEchoRelayConfigManagerFactory
{
    IEchoRelayConfigManager Create(ITsysASServersCachedRow thisServer, CredentialEncryption credentialEncryption);
}

public interface IEchoRelayConfigManager : IDisposable
{
    EchoRelayConfig GetEchoRelayConfig(IDbContext context, string servername);

    void CreateEchoRelayConfig(Guid installKey, AsServer asServer, IDbContext context);
}

public interface IEchoGroupManager
{
    void CreateDefaultEchoGroup(AsServer asServer, IDbContext context);
}

