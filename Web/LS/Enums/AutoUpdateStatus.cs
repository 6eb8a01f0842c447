namespace LS.Enums
{
    /// <summary>
    /// Status of an update (Status of tsysASServerAutoUpdates and tsysAutoUpdateHistory). The first
    /// four are the values that the service writes (Completed, DownloadFailed, InstallationFailed,
    /// Installed).
    /// </summary>
    public enum AutoUpdateStatus
    {
        AutoUpdateSuccess = 0,
        Error = 1,
        AutoUpdateReverted = 2,
        Installed = 3,
        Available = 4,
        RebootRequired = 5,
    }
}
