using System.Diagnostics;
using log4net;
using log4net.Appender;
using PrineMex.Config;
using PrineMex.DL.Infrastructure;
using PrineMex.Jobs;
using PrineMex.Threading;
using PrineMex.Utilities.DateSources;
using Xunit;

namespace Tests.Service;

/// <summary>The IP scan job (IpMasterJob) over 127.0.0.1–127.0.0.2, with Debian's snmpd (snmpd.sh) answering SNMPv3 on 127.0.0.1.</summary>
[Collection("ServiceDatabase")]
public class DiscoveryTests
{
    private static string Snmpd(string root, string arg = "")
    {
        var run = Process.Start(new ProcessStartInfo("bash", $"{root}/snmpd.sh {arg}") { RedirectStandardOutput = true, RedirectStandardError = true })!;
        var output = run.StandardOutput.ReadToEnd();
        run.WaitForExit();
        return run.ExitCode == 0 ? output : null;
    }

    [SkippableFact]
    public void IpScanSavesTheAnsweringAddressesWithDnsNameAndSnmpValues()
    {
        var root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "snmpd.sh"))) root = Path.GetDirectoryName(root)!;
        var port = Snmpd(root)?.Split('=').Last().Trim();
        Skip.If(string.IsNullOrEmpty(port), "snmpd could not start");
        try
        {
            Environment.SetEnvironmentVariable("SNMP_AGENT_PORT", port);
            DB.Instance.ConnectionString = "Data Source=" + Path.Combine(Directory.CreateTempSubdirectory("prinemex-ip").FullName, "ip.db");
            var config = new ScanConfiguration { ThisServer = "scanserver" };
            PrineMex.Service.ServiceStart.ScanConfig = config;
            using var conn = DB.Instance.NewDbConnection();
            config.InitDatabase(conn, DB.Instance);
            DB.Instance.ExecuteNonQuery(conn, "INSERT INTO tsysIPScanRanges (IPRangeStart, IPRangeEnd) VALUES ('127.0.0.1', '127.0.0.2')");
            DB.Instance.ExecuteNonQuery(conn, "INSERT INTO tsysSnmpV3Credentials (Username, AuthPassword) VALUES ('lsuser', 'wrongpass1'), ('lsuser', 'lsauthpass1')");
            var log = new MemoryAppender();
            log4net.Config.BasicConfigurator.Configure(LogManager.GetRepository(typeof(IpMasterJob).Assembly), log);

            var job = new IpMasterJob(config, DB.Instance, new ThreadFactory(), new DateTimeService());
            job.Execute(null);
            job.Execute(null);

            string Rows(string sql) => string.Join("; ", DB.Instance.ExecuteDataset(conn, sql).Rows.Cast<System.Data.DataRow>()
                .Select(r => string.Join(",", r.ItemArray)));
            Assert.Equal("127.0.0.1,localhost,localhost,6; 127.0.0.2,127.0.0.2,,0",
                Rows("SELECT IPAddress, AssetName, FQDN, Assettype FROM tblAssets WHERE LastIPScan IS NOT NULL ORDER BY IPAddress"));
            Assert.Equal($"127.0.0.1,{Environment.MachineName}", Rows("SELECT a.IPAddress, s.sysName FROM tblSnmpInfo s JOIN tblAssets a ON a.AssetID = s.AssetID"));
            Assert.StartsWith("Linux", Rows("SELECT sysDescr FROM tblSnmpInfo"));
            // The wrong credential is tried first: the device's report is logged with what to check.
            Assert.Contains(log.GetEvents(), e => e.RenderedMessage.Contains("Received report") && e.RenderedMessage.Contains("authentication password"));
        }
        finally
        {
            Snmpd(root, "stop");
        }
    }
}
