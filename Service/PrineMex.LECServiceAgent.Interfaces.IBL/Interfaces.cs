namespace PrineMex.LECServiceAgent.Interfaces.IBL;

/// <summary>This installation's link to the cloud (null while it has none).</summary>
public class CloudConfiguration
{
    public string Servername { get; set; }

    public Guid SiteId { get; set; }
}

public interface ICloudApiManager
{
    CloudConfiguration GetCloudConfiguration(string servername);

    void CheckIfNewCredentialsAreAvailableAndSaveOrUpdate(CloudConfiguration configuration);
}

public interface ICloudSyncStatusManager
{
    void AlignJournalSyncSettings(CloudConfiguration configuration);

    void AlignInstallationDetails(CloudConfiguration configuration);
}

public interface ICloudUnlinkingManager
{
    bool Unlink(string servername);
}

public interface ILecConnectionManager
{
    void ImportLecConnectionDetails(string path);
}
