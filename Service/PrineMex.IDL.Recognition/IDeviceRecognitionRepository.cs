using PrineMex.Domain.Recognition;
using Ralvorix.EF.Toolkit;

namespace PrineMex.IDL.Recognition;

public interface IDeviceRecognitionRepository : ICanRemoveOldAndUnlinked
{
    IList<DeviceRecognition> FindByMacAddresses(List<string> macAddresses, IDbContext context);
}
