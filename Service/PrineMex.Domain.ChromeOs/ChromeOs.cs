namespace PrineMex.Domain.ChromeOs;

public class ChromeOs
{
    public int Id { get; set; }

    public int AssetId { get; set; }

    public string DeviceId { get; set; }

    public string SerialNumber { get; set; }

    public string Status { get; set; }

    public string OsVersion { get; set; }

    public string Model { get; set; }

    public DateTime LastChanged { get; set; }
}
