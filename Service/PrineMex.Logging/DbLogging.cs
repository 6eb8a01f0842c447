using PrineMex.DL.Infrastructure;
using PrineMex.Domain.Enums;

namespace PrineMex.Logging;

/// <summary>Writes a line to the log and to the errors table (tsyserrors) that the web console shows.</summary>
public static partial class DbLogging
{
    public static void LogToDB(ScanningErrorType errorType, string message, string serverName)
    {
        Logger.DBG(message);
        try
        {
            using var conn = DB.Instance.NewDbConnection();
            DB.Instance.OpenConn(conn);
            DB.Instance.ExecuteNonQuery(conn,
                "INSERT INTO tsyserrors (Errortype, Errortext, ServerName, added) VALUES (@type, @text, @server, @added)",
                DB.Instance.NewDBParameter("@type", (int)errorType),
                DB.Instance.NewDBParameter("@text", message),
                DB.Instance.NewDBParameter("@server", serverName),
                DB.Instance.NewDBParameter("@added", DateTime.Now));
        }
        catch (Exception ex)
        {
            Logger.DBG(ex, "Could not log to the database: " + message);
        }
    }
}
