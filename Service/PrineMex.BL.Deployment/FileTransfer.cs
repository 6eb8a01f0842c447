using PrineMex.Config;
using PrineMex.Domain.Scanning;
using PrineMex.Logging;
using PrineMex.Utilities;
using PrineMex.Utilities.Credentials;

namespace PrineMex.BL.Deployment;

/// <summary>What one file copy to a computer's admin share needs.</summary>
public class FileTransferModel
{
    public ScanningAsset ThisScanningAsset { get; set; }

    public string RootPath { get; set; }

    public string LocalPackageShareFilePath { get; set; }

    public string FileName { get; set; }

    public DeploymentLogging DeploymentLogging { get; set; }

    public string Target { get; set; }

    public ICredential CustomCred { get; set; }

    public ScanConfiguration ScanConfig { get; set; }

    public FolderConnecter FolderConnecter { get; set; }
}

public static partial class DeploymentConfig
{
    /// <summary>
    /// Copies the file to &lt;RootPath&gt;\LSDeployment on the target's admin share; gives the path
    /// it was copied to, or an empty string when the share or the copy failed.
    /// </summary>
    public static string FileTransfer(FileTransferModel model)
    {
        var drive = model.RootPath.Substring(0, 1);
        var folder = $"\\\\{model.Target}\\{drive}${model.RootPath.Substring(2)}\\LSDeployment";
        if (model.FolderConnecter.Connect(model.ThisScanningAsset) != 0)
        {
            model.DeploymentLogging.Errormessage = "Admin share not reachable: " + folder;
            return string.Empty;
        }

        try
        {
            Directory.CreateDirectory(folder);
            var destination = Path.Combine(folder, model.FileName);
            File.Copy(model.LocalPackageShareFilePath, destination, true);
            model.DeploymentLogging.Success = true;
            return destination;
        }
        catch (Exception ex)
        {
            model.DeploymentLogging.Errormessage = ex.Message;
            Logger.DBG(ex, "Error copying " + model.FileName + " to " + folder);
            return string.Empty;
        }
        finally
        {
            model.FolderConnecter.Dispose($"\\\\{model.Target}\\{drive}$");
        }
    }
}
