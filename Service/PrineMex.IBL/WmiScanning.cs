using System.Data;
using PrineMex.Domain.Scanning;
using PrineMex.Logging;

namespace PrineMex.IBL;

/// <summary>The WMI sections of the Windows scan: operating system, computer system and product, uptime.</summary>
public partial interface IWmiScanningManager
{
    void GetWindowsVersion(ScanningAsset asset, IDbConnection conn, bool fromPush);

    void LSCompsysprod(ScanningAsset asset, string section, IDbConnection conn);

    void LSCompSystem(ScanningAsset asset, string section, IDbConnection conn);

    void LSUptime(ScanningAsset asset, IDbConnection conn);
}

public partial interface IActiveDirectory
{
    Task ComputerLookupAsync(ScanningAsset asset);

    string GetComputerFqdn(ScanningAsset asset, LogSection section);
}
