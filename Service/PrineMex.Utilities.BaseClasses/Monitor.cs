namespace PrineMex.Utilities.BaseClasses;

/// <summary>A monitor of a scanned computer (tblMonitor).</summary>
public class Monitor
{
    public string Model { get; set; }

    public string SerialNumber { get; set; }

    public string VesaManufacturer { get; set; }

    public string PNPDEviceID { get; set; }

    public string KeyManufacturer { get; set; }

    public DateTime? ManufactureDate { get; set; }
}
