namespace Ralvorix.Scanning;

public enum ScanResultType
{
    Windows,
    Linux,
    Mac,
}

/// <summary>The common part of an agent's JSON scan: which kind of scan it is.</summary>
public class ComputerScanResult
{
    public ScanResultType ScanResultType { get; set; }

    public LinkedList<string> MacAddresses { get; set; } = new();

    public string LsAgentVersion { get; set; }
}
