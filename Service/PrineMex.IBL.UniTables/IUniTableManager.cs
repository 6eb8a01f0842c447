using Ralvorix.EF.Toolkit;

namespace PrineMex.IBL.UniTables;

public interface IUniTableManager
{
    void CleanUpUniTables(int days, IDbContext context);
}
