using PrineMex.Interfaces;
using PrineMex.Logging;
using PrineMex.Threading;

namespace PrineMex;

/// <summary>
/// Takes the place of 015 ComputerScanner (IComputerScanning) until it joins the build (issue 8):
/// the asset stays in the scan queue.
/// </summary>
internal sealed class ComputerScanningPending : IComputerScanning
{
    public void ScanOneComputer(ThreadInfo threadInfo) =>
        Logger.LogSection(LogSection.App, LogLevel.Debug,
            $"{threadInfo.ScanningAsset.AssetUnique}: computer scanning is not in this build yet");
}
