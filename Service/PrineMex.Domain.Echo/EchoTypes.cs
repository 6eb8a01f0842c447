using System.ComponentModel;
using System.Xml;

namespace PrineMex.Domain.Echo;

public enum LsAgentScanSource
{
    [Description("Relay")]
    Relay,

    [Description("On demand")]
    OnDemand,

    [Description("Manual import")]
    ManualImport,

    [Description("Directly via scan server")]
    Direct,
}

public enum EchoAssetStatus
{
    New,
    Active,
    Stopped,
}

public enum EchoAssetGroupStatus
{
    Active,
    Stopped,
}

/// <summary>An agent installation (tsysEchoAssets).</summary>
public class EchoAsset
{
    public Guid Id { get; set; }

    public Guid EchoGroupID { get; set; }

    public string ComputerUnique { get; set; }

    public int? AssetID { get; set; }

    public int? AssetType { get; set; }

    public string Version { get; set; }

    public EchoAssetStatus Status { get; set; }

    public DateTime Created { get; set; }

    public DateTime LastChanged { get; set; }
}

/// <summary>A group of agents that share a configuration (tsysEchoGroups).</summary>
public class EchoGroup
{
    public Guid Id { get; set; }

    public string Name { get; set; }

    public EchoAssetGroupStatus Status { get; set; }
}

/// <summary>The agents' relay settings of this installation (tsysEchoRelayConfig).</summary>
public class EchoRelayConfig
{
    public Guid Id { get; set; }

    public Guid AgentKey { get; set; }

    public Guid InstallKey { get; set; }

    public string Servername { get; set; }
}

/// <summary>A scan that an agent sent, as it waits to be imported.</summary>
public class LsScanInfo
{
    public string DecompressedData { get; set; }

    public bool FromLsAgent { get; set; }

    public LsAgentScanSource AgentScanSource { get; set; }

    public Guid AssetId { get; set; }

    public string AssetUnique { get; set; }

    public int? AssetType { get; set; }

    public string LsAgentVersion { get; set; }

    public DateTime ScanDate { get; set; } = DateTime.Now;

    public string GetComputerUniqueFromXml() => GetFirstAttributeOf("ComputerUnique");

    public string GetLsAgentVersionFromXml() => GetFirstAttributeOf("LsAgentVersion");

    /// <summary>The first attribute of the first element of that name in the scan's XML (null when there is none).</summary>
    private string GetFirstAttributeOf(string element)
    {
        try
        {
            var document = new XmlDocument();
            document.LoadXml(DecompressedData);
            var node = document.GetElementsByTagName(element).Cast<XmlNode>().FirstOrDefault();
            return node?.Attributes?.Count > 0 ? node.Attributes[0].InnerText.Trim() : null;
        }
        catch (XmlException)
        {
            return null;
        }
    }
}

public static class LsAgentScanSourceMethods
{
    public static string GetDescription(this LsAgentScanSource source) => global::PrineMex.Utilities.EnumHelper.GetDescription(source);
}
