namespace PrineMex.Domain.Mac;

public class MacOsInfo
{
    public int Id { get; set; }

    public int AssetId { get; set; }

    public string SystemVersion { get; set; }

    public DateTime LastChanged { get; set; }
}
