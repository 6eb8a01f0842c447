using PrineMex.IBL;
using PrineMex.Logging;

namespace PrineMex.Threading;

public interface IThreadFactory
{
    ScanThread CreateIpScanThread(Action<IPThreadInfo> start, IPThreadInfo arg);

    ScanThread CreateComputerScanThread(Action<ThreadInfo> start, ThreadInfo info);
}

/// <summary>A running scan thread and what it scans.</summary>
public class ScanThread
{
    public ScanThread(Thread thread, string target)
    {
        Thread = thread;
        Target = target;
        Started = DateTime.Now;
    }

    public Thread Thread { get; }

    public string Target { get; }

    public DateTime Started { get; }
}

public static class ThreadDumpWriter
{
    public static void LogThreads(IThreadListManager threadListManager) =>
        Logger.Info($"Threads: {System.Diagnostics.Process.GetCurrentProcess().Threads.Count} in the process");
}
