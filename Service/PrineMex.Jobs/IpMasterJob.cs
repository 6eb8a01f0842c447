using System.Data;
using System.Net;
using PrineMex.Config;
using PrineMex.Domain.Enums;
using PrineMex.Domain.Scanning;
using PrineMex.Logging;
using PrineMex.Threading;
using PrineMex.Utilities;
using PrineMex.Utilities.BaseClasses;
using PrineMex.Utilities.Data;
using PrineMex.Utilities.IpAddresses;
using PrineMex.Utilities.Jobs;
using PrineMex.Utilities.SNMP;
using SnmpSharpNet;

namespace PrineMex.Jobs;

/// <summary>
/// Starts the IP scan threads of the IP ranges in tsysIPScanRanges (at most IpScanThreads at a
/// time) and waits for them. Each address that answers a ping becomes an asset (found again by its
/// IP address): its DNS name, DNS-SD data, Apple detection and, with the first SNMPv3 credential of
/// tsysSnmpV3Credentials that the device answers, its SNMP system values (tblSnmpInfo).
/// </summary>
public class IpMasterJob : JobDefinition
{
    /// <summary>sysDescr, sysObjectID, sysUpTime, sysContact, sysName, sysLocation (SNMPv2-MIB system group) and their columns.</summary>
    private static readonly (string Oid, string Column)[] SystemOids =
    {
        ("1.3.6.1.2.1.1.1.0", "sysDescr"), ("1.3.6.1.2.1.1.2.0", "sysObjectID"), ("1.3.6.1.2.1.1.3.0", "sysUpTime"),
        ("1.3.6.1.2.1.1.4.0", "sysContact"), ("1.3.6.1.2.1.1.5.0", "sysName"), ("1.3.6.1.2.1.1.6.0", "sysLocation")
    };

    private readonly ScanConfiguration _scanConfig;
    private readonly IDB _db;
    private readonly IThreadFactory _threadFactory;
    private readonly IDateTimeService _dateTimeService;
    private DataTable _snmpCredentials;

    public IpMasterJob(ScanConfiguration scanConfig, IDB db, IThreadFactory threadFactory, IDateTimeService dateTimeService)
        : base(TimeSpan.FromMinutes(1))
    {
        _scanConfig = scanConfig ?? throw new ArgumentNullException(nameof(scanConfig));
        _db = db ?? throw new ArgumentNullException(nameof(db));
        _threadFactory = threadFactory ?? throw new ArgumentNullException(nameof(threadFactory));
        _dateTimeService = dateTimeService ?? throw new ArgumentNullException(nameof(dateTimeService));
        TriggerOnStartup = true;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
        DataTable ranges;
        using (var conn = _db.NewDbConnection())
        {
            _db.OpenConn(conn);
            ranges = _db.ExecuteDataset(conn, "SELECT IPRangeStart, IPRangeEnd FROM tsysIPScanRanges WHERE Enabled = 1");
            _snmpCredentials = _db.ExecuteDataset(conn, "SELECT Username, AuthPassword, PrivPassword, Context, AuthDigest FROM tsysSnmpV3Credentials ORDER BY CredID");
        }

        var threads = new List<ScanThread>();
        var threadId = 0;
        foreach (DataRow range in ranges.Rows)
        {
            var end = IPAddress.Parse(range["IPRangeEnd"].ToString()).IPAddressToNumber();
            for (var ip = IPAddress.Parse(range["IPRangeStart"].ToString()).IPAddressToNumber(); ip <= end; ip++)
            {
                while (threads.Count(t => t.Thread.IsAlive) >= Math.Max(1, _scanConfig.IpScanThreads))
                {
                    Thread.Sleep(50);
                }

                var info = new IPThreadInfo { NewScanIp = new IpAddressToScan { IPToPing = ip.NumberToIPAddress().ToString() }, ThreadId = ++threadId };
                info.ThreadName = "IP" + info.GetThreadId();
                threads.Add(_threadFactory.CreateIpScanThread(ScanIp, info));
            }
        }

        threads.ForEach(t => t.Thread.Join());
    }

    private void ScanIp(IPThreadInfo info)
    {
        var ip = info.NewScanIp.IPToPing;
        try
        {
            if (!LocalIpResolver.IsPingableUsingIcmp(ip, 2, out var reply))
            {
                return;
            }

            using var conn = _db.NewDbConnection();
            _db.OpenConn(conn);
            var asset = new ScanningAsset { IpAddress = ip, PingTTL = reply.Options?.Ttl ?? 0, PortScanner = new PortScanner(ip, 2), ScannedBy = ScannedBy.System };
            var known = _db.ExecuteDataset(conn, "SELECT AssetUnique, AssetName, Domain, Assettype, Mac, FQDN FROM tblAssets WHERE IPAddress = @ip",
                _db.NewDBParameter("@ip", ip)).Rows.Cast<DataRow>().FirstOrDefault();
            if (known != null)
            {
                (asset.AssetUnique, asset.AssetName, asset.Domain) = (known["AssetUnique"].ToString(), known["AssetName"].ToString(), known["Domain"].ToString());
                (asset.AssetType, asset.Mac, asset.DNSName) = ((AssetTypes)Convert.ToInt32(known["Assettype"]), known["Mac"].ToString(), known["FQDN"].ToString());
            }

            var dnsName = DnsNameResolver.ResolveDnsName(asset);
            if (!string.IsNullOrEmpty(dnsName))
            {
                asset.DNSName = dnsName;
            }

            DnsSdScanner.ApplyDnsSdInfo(asset, _scanConfig);
            if (AppleDeviceDetector.IsAppleDevice(asset) && string.IsNullOrEmpty(asset.Manufacturer))
            {
                asset.Manufacturer = "Apple";
            }

            var snmp = GetSnmpSystemValues(ip);
            if (snmp.Count > 0 && asset.AssetType == AssetTypes.Unknown)
            {
                asset.AssetType = AssetTypes.NetworkDevice;
            }

            if (string.IsNullOrEmpty(asset.AssetName))
            {
                asset.AssetName = !string.IsNullOrEmpty(asset.DNSName) ? asset.DNSName.Split('.')[0] : snmp.GetValueOrDefault("sysName") ?? ip;
            }

            asset.AssetUnique ??= asset.AssetName;
            asset.SaveAssetInDatabase(conn, _dateTimeService, false, false);
            _db.ExecuteNonQuery(conn, "UPDATE tblAssets SET LastIPScan = @now, Scanserver = @server WHERE AssetID = @id",
                _db.NewDBParameter("@now", _dateTimeService.GetDatabaseDateTime()), _db.NewDBParameter("@server", _scanConfig.ThisServer),
                _db.NewDBParameter("@id", asset.AssetIdNumeric));
            SaveRow(conn, "tblSnmpInfo", asset.AssetIdNumeric, snmp);
            SaveRow(conn, "tblDnsSdInfo", asset.AssetIdNumeric, new Dictionary<string, string> { ["Services"] = asset.DnsSdServices });
            Logger.LogSection(LogSection.SCANNING, LogLevel.Info, asset, $"IP scan: {asset.AssetName}, DNS name {asset.DNSName}, {snmp.Count} SNMP values, DNS-SD: {asset.DnsSdServices}");
        }
        catch (Exception ex)
        {
            Logger.LogSection(LogSection.SCANNING, LogLevel.Error, ex, $"IP scan of {ip} failed");
        }
    }

    /// <summary>The system values that the first SNMPv3 credential the device accepts gives (empty when none does).</summary>
    private Dictionary<string, string> GetSnmpSystemValues(string ip)
    {
        foreach (DataRow credential in _snmpCredentials.Rows)
        {
            var provider = new SnmpV3Provider(ip, credential["Username"].ToString(), credential["AuthPassword"].ToString(),
                credential["PrivPassword"].ToString(), credential["Context"].ToString(), 2000, (AuthenticationDigests)Convert.ToInt32(credential["AuthDigest"]));
            if (!provider.Valid)
            {
                continue;
            }

            var request = new FixedPdu(new VbCollection());
            foreach (var (oid, _) in SystemOids)
            {
                request.VbList.Add(new Vb(new Oid(oid)));
            }

            var values = provider.Get(request);
            if (values.Count > 0)
            {
                return SystemOids.Where(o => values.Keys.Any(k => k.ToString() == o.Oid))
                    .ToDictionary(o => o.Column, o => values.First(v => v.Key.ToString() == o.Oid).Value?.ToString());
            }
        }

        return new Dictionary<string, string>();
    }

    /// <summary>Writes the asset's row of the table (its columns named by the keys), when there are values.</summary>
    private void SaveRow(IDbConnection conn, string table, int assetId, Dictionary<string, string> values)
    {
        if (values.Count == 0 || values.Values.All(string.IsNullOrEmpty))
        {
            return;
        }

        var parameters = values.Select((v, i) => _db.NewDBParameter("@p" + i, v.Value)).Append(_db.NewDBParameter("@id", assetId))
            .Append(_db.NewDBParameter("@now", _dateTimeService.GetDatabaseDateTime())).ToArray();
        _db.ExecuteNonQuery(conn, $"DELETE FROM {table} WHERE AssetID = @id", _db.NewDBParameter("@id", assetId));
        _db.ExecuteNonQuery(conn, $"INSERT INTO {table} (AssetID, Lastchanged, {string.Join(", ", values.Keys)}) "
            + $"VALUES (@id, @now, {string.Join(", ", values.Select((_, i) => "@p" + i))})", parameters);
    }
}
