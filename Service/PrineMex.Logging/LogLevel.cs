namespace PrineMex.Logging;

public enum LogLevel
{
    Debug,
    DEBUG = Debug,
    Calltrace,
    Info,
    Information = Info,
    Core = Info,
    Minimal = Info,
    Warning,
    Error,
    ERROR = Error,
    Always,
    Verbose,
    Max,
    Minimum,
    Min = Minimum,
    Details,
}

public enum LoggingType
{
    Standard,
    Info = Standard,
    Overwrite,
}

/// <summary>Something that can describe itself in a log line (a scanned asset, for one).</summary>
public interface IHasLoggingDescription
{
    string LoggingDescription { get; }
}
