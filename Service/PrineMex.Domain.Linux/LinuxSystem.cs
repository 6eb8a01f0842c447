namespace PrineMex.Domain.Linux;

public class LinuxSystem
{
    public int Id { get; set; }

    public int AssetId { get; set; }

    public string OsRelease { get; set; }

    public DateTime LastChanged { get; set; }
}
