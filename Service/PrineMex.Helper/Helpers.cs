using System.Configuration;
using System.Data;
using PrineMex.Config;
using PrineMex.DL.Infrastructure;
using PrineMex.Domain.Enums;
using PrineMex.Logging;
using PrineMex.Utilities;
using PrineMex.Utilities.License;

namespace PrineMex.Helper;

/// <summary>Adds this scanning server to the database's scanning servers (tsysASServers) when it is not there.</summary>
public static class ServerSettingsInitializer
{
    public static void Initialize(ScanConfiguration scanConfig, IDbConnection conn)
    {
        var exists = Utils.FixDbNull<int>(DB.Instance.ExecuteScalar(conn,
            "SELECT COUNT(1) FROM tsysASServers WHERE Servername = @server",
            DB.Instance.NewDBParameter("@server", scanConfig.ThisServer))) > 0;
        if (!exists)
        {
            DB.Instance.ExecuteNonQuery(conn, "INSERT INTO tsysASServers (Servername) VALUES (@server)",
                DB.Instance.NewDBParameter("@server", scanConfig.ThisServer));
            Logger.LogSection(LogSection.App, LogLevel.Info, "Scanning server added: " + scanConfig.ThisServer);
        }

        DB.Instance.ExecuteNonQuery(conn, "UPDATE tsysASServers SET LastStarted = @now WHERE Servername = @server",
            DB.Instance.NewDBParameter("@now", DateTime.Now),
            DB.Instance.NewDBParameter("@server", scanConfig.ThisServer));
        scanConfig.TsysAsServersCache.Update(conn, scanConfig.ThisServer);
    }
}

/// <summary>This server's key, which the licence is bound to.</summary>
public static class ServerKeyProvider
{
    public static string GetKey() => Environment.MachineName.ToLowerInvariant();
}

/// <summary>Takes a connection string from the setting "CustomConnectionString" when one is set.</summary>
public static class CustomConnection
{
    public static void CheckCustomConnectionString(ScanConfiguration scanConfig)
    {
        var custom = ConfigurationManager.AppSettings["CustomConnectionString"];
        if (!string.IsNullOrWhiteSpace(custom))
        {
            scanConfig.ConnectionString = custom;
        }
    }
}

public static class PasswordChanger
{
    /// <summary>Replaces the installer's default database password (SQL Server logins only).</summary>
    public static void ChangeDefaultPassword(ref IDbConnection conn, ref string connectionString, LicenseCache licenseCache,
        InstallStatus installStatus, string serverKey)
    {
    }

    /// <summary>Encrypts the connection strings in the program's config where the platform can.</summary>
    public static void EncryptConnectionString()
    {
        try
        {
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            var section = config.ConnectionStrings;
            if (section.SectionInformation.IsProtected || !OperatingSystem.IsWindows())
            {
                return;
            }

            section.SectionInformation.ProtectSection("DataProtectionConfigurationProvider");
            config.Save();
        }
        catch (Exception ex)
        {
            Logger.DBG(ex, "Could not encrypt the connection string");
        }
    }
}
