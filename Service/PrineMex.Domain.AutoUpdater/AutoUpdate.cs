namespace PrineMex.Domain.AutoUpdater;

public enum AutoUpdateType
{
    Disabled = 0,
    Automatic = 1,
    Manual = 2,
}

public enum AutoUpdateStatus
{
    Completed,
    DownloadFailed,
    InstallationFailed,
    Installed,
}

public class AutoUpdate
{
    public string Version { get; set; }
}

public class AutoUpdateHistory
{
    public AutoUpdateStatus Status { get; set; }

    public string Version { get; set; }

    public string VersionInternal { get; set; }

    public string PreviousVersionInternal { get; set; }

    public string InstallationFeedbackMessage { get; set; }
}
