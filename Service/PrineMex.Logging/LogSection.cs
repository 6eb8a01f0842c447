namespace PrineMex.Logging;

/// <summary>The part of the service that writes a log line.</summary>
public enum LogSection
{
    App,
    Application = App,
    AutoUpdate,
    LSAgent,
    LsAgent = LSAgent,
    LsPush,
    PushFallback,
    DeviceRecognition,
    Recognition,
    AssetChangeLog,
    CloudApi,
    Jobs,
    Database,
    ScanningSnmpv3Configuration,
    SnmpDeviceResponse,
    ActiveDirectory,
    Cleanup,
    RecognitionCleanup,
    Threads,
    _1410_packages,
    SCANNING,
    ScanningAsset,
    ScanOneComputer,
    ConnectionManager,
    AssetManagement,
    HyperV,
    Detectdevicecheckwmiaccess,
    LspushScanningmethod,
}
