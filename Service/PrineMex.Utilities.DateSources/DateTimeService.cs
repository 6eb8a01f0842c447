using PrineMex.DL.Infrastructure;
using PrineMex.Logging;

namespace PrineMex.Utilities.DateSources;

/// <summary>The database's clock: read once at <see cref="Reset"/>, then followed by the local clock.</summary>
public class DateTimeService : IDateTimeService
{
    private TimeSpan _databaseOffset;

    public void Reset()
    {
        try
        {
            using var conn = DB.Instance.NewDbConnection();
            var value = DB.Instance.ExecuteScalar(conn, "SELECT GETDATE()");
            _databaseOffset = Convert.ToDateTime(value, System.Globalization.CultureInfo.InvariantCulture) - DateTime.Now;
        }
        catch (Exception ex)
        {
            Logger.DBG(ex, "Could not read the database time; the local time is used");
            _databaseOffset = TimeSpan.Zero;
        }
    }

    public DateTime GetDatabaseDateTime() => DateTime.Now + _databaseOffset;

    public DateTime GetUtcDateTime() => DateTime.UtcNow;

    public double GetCurrentServiceAndUtcTimeDifference() =>
        Math.Round((DateTime.Now - DateTime.UtcNow).TotalHours, 2);

    public double GetDatabaseAndUtcTimeDifference() =>
        Math.Round((GetDatabaseDateTime() - DateTime.UtcNow).TotalHours, 2);
}

public static class DateTimeServiceHelper
{
    public static IDateTimeService Instance { get; private set; }

    public static DateTime GetDatabaseDateTime() => Instance?.GetDatabaseDateTime() ?? DateTime.Now;

    public static void SetInstance(IDateTimeService instance) => Instance = instance;
}
