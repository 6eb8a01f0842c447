namespace PrineMex.Domain.Scanning;

/// <summary>A program as a push or agent scan reports it.</summary>
public class PushScanningSoftware
{
    public string SoftwareName { get; set; }

    public string SoftwarePublisher { get; set; }

    public DateTime? InstallDate { get; set; }

    public string InstallLocation { get; set; }

    public string SoftwareVersion { get; set; }

    public bool MSI { get; set; }

    public bool MsStore { get; set; }

    public bool? CurrentUser { get; set; }
}
