namespace LS.Enums
{
    /// <summary>Asset types as tblAssets.Assettype stores them (the scanning service's numbers); LsAgent: scanning credentials for LsAgent.</summary>
    public enum AssetType
    {
        Windows = -1,
        Linux = 11,
        Mac = 13,
        LsAgent = 1000,
    }

    /// <summary>How often a scan item is scanned (tsysWaittime.Mode; the service's numbers, Disabled being its Never).</summary>
    public enum ScanItemMode
    {
        Always = 0,
        User = 1,
        EveryScan = 2,
        EveryPushScan = 3,
        LsPushOnly = 4,
        Disabled = 5,
    }

    /// <summary>The indirect scans that reach an asset through another system (tblIndirectScans.ScannedById).</summary>
    public enum ScannedBy
    {
        Intune = 1,
        AirWatch,
        ChromeOs,
        HyperV,
        Vmware,
        Aws,
        Azure,
        Sccm,
        Citrix,
    }

    /// <summary>Bus of an OT bus configuration (tblOTBusConfig.Type); the page draws Profibus (0) as slots.</summary>
    public enum BusType
    {
        Profibus = 0,
        DeviceNet,
        ControlNet,
        BACNet,
    }

    /// <summary>Result codes of the asset pages' actions.</summary>
    public enum StatusCode
    {
        Ok,
        Error,
    }
}
