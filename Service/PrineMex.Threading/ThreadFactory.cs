/*
 * Builds and starts background threads for IP scans and computer scans and returns each one
 * wrapped in a ScanThread. Each thread runs the supplied callback with the given argument,
 * captured in a closure. It is named from the scan target: "SCAN_" plus the IP for IP scans, or
 * the asset identifier for computer scans.
 */
using System;
using System.Threading;
using PrineMex.Utilities.BaseClasses;
using PrineMex.Threading;

namespace PrineMex.Threading
{
    public class ThreadFactory : IThreadFactory
    {
        public ScanThread CreateIpScanThread(Action<IPThreadInfo> start, IPThreadInfo arg)
        {
            Thread thread = new Thread(delegate()
            {
                start(arg);
            });
            // A background thread does not keep the process alive at shutdown, so a scan still
            // running will not block the service from exiting.
            thread.IsBackground = true;
            thread.Name = "SCAN_" + arg.NewScanIp.IPToPing;
            ScanThread newThread = new ScanThread(thread, arg.NewScanIp.IPToPing);
            // The ScanThread wrapper is built before Start, so the returned object already refers
            // to a running thread and not one waiting to be started.
            thread.Start();
            return newThread;
        }

        public ScanThread CreateComputerScanThread(Action<ThreadInfo> start, ThreadInfo info)
        {
            Thread thread = new Thread(delegate()
            {
                start(info);
            });
            thread.IsBackground = true;
            // Threads for PowerShellISA scans get a "_PS" suffix on the asset identifier, while
            // other scan methods use the identifier alone.
            string iscriptIdentifier = (info.ScanningAsset.ScanMethod == ScanMethod.PowerShellISA) ? "_PS" : string.Empty;
            thread.Name = info.ScanningAsset.AssetUnique + iscriptIdentifier;
            ScanThread newThread = new ScanThread(thread, info.ScanningAsset.AssetUnique);
            thread.Start();
            return newThread;
        }
    }
}
