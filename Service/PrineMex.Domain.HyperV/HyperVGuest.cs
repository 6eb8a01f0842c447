namespace PrineMex.Domain.HyperV;

public class HyperVGuest
{
    public int Id { get; set; }

    public int AssetId { get; set; }
}
