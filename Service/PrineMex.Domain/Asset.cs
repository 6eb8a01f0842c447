using PrineMex.Domain.Enums;
using PrineMex.Utilities.BaseClasses;

namespace PrineMex.Domain;

/// <summary>An asset as stored (tblAssets).</summary>
public class Asset
{
    public int Id { get; set; }

    public AssetTypes Assettype { get; set; }

    public string AssetName { get; set; }

    public string Domain { get; set; }

    public string FQDN { get; set; }

    public string IPAddress { get; set; }

    public string Mac { get; set; }

    public string OScode { get; set; }

    public string Version { get; set; }

    public string BuildNumber { get; set; }

    public DateTime LastChanged { get; set; }

    public DateTime Lastseen { get; set; }

    public ICollection<AssetMacAddress> AssetMacAddresses { get; set; } = new List<AssetMacAddress>();
}

public class AssetMacAddress
{
    public string Mac { get; set; }
}

/// <summary>The asset's custom fields (tblAssetCustom); a set lock keeps a field from being overwritten.</summary>
public class AssetCustom
{
    public int AssetID { get; set; }

    public string Model { get; set; }

    public bool? ModelLock { get; set; }

    public string Manufacturer { get; set; }

    public bool? ManufacturerLock { get; set; }

    public string Serialnumber { get; set; }

    public bool? SerialnumberLock { get; set; }

    public DateTime LastChanged { get; set; }
}

/// <summary>The State of tblAssetCustom.</summary>
public enum AssetCustomStateEnum
{
    Active = 1,
    NonActive = 2,
}
