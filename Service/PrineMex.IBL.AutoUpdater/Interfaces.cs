using PrineMex.Domain.AutoUpdater;

namespace PrineMex.IBL.AutoUpdater;

public interface IAutoUpdateHistoryManager
{
    AutoUpdateHistory CreateAndSaveAutoUpdateHistoryEntry(string json, string servername, string osVersion);
}

public interface IAutoUpdateDownloadManager
{
    void CreateAndSaveAutoUpdateErrorEntry(AutoUpdate autoUpdate, string previousVersion, string message);
}
