using PrineMex.Domain.AutoUpdater;

namespace PrineMex.Domain;

/// <summary>A scanning server (a row of tsysASServers).</summary>
public class AsServer
{
    public string Servername { get; set; }

    public int Listenport { get; set; }

    public int Threads { get; set; }

    public int IPThreads { get; set; }

    public bool EnableAssetRecognition { get; set; }

    public AutoUpdateType AutoUpdateType { get; set; }

    public bool IsAutoUpdateTriggeredByUser { get; set; }

    public bool IsAutoUpdateInstalling { get; set; }

    public string Version { get; set; }

    public int? NumberOfDevicesToSetInterfaceAsUplink { get; set; }
}

public static class Constants
{
    public const string CloudAbbreviation = "Cloud";

    public const string LsAgentUser = "LsAgent";

    public const string LsPushUser = "LsPush";

    public const string CertificatesSection = "CERTIFICATES";

    public const string MsStoreAppSection = "SOFTWAREMSSTOREAPPS";

    public const string PnpSignedDriversSection = "PNPSIGNEDDRIVERS";

    public const string PrinterDriversSection = "PRINTERDRIVERS";

    public const string SystemDriversSection = "SYSTEMDRIVERS";
}

/// <summary>The installation's configuration row (tsysConfig).</summary>
public class SystemConfig
{
    public string AssetState { get; set; }

    public bool FirstRun { get; set; }

    public Enums.InstallationMode InstallationMode { get; set; }

    public Enums.InstallStatus InstallStatus { get; set; }

    public string ServiceVersion { get; set; }

    public bool DoNotShrinkLogFiles { get; set; }

    public bool IsExtendedDisplayScanningEnabled { get; set; }

    public string LatestLsPushVersion { get; set; }
}
