using PrineMex.Threading;

namespace PrineMex.Interfaces;

/// <summary>Scans one computer (implemented by ComputerScanner).</summary>
public interface IComputerScanning
{
    void ScanOneComputer(ThreadInfo threadInfo);
}
