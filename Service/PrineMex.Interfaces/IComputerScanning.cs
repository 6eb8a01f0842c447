using System.Data;
using PrineMex.Domain.Scanning;
using PrineMex.Logging;
using PrineMex.Threading;

namespace PrineMex.Interfaces;

/// <summary>Scans one computer (implemented by ComputerScanner); the push scan saves its assets through the same steps.</summary>
public interface IComputerScanning
{
    void ScanOneComputer(ThreadInfo threadInfo);

    void GetAssetIDFromAssetUnique(ScanningAsset asset, IDbConnection connection);

    ScanningAsset InitAsset(ScanningAsset asset, IDbConnection connection);

    void InsertCompCustomTable(IScanningAsset scanningAsset, IDbConnection conn);

    void CheckRenamedComputer(ScanningAsset asset, IDbConnection connection);

    void CheckAndMergeHyperVGuestVmIntoWindowsAsset(ScanningAsset asset, IDbConnection connection);

    void CheckAndMergeAzureAssetIntoWindowsAsset(ScanningAsset asset, IDbConnection connection);

    void CheckAndMergeAzureAdAssetIntoWindowsAsset(ScanningAsset asset, IDbConnection connection);

    void AwsAssetCheckAndMerge(ScanningAsset asset, IDbConnection connection);

    bool CheckNewerScan(ScanningAsset asset, DateTime scanDate, IDbConnection connection, LogSection section);

    void MakeAssetActive(ScanningAsset asset, IDbConnection connection);

    void DeleteOldScanErrors(ScanningAsset asset, IDbConnection connection);
}
