using PrineMex.Domain.Enums;
using System.Data;
using PrineMex.Logging;
using PrineMex.Utilities;
using PrineMex.Utilities.BaseClasses;

namespace PrineMex.Domain.Scanning;

public partial interface IScanningAsset : IHasLoggingDescription
{
    string AssetID { get; set; }

    int AssetIdNumeric { get; }

    string AssetUnique { get; set; }

    string AssetName { get; set; }

    string Domain { get; set; }

    string DNSName { get; }

    string IpAddress { get; set; }

    string Mac { get; }

    LinkedList<string> MacAddresses { get; }

    AssetTypes AssetType { get; set; }

    string Model { get; set; }

    string Manufacturer { get; set; }

    string SerialNumber { get; set; }
}

/// <summary>An asset as a scan sees it, before and while it is written to the database.</summary>
public partial class ScanningAsset : IScanningAsset
{
    public string AssetID { get; set; }

    public int AssetIdNumeric => int.TryParse(AssetID, out var id) ? id : 0;

    public string AssetUnique { get; set; }

    public string AssetName { get; set; } = string.Empty;

    public string Domain { get; set; } = string.Empty;

    public string DNSName { get; set; }

    public string IpAddress { get; set; } = string.Empty;


    public LinkedList<string> MacAddresses { get; set; } = new LinkedList<string>();

    public AssetTypes AssetType { get; set; }

    public string Model { get; set; }

    public string Manufacturer { get; set; }

    public string SerialNumber { get; set; }

    public ScanMethod ScanMethod { get; set; }

    public string ScanMethodDescription { get; set; }

    public DateTime LoggedOn { get; set; }

    public ScannedBy ScannedBy { get; set; }

    public bool ForceFullRescan { get; set; }

    public string LsAgentVersion { get; set; }

    public string LsAgentVersionThroughRelay { get; set; }

    public string LsAgentVersionDirect { get; set; }

    public bool LoginSucceeded { get; set; }

    public bool NoSsh { get; set; }

    public global::PrineMex.Domain.Echo.LsAgentScanSource LsAgentScanSource { get; set; }

    public string LoggingDescription => $"{AssetUnique} ({IpAddress})";

    /// <summary>Linux agents from version 10 on send the new JSON scan format.</summary>
    public bool IsNewLinuxAgentWhichSupportsNewJSON() =>
        Version.TryParse(LsAgentVersion, out var version) && version.Major >= 10;

    /// <summary>The asset name that an agent scan gets: the scanned name, else the DNS name, else the IP address.</summary>
    public string AssignAgentAssetName() =>
        !string.IsNullOrWhiteSpace(AssetName) ? AssetName :
        !string.IsNullOrWhiteSpace(DNSName) ? DNSName.Split('.')[0] : IpAddress;

    /// <summary>Writes the asset to the database (tblAssets, tblAssetCustom) and gives it its AssetID.</summary>
    public ScanningAsset SaveAssetInDatabase(IDbConnection conn, IDateTimeService dateTimeService, bool isWindows, bool fromAgent) =>
        ScanningAssetWriter.Save(this, conn, dateTimeService, fromAgent);

    public override string ToString() => LoggingDescription;
}

/// <summary>Makes the asset objects that the scans fill.</summary>
public class AssetFactory : Ralvorix.Scanning.IAssetFactory
{
    public ScanningAsset Create() => new ScanningAsset();
}
