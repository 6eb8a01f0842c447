using Ralvorix.EF.Toolkit;

namespace PrineMex.IDL.Recognition;

/// <summary>Recognition data that is removed when it is old and linked to nothing.</summary>
public interface ICanRemoveOldAndUnlinked
{
    int RemoveOldAndUnlinked(DateTime olderThan, IDbContext context);
}

public interface IDeviceFingerPrintRepository : ICanRemoveOldAndUnlinked
{
    int RemoveOldHua(IDbContext context);
}

public interface ISystemRecognitionQueueRepository : ICanRemoveOldAndUnlinked
{
}
