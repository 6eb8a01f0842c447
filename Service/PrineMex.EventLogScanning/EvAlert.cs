namespace PrineMex.EventLogScanning;

/// <summary>An event of a scanned event log, checked against the event alerts.</summary>
public class EvAlert
{
    public string Eventcode { get; set; }

    public string Eventtype { get; set; }

    public string Logfile { get; set; }

    public string Sourcename { get; set; }

    public string User { get; set; }

    public string Message { get; set; }

    public DateTime Timegenerated { get; set; }
}
