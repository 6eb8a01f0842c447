using System.Data;
using System.Xml;
using PrineMex.DL;
using PrineMex.DL.Infrastructure;
using PrineMex.Domain.CertificateScanning;
using PrineMex.Domain.DriverScanning;
using PrineMex.Domain.HyperV;
using PrineMex.Domain.Scanning;
using PrineMex.EventLogScanning;
using PrineMex.Logging;
using PrineMex.Utilities;
using PrineMex.Utilities.BaseClasses;
using PrineMex.Utilities.Data;
using Ralvorix.EF.Toolkit;
using Monitor = PrineMex.Utilities.BaseClasses.Monitor;

namespace PrineMex.BL;

/// <summary>The certificates of a scanned computer (tblCertificates): those of the last scan.</summary>
public class CertificateScanningManager : IBL.CertificateScanning.ICertificateScanningManager
{
    public void SaveCertificatesForAsset(int assetId, List<Certificate> certificates, IDbContext context)
    {
        using var own = context == null ? new DatabaseContext() : null;
        var conn = (context ?? own).Connection;
        DB.Instance.ExecuteNonQuery(conn, "DELETE FROM tblCertificates WHERE AssetID = @asset", DB.Instance.NewDBParameter("@asset", assetId));
        foreach (var c in certificates)
        {
            DB.Instance.ExecuteNonQuery(conn,
                "INSERT INTO tblCertificates (AssetID, Thumbprint, Subject, Issuer, FriendlyName, NotBefore, NotAfter) VALUES (@asset, @thumbprint, @subject, @issuer, @name, @from, @until)",
                DB.Instance.NewDBParameter("@asset", assetId), DB.Instance.NewDBParameter("@thumbprint", c.Thumbprint),
                DB.Instance.NewDBParameter("@subject", c.Subject), DB.Instance.NewDBParameter("@issuer", c.Issuer),
                DB.Instance.NewDBParameter("@name", c.FriendlyName), DB.Instance.NewDBParameter("@from", c.NotBefore),
                DB.Instance.NewDBParameter("@until", c.NotAfter));
        }
    }
}

/// <summary>The drivers of a scanned computer (tblWindowsDrivers): each scanned section's drivers replace those of its last scan.</summary>
public class DriverScanningManager : IBL.DriverScanning.IDriverScanningManager
{
    public void SaveWindowsDriverDataRetrievedFromXml(ScanningAsset asset, XmlDriverData driverData, IDbContext context)
    {
        using var own = context == null ? new DatabaseContext() : null;
        var conn = (context ?? own).Connection;
        foreach (var section in driverData.Sections)
        {
            DB.Instance.ExecuteNonQuery(conn, "DELETE FROM tblWindowsDrivers WHERE AssetID = @asset AND Type = @type",
                DB.Instance.NewDBParameter("@asset", asset.AssetIdNumeric), DB.Instance.NewDBParameter("@type", section));
        }

        foreach (var d in driverData.Drivers)
        {
            DB.Instance.ExecuteNonQuery(conn,
                "INSERT INTO tblWindowsDrivers (AssetID, Type, Name, Version, Provider) VALUES (@asset, @type, @name, @version, @provider)",
                DB.Instance.NewDBParameter("@asset", asset.AssetIdNumeric), DB.Instance.NewDBParameter("@type", d.Type),
                DB.Instance.NewDBParameter("@name", d.Name), DB.Instance.NewDBParameter("@version", d.Version),
                DB.Instance.NewDBParameter("@provider", d.Provider));
        }
    }
}

/// <summary>The parts of the event log scan that the push and agent scan import uses.</summary>
public partial class EventLogScanner
{
    /// <summary>An event's WMI time (yyyyMMddHHmmss.ffffff±UUU) as local time.</summary>
    public DateTime EventLogToDateTime(string timeGenerated, bool isVistaOrLater, string bias) => WmiUtils.WmiDateToDate(timeGenerated);

    /// <summary>True for the events that are not kept (tsysIgnoreEvents: an event code, with any or this source).</summary>
    public bool IgnoreEvent(int eventCode, string sourceName)
    {
        using var conn = DB.Instance.NewDbConnection();
        return Utils.FixDbNull<long>(DB.Instance.ExecuteScalar(conn,
            "SELECT COUNT(1) FROM tsysIgnoreEvents WHERE Eventcode = @code AND (Sourcename IS NULL OR Sourcename = '' OR LOWER(Sourcename) = @source)",
            DB.Instance.NewDBParameter("@code", eventCode), DB.Instance.NewDBParameter("@source", sourceName ?? string.Empty))) > 0;
    }

    /// <summary>An event that the event alerts mail is logged; the alert mails are not sent by this build.</summary>
    public void CheckAlertEvent(ScanningAsset asset, EvAlert alert) =>
        Logger.LogSection(LogSection.SCANNING, LogLevel.Debug, asset, $"Event {alert.Eventcode} ({alert.Sourcename}) checked for alerts");
}

public partial class HypervScanning
{
    /// <summary>The guests of a host are assets of the Hyper-V scanner, which is not part of this build: they are only logged.</summary>
    public void UpdateAsset(ScanningAsset asset, IDbConnection conn, List<HyperVVmInfo> guests, DateTime? scanTime) =>
        Logger.LogSection(LogSection.HyperV, LogLevel.Debug, asset, $"{guests.Count} Hyper-V guests found");
}

public partial class LogonManager
{
    /// <summary>The scan's logged-on user: a logon row of the asset (once per time) and the asset's last user.</summary>
    public void InsertLogonUserWithLogonTime(int assetId, string ipAddress, string userDomain, string userName, DateTime logonTime, IDbConnection conn, IDB db)
    {
        if (string.IsNullOrWhiteSpace(userName))
        {
            return;
        }

        db.ExecuteNonQuery(conn,
            "INSERT INTO tblCPlogoninfo (AssetID, Username, Domain, IPAddress, logontime) SELECT @asset, @user, @domain, @ip, @time WHERE NOT EXISTS (SELECT 1 FROM tblCPlogoninfo WHERE AssetID = @asset AND Username = @user AND logontime = @time)",
            db.NewDBParameter("@asset", assetId), db.NewDBParameter("@user", userName), db.NewDBParameter("@domain", userDomain),
            db.NewDBParameter("@ip", ipAddress), db.NewDBParameter("@time", logonTime));
        db.ExecuteNonQuery(conn, "UPDATE tblAssets SET Username = @user, Userdomain = @domain WHERE AssetID = @asset",
            db.NewDBParameter("@user", userName), db.NewDBParameter("@domain", userDomain), db.NewDBParameter("@asset", assetId));
    }
}

public partial class MonitorScanning
{
    /// <summary>The monitors of a scan replace those of the asset's last scan (tblMonitor).</summary>
    public virtual void SaveMonitorsOfAsset(List<Monitor> monitors, ScanningAsset asset, IDbConnection conn, bool fromPush, bool fromAgent)
    {
        DB.Instance.ExecuteNonQuery(conn, "DELETE FROM tblMonitor WHERE AssetID = @asset", DB.Instance.NewDBParameter("@asset", asset.AssetIdNumeric));
        foreach (var m in monitors)
        {
            DB.Instance.ExecuteNonQuery(conn,
                "INSERT INTO tblMonitor (AssetID, MonitorModel, SerialNumber, MonitorManufacturer, PNPDeviceID, ManufacturedDate, Lastchanged) VALUES (@asset, @model, @serial, @maker, @pnp, @date, @now)",
                DB.Instance.NewDBParameter("@asset", asset.AssetIdNumeric), DB.Instance.NewDBParameter("@model", m.Model),
                DB.Instance.NewDBParameter("@serial", m.SerialNumber), DB.Instance.NewDBParameter("@maker", m.KeyManufacturer),
                DB.Instance.NewDBParameter("@pnp", m.PNPDEviceID), DB.Instance.NewDBParameter("@date", m.ManufactureDate),
                DB.Instance.NewDBParameter("@now", DateTime.Now));
        }
    }
}
