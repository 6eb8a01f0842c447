namespace PrineMex.Domain.DriverScanning;

/// <summary>A driver of a scanned computer (tblWindowsDrivers); Type is the scan section it came from.</summary>
public class WindowsDriver
{
    public string Type { get; set; }

    public string Name { get; set; }

    public string Version { get; set; }

    public string Provider { get; set; }
}

/// <summary>The drivers of a push or agent scan, by the sections that were not skipped.</summary>
public class XmlDriverData
{
    public List<WindowsDriver> Drivers { get; set; } = new();

    public List<string> Sections { get; set; } = new();
}
