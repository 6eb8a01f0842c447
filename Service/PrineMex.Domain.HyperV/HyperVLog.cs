namespace PrineMex.Domain.HyperV;

/// <summary>An event of a Hyper-V host's log (tblHyperVLog); its message is kept once in tblNtlogMessage.</summary>
public class HyperVLog
{
    public string MessageContent { get; set; }

    public NtlogMessage NtlogMessage { get; set; }

    public DateTime TimeGenerated { get; set; }
}

/// <summary>The Hyper-V log events of one scan.</summary>
public class HyperVLogs
{
    public List<HyperVLog> Logs { get; set; } = new();
}

/// <summary>A Hyper-V guest as a host's scan reports it.</summary>
public class HyperVVmInfo
{
    public string Name { get; set; }

    public string TotalMemory { get; set; }

    public int Enabledstate { get; set; }

    public int Healthstate { get; set; }

    public string SystemName { get; set; }

    public List<string> MacAddresses { get; set; } = new();
}
