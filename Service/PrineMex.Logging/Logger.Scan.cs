namespace PrineMex.Logging;

/// <summary>The forms in which the scanners log about the asset that they scan.</summary>
public static partial class Logger
{
    public static void LogSection(LogSection section, LogLevel level, IHasLoggingDescription item, string message, LoggingType loggingType) =>
        Write(section, level, item?.LoggingDescription + ": " + message, null);

    public static void LogSection(LogSection section, LogLevel level, IHasLoggingDescription item, Exception ex, string message = null) =>
        Write(section, level, item?.LoggingDescription + ": " + (message ?? ex?.Message), ex);

    public static void DBG(IHasLoggingDescription item, Exception ex, string message = null) =>
        _log.Debug(item?.LoggingDescription + ": " + (message ?? ex?.Message), ex);

    public static void DBG(IHasLoggingDescription item, string message) => _log.Debug(item?.LoggingDescription + ": " + message);

    public static void Info(IHasLoggingDescription item, Exception ex, string message) =>
        _log.Info(item?.LoggingDescription + ": " + message, ex);
}

/// <summary>Scan errors of one asset (tblAssetScanErrors), which the console shows with the asset.</summary>
public static partial class DbLogging
{
    public static void LogAssetError(Domain.Scanning.AssetErrorType errorType, int assetId, string errorText, System.Data.IDbConnection conn, object context = null)
    {
        try
        {
            DL.Infrastructure.DB.Instance.ExecuteNonQuery(conn,
                "INSERT INTO tblAssetScanErrors (AssetID, ErrorType, ErrorText, Lastchanged) VALUES (@assetId, @type, @text, @now)",
                DL.Infrastructure.DB.Instance.NewDBParameter("@assetId", assetId),
                DL.Infrastructure.DB.Instance.NewDBParameter("@type", (int)errorType),
                DL.Infrastructure.DB.Instance.NewDBParameter("@text", errorText ?? string.Empty),
                DL.Infrastructure.DB.Instance.NewDBParameter("@now", DateTime.Now));
        }
        catch (Exception ex)
        {
            Logger.DBG(ex, "Could not log the asset error: " + errorText);
        }
    }
}
