using System.Reflection;
using log4net;

namespace PrineMex.Logging;

/// <summary>The service's log, written through log4net (configured from Log4Net.config by <c>PrineMex</c>).</summary>
public static partial class Logger
{
    private static ILog _log = LogManager.GetLogger(typeof(Logger));

    public static bool IsInDebugMode { get; set; }

    public static void Initialize()
    {
        _log = LogManager.GetLogger(Assembly.GetExecutingAssembly(), "PrineMex");
        Info("Logger initialized");
    }

    public static void Info(string message) => _log.Info(message);

    public static void Info(Exception ex, string? message) => _log.Info(message ?? ex?.Message, ex);

    public static void Error(string message, Exception ex) => _log.Error(message, ex);

    public static void DBG(string message) => _log.Debug(message);

    public static void Debug(string message) => _log.Debug(message);

    public static void Warn(string message) => _log.Warn(message);

    public static void DBG(Exception ex, string message) => _log.Debug(message, ex);

    public static void LogSection(LogSection section, LogLevel level, string message) =>
        Write(section, level, message, null);

    public static void LogSection(LogSection section, LogLevel level, Exception ex, string? message) =>
        Write(section, level, message ?? ex?.Message, ex);

    public static void LogSection(LogSection section, LogLevel level, string message, LoggingType loggingType) =>
        Write(section, level, message, null);

    public static void LogSection(LogSection section, LogLevel level, Exception ex, string message, LoggingType loggingType) =>
        Write(section, level, message, ex);

    public static void LogSection(LogSection section, LogLevel level, IHasLoggingDescription item, string message) =>
        Write(section, level, item?.LoggingDescription + ": " + message, null);

    /// <summary>Logged whatever the level settings are.</summary>
    public static void AlwaysLogSection(LogSection section, LogLevel level, string message) =>
        _log.Info($"[{section}] {message}");

    public static void AlwaysLogSection(LogSection section, LogLevel level, string message, IHasLoggingDescription? item, Exception ex) =>
        _log.Info($"[{section}] {(item == null ? "" : item.LoggingDescription + ": ")}{message}", ex);

    private static void Write(LogSection section, LogLevel level, string? message, Exception? ex)
    {
        var text = $"[{section}] {message}";
        switch (level)
        {
            case LogLevel.Error:
                _log.Error(text, ex);
                break;
            case LogLevel.Warning:
                _log.Warn(text, ex);
                break;
            case LogLevel.Info:
            case LogLevel.Always:
                _log.Info(text, ex);
                break;
            default:
                _log.Debug(text, ex);
                break;
        }
    }
}
