using System.Data;
using PrineMex.Domain.Scanning;
using PrineMex.Domain.Softwares;

namespace PrineMex.BL;

/// <summary>The software and licence-key scans (implemented by SoftwareScanner).</summary>
public abstract class SoftwareScanning
{
    public abstract void ScanLicenseKeys(IScanningAsset myScanningAsset, string section, IDbConnection sqlCon);

    public abstract void ScanSoftware(IScanningAsset myScanningAsset, string section, IDbConnection sqlCon);

    public abstract HandleSoftwareResult SavePushedSoftware(IScanningAsset myScanningAsset, IReadOnlyCollection<PushScanningSoftware> pushScanningSoftware, IDbConnection sqlCon);
}

/// <summary>The file-version scan (implemented by FileVersionScanner).</summary>
public abstract class FileScanning
{
    public abstract void ScanFileVersions(ScanningAsset assetInfo, string section, IDbConnection sqlCon);
}

/// <summary>The monitor scan. No monitor scanner is part of this build: the section is logged and left as it is.</summary>
public partial class MonitorScanning
{
    public virtual void ScanMonitors(ScanningAsset asset, string section, IDbConnection sqlCon) =>
        Logging.Logger.LogSection(Logging.LogSection.SCANNING, Logging.LogLevel.DEBUG, asset, section + " scanning is not part of this build");
}
