namespace PrineMex.Utilities.License.Permissions;

public interface IDeploymentPermission
{
    bool IsDeploymentAllowed();
}
