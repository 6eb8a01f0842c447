using PrineMex.DL;
using PrineMex.DL.Infrastructure;
using PrineMex.Domain;
using PrineMex.Domain.SQL_Server;
using PrineMex.IBL;
using PrineMex.Utilities;
using PrineMex.Utilities.Hashing;
using Ralvorix.EF.Toolkit;

namespace PrineMex.BL;

public class SqlServerManager : ISqlServerManager
{
    /// <summary>The computer's instances replace those of its last scan.</summary>
    public void SaveSqlServers(List<SqlServer> sqlServers, int assetId, bool saveSqlServerDetails, IDbContext ef)
    {
        DB.Instance.ExecuteNonQuery(ef.Connection, "DELETE FROM tblSqlServers WHERE AssetID = @asset", DB.Instance.NewDBParameter("@asset", assetId));
        foreach (var server in sqlServers)
        {
            DB.Instance.ExecuteNonQuery(ef.Connection,
                "INSERT INTO tblSqlServers (AssetID, Name, Version, Edition, SpLevel, Lastchanged) VALUES (@asset, @name, @version, @edition, @sp, @now)",
                DB.Instance.NewDBParameter("@asset", assetId), DB.Instance.NewDBParameter("@name", server.Name),
                DB.Instance.NewDBParameter("@version", server.Version), DB.Instance.NewDBParameter("@edition", server.Edition),
                DB.Instance.NewDBParameter("@sp", server.SpLevel), DB.Instance.NewDBParameter("@now", DateTime.Now));
        }
    }
}

public class NtlogMessageManager : INtlogMessageManager
{
    /// <summary>The stored message with this text (matched by the SHA-1 of its lower-cased text), added when new.</summary>
    public NtlogMessage GetOrCreateNtLogMessage(string message)
    {
        var text = message ?? string.Empty;
        text = text.Length > 3900 ? text.Substring(0, 3900) : text;
        var hash = Sha1Hasher.GetSHA1(text.ToLowerInvariant());
        using var context = new DatabaseContext();
        var id = DB.Instance.ExecuteScalar(context.Connection, "SELECT MessageID FROM tblNtlogMessage WHERE Hash = @hash",
            DB.Instance.NewDBParameter("@hash", hash));
        if (id == null)
        {
            DB.Instance.ExecuteNonQuery(context.Connection, "INSERT INTO tblNtlogMessage (Hash, Message) VALUES (@hash, @message)",
                DB.Instance.NewDBParameter("@hash", hash), DB.Instance.NewDBParameter("@message", text));
            id = DB.Instance.ExecuteScalar(context.Connection, "SELECT last_insert_rowid()");
        }

        return new NtlogMessage { MessageID = Convert.ToInt32(id), Hash = hash, Message = text };
    }
}

public class SystemInfoHelper : ISystemInfoHelper
{
    private const long RequiredBytes = 500L * 1024 * 1024;

    /// <summary>True when the server has 500 MB of memory free (MemAvailable of /proc/meminfo; the GC's view elsewhere).</summary>
    public bool IsEnoughMemoryAvailable(Action<string> log)
    {
        long available;
        var line = File.Exists("/proc/meminfo") ? File.ReadLines("/proc/meminfo").FirstOrDefault(l => l.StartsWith("MemAvailable:")) : null;
        if (line != null)
        {
            available = long.Parse(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)[1]) * 1024;
        }
        else
        {
            var info = GC.GetGCMemoryInfo();
            available = info.TotalAvailableMemoryBytes - info.MemoryLoadBytes;
        }

        log?.Invoke($"Available memory: {available / 1024 / 1024} MB");
        return available >= RequiredBytes;
    }
}
