namespace PrineMex.Domain.Scanning;

/// <summary>What a push or agent scan file tells about the asset besides the Windows scan's fields.</summary>
public partial interface IScanningAsset
{
    /// <summary>The asset has no stored row yet.</summary>
    bool FirstScan { get; }
}

public partial class ScanningAsset
{
    public bool FirstScan => string.IsNullOrEmpty(AssetID);

    public string LsPushVersion { get; set; }

    public string UserUpn { get; set; }

    public string SystemSKU { get; set; }

    public string ComputerSystemProductVersion { get; set; }

    public bool IsAzureAdJoined { get; set; }
}
