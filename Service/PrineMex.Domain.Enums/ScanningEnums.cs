namespace PrineMex.Domain.Enums;

/// <summary>When a scan section is scanned (tsysWaittime.Mode).</summary>
public enum ScanItemMode
{
    Always = 0,
    USER = 1,
    EveryScan = 2,
    EveryPushScan = 3,
    LSPushOnly = 4,
    Never = 5,
}

/// <summary>Scan sections looked up by their tsysWaittime code.</summary>
public enum sTSysWaitTimes
{
    HyperV = 140,
}

/// <summary>Windows versions in release order (compared with &gt;=).</summary>
public enum WindowsVersion
{
    Unknown = 0,
    Win2000,
    WinXP,
    Win2003,
    WinVista,
    Win7,
    Win8,
    Win81,
    Win10,
}
