using PrineMex.Domain.Echo;

namespace PrineMex.Interfaces;

/// <summary>The import of push and agent scans (implemented by PushScanner).</summary>
public interface IPushScanning
{
    void PushIt();

    void GetScanFallBackFile();

    void ScanFallBack();

    void ProcessScanXml(string scanFile, LsScanInfo lsScanInfo, string scanMethodDescription = "");
}
