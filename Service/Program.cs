using System.Runtime.InteropServices;

namespace PrineMex;

/// <summary>The start of the scanning service: starts it, and stops it on Ctrl+C or SIGTERM.</summary>
public static class Program
{
    public static int Main(string[] args)
    {
        using var stopped = new ManualResetEventSlim();
        void OnSignal(PosixSignalContext context)
        {
            context.Cancel = true;
            stopped.Set();
        }

        using var sigint = PosixSignalRegistration.Create(PosixSignal.SIGINT, OnSignal);
        using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, OnSignal);

        var service = new AppDomainDelegate();
        service.Start();
        stopped.Wait();
        service.Stop();
        Logging.Logger.Info("Service stopped");
        return 0;
    }
}
