namespace PrineMex.Domain.ResourceApi;

public enum ResourceType
{
    HardwareInventory,
}

/// <summary>A data file fetched from the resource API.</summary>
public class ExternalResource
{
    public ResourceType ResourceType { get; set; }

    public byte[] Content { get; set; }
}
