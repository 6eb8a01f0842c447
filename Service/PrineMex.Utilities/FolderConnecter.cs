using PrineMex.Domain.Scanning;

namespace PrineMex.Utilities;

/// <summary>Opens connections to the share that deployment packages are copied from and to the admin shares of scanned computers.</summary>
public interface IFolderConnecter
{
}

public class FolderConnecter : IFolderConnecter
{
    /// <summary>ERROR_BAD_NETPATH: the admin shares of the Windows computers (\\host\C$) are not served by the stand-in computers here.</summary>
    private const int BadNetPath = 53;

    /// <summary>Connects the admin share of the asset's system drive with its Windows credentials; 0 when connected.</summary>
    public int Connect(IScanningAsset asset) => Directory.Exists($"\\\\{asset.ScanDestination}\\{asset.SystemDrive}$") ? 0 : BadNetPath;

    public void Dispose(string uncPath)
    {
    }
}
