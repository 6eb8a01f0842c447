using Ralvorix.EF.Toolkit;

namespace PrineMex.BL.Credentials;

public interface ILapsCredentialManager
{
    void CleanupExpired(int days, IDbContext context);
}
