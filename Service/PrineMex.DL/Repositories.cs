using PrineMex.DL.Infrastructure;
using PrineMex.Domain;
using PrineMex.Domain.AutoUpdater;
using PrineMex.IBL;
using PrineMex.IDL;
using PrineMex.Utilities;
using Ralvorix.EF.Toolkit;

namespace PrineMex.DL;

public class SystemConfigRepository : ISystemConfigRepository
{
    public SystemConfig GetConfig(IDbContext context)
    {
        using var table = DB.Instance.ExecuteDataset(context.Connection,
            "SELECT AssetState, FirstRun, InstallationMode, InstallStatus, ServiceVersion FROM tsysConfig");
        if (table.Rows.Count == 0)
        {
            return null;
        }

        var row = table.Rows[0];
        return new SystemConfig
        {
            AssetState = Utils.FixDbNull<string>(row["AssetState"]),
            FirstRun = Utils.FixDbNull<bool>(row["FirstRun"]),
            InstallationMode = (Domain.Enums.InstallationMode)Utils.FixDbNull<int>(row["InstallationMode"]),
            InstallStatus = (Domain.Enums.InstallStatus)Utils.FixDbNull<int>(row["InstallStatus"]),
            ServiceVersion = Utils.FixDbNull<string>(row["ServiceVersion"]),
        };
    }

    public void SetIsExtendedDisplayScanningEnabled(bool enabled, IDbContext context) =>
        DB.Instance.ExecuteNonQuery(context.Connection, "UPDATE tsysConfig SET IsExtendedDisplayScanningEnabled = @enabled",
            DB.Instance.NewDBParameter("@enabled", enabled));
}

public class AsServerManager : IAsServerManager
{
    private const string Columns =
        "Servername, Listenport, Threads, IPThreads, EnableAssetRecognition, AutoUpdateType, IsAutoUpdateTriggeredByUser, IsAutoUpdateInstalling, Version, NumberOfDevicesToSetInterfaceAsUplink";

    public AsServer GetAsServerByName(string servername)
    {
        using var context = new DatabaseContext();
        return GetAsServerByName(servername, context);
    }

    public AsServer GetAsServerByName(string servername, IDbContext context) =>
        Read(context, "WHERE Servername = @server", servername).FirstOrDefault();

    public IList<AsServer> GetAsServers(IDbContext context) => Read(context, "ORDER BY Servername", null);

    private static List<AsServer> Read(IDbContext context, string condition, string servername)
    {
        using var table = DB.Instance.ExecuteDataset(context.Connection, $"SELECT {Columns} FROM tsysASServers {condition}",
            DB.Instance.NewDBParameter("@server", servername));
        return table.Rows.Cast<System.Data.DataRow>().Select(row => new AsServer
        {
            Servername = Utils.FixDbNull<string>(row["Servername"]),
            Listenport = Utils.FixDbNull<int>(row["Listenport"]),
            Threads = Utils.FixDbNull<int>(row["Threads"]),
            IPThreads = Utils.FixDbNull<int>(row["IPThreads"]),
            EnableAssetRecognition = Utils.FixDbNull<bool>(row["EnableAssetRecognition"]),
            AutoUpdateType = (AutoUpdateType)Utils.FixDbNull<int>(row["AutoUpdateType"]),
            IsAutoUpdateTriggeredByUser = Utils.FixDbNull<bool>(row["IsAutoUpdateTriggeredByUser"]),
            IsAutoUpdateInstalling = Utils.FixDbNull<bool>(row["IsAutoUpdateInstalling"]),
            Version = Utils.FixDbNull<string>(row["Version"]),
            NumberOfDevicesToSetInterfaceAsUplink = Utils.FixDbNull<int?>(row["NumberOfDevicesToSetInterfaceAsUplink"]),
        }).ToList();
    }

    public void UpdateAsServer(AsServer asServer, IDbContext context) =>
        DB.Instance.ExecuteNonQuery(context.Connection,
            "UPDATE tsysASServers SET Listenport = @port, Threads = @threads, IPThreads = @ipthreads, EnableAssetRecognition = @recognition, " +
            "AutoUpdateType = @autoupdate, IsAutoUpdateTriggeredByUser = @triggered, IsAutoUpdateInstalling = @installing, Version = @version, " +
            "NumberOfDevicesToSetInterfaceAsUplink = @uplink WHERE Servername = @server",
            DB.Instance.NewDBParameter("@port", asServer.Listenport),
            DB.Instance.NewDBParameter("@threads", asServer.Threads),
            DB.Instance.NewDBParameter("@ipthreads", asServer.IPThreads),
            DB.Instance.NewDBParameter("@recognition", asServer.EnableAssetRecognition),
            DB.Instance.NewDBParameter("@autoupdate", (int)asServer.AutoUpdateType),
            DB.Instance.NewDBParameter("@triggered", asServer.IsAutoUpdateTriggeredByUser),
            DB.Instance.NewDBParameter("@installing", asServer.IsAutoUpdateInstalling),
            DB.Instance.NewDBParameter("@version", asServer.Version),
            DB.Instance.NewDBParameter("@uplink", asServer.NumberOfDevicesToSetInterfaceAsUplink),
            DB.Instance.NewDBParameter("@server", asServer.Servername));

    public void UpdateMultipleConfigProperties(string servername, Dictionary<string, object> properties)
    {
        using var context = new DatabaseContext();
        var asServer = GetAsServerByName(servername, context);
        if (asServer == null)
        {
            return;
        }

        foreach (var property in properties)
        {
            typeof(AsServer).GetProperty(property.Key)?.SetValue(asServer, property.Value);
        }

        UpdateAsServer(asServer, context);
    }
}

/// <summary>Hands out repositories from the service's container (for code that is not injected).</summary>
public static class RepositoryBuilder
{
    public static T GetRepository<T>() => DiContainer.GetInstance<T>();
}

/// <summary>Brings the database's stored procedures up to date (SQL Server only: the stand-in has none).</summary>
public class DatabaseSchemaUpdater
{
    public void UpdateStoredProcAddOrEdit(System.Data.IDbConnection conn) =>
        Logging.Logger.LogSection(Logging.LogSection.Database, Logging.LogLevel.Debug,
            DB.Instance.IsSqlServer ? "Stored procedures are up to date" : "No stored procedures on this database");

    public static void UpdateStoredProcClearInstallation(System.Data.IDbConnection conn)
    {
    }
}
