using PrineMex.BL;
using PrineMex.Config;
using PrineMex.IBL;
using PrineMex.Interfaces;
using PrineMex.Threading;
using PrineMex.Utilities.BaseClasses;
using PrineMex.Utilities.Jobs;

namespace PrineMex.Jobs;

/// <summary>Hands queued assets to computer scan threads, as many as the server's computer threads allow.</summary>
public class DispatchJob : JobDefinition, IDisposable
{
    private readonly IScanProgressManager _scanProgress;
    private readonly IThreadFactory _threadFactory;
    private readonly IComputerScanning _computerScanning;
    private readonly IProcessTableManager _processTableManager;
    private readonly ScanConfiguration _scanConfig;
    private readonly List<ScanThread> _scans = new();
    private int _threadId;

    public DispatchJob(IScanProgressManager scanProgress, IThreadFactory threadFactory, IComputerScanning computerScanning,
        IProcessTableManager processTableManager, ScanConfiguration scanConfig) : base(TimeSpan.FromSeconds(30))
    {
        _scanProgress = scanProgress;
        _threadFactory = threadFactory;
        _computerScanning = computerScanning;
        _processTableManager = processTableManager;
        _scanConfig = scanConfig;
        TriggerOnStartup = true;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
        var queue = (ScanProgressManager)_scanProgress;
        _scans.RemoveAll(s => !s.Thread.IsAlive);
        while (_processTableManager.ProcessTable.Count < Math.Max(1, _scanConfig.ComputerThreads) && queue.TryDequeue(out var asset))
        {
            // The scan thread removes the asset from the process table when it ends (ComputerScanner.ReleaseScan).
            lock (_processTableManager.LockProcessTable)
            {
                if (!_processTableManager.ProcessTable.TryAdd(asset.AssetUnique.ToLower(), asset.IpAddress))
                {
                    continue;
                }
            }

            _scans.Add(_threadFactory.CreateComputerScanThread(_computerScanning.ScanOneComputer, new ThreadInfo { ScanningAsset = asset, ThreadId = ++_threadId }));
        }
    }

    /// <summary>Waits for the scans that this job started (the job runner calls it once the job is stopped).</summary>
    public void Dispose() => _scans.ForEach(s => s.Thread.Join());
}
