using PrineMex.BL;
using PrineMex.DL;
using PrineMex.DL.Toolkit;
using Ralvorix.EF.Toolkit;

namespace PrineMex.DL.Repositories.Azure;

/// <summary>The Azure network interfaces (tblAzureNetworkInterface) and their links to VMs and resource groups.</summary>
public class AzureNetworkInterfaceRepository
{
    private readonly DbContextFactory _dbContextFactory;

    public AzureNetworkInterfaceRepository(DbContextFactory dbContextFactory)
    {
        _dbContextFactory = dbContextFactory;
    }

    public void UnlinkVirtualMachineInterfaces(IEnumerable<int> virtualMachineIds, IDbContext context) =>
        Unlink("AzureVirtualMachineId", virtualMachineIds, context);

    public void UnlinkResourceGroupInterfaces(IEnumerable<int> resourceGroupIds, IDbContext context) =>
        Unlink("AzureResourceGroupId", resourceGroupIds, context);

    private void Unlink(string column, IEnumerable<int> ids, IDbContext context)
    {
        using var own = context == null ? _dbContextFactory.Create() : null;
        ContextSql.ExecuteIn(context ?? own, $"UPDATE tblAzureNetworkInterface SET {column} = NULL WHERE {column} IN ({{0}})", ids);
    }
}
