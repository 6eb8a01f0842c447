using Ralvorix.EF.Toolkit;

namespace PrineMex.IBL.ExtendedDisplay;

public interface IExtendedDisplayManager
{
    void RemoveAllExtendedDisplayData(IDbContext context);

    void RemoveUnlinkedExtendedDisplayUniData(IDbContext context);
}
