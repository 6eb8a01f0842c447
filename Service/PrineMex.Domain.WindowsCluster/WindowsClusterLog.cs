namespace PrineMex.Domain.WindowsCluster;

/// <summary>An event of a Windows cluster's log (tblWindowsClusterLog); its message is kept once in tblNtlogMessage.</summary>
public class WindowsClusterLog
{
    public string MessageContent { get; set; }

    public NtlogMessage NtlogMessage { get; set; }

    public DateTime TimeGenerated { get; set; }
}

/// <summary>The Windows cluster log events of one scan.</summary>
public class WindowsClusterLogs
{
    public List<WindowsClusterLog> Logs { get; set; } = new();
}
