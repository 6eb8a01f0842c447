using System.IO.Compression;
using System.Reflection;
using System.Text;
using PrineMex.Domain.Echo;
using PrineMex.Domain.Scanning;
using PrineMex.IBL;
using PrineMex.Interfaces;
using Xunit;

namespace Tests.Service;

/// <summary>
/// The push scan import (PushScanner, behind its licence checks: the test calls the workers that
/// PushIt calls when licensed and what ProcessScanXml does below the asset limit) and the agents'
/// Windows scans that EchoManager queues for it.
/// </summary>
[Collection("ServiceDatabase")]
public class PushTests
{
    internal static string WindowsScan(string name, string lsAgentVersion = null) => $@"<?xml version=""1.0""?>
<RALVORIX>
  <AssetUnique value=""{name}\corp""/><AssetName value=""{name}""/><Domain value=""corp""/><UserDomain value=""corp""/><UserName value=""alice""/>
  <IpAddress value=""127.0.0.31""/><OScode value=""10.0.19045""/><OSVersion value=""22H2""/><OSBuildNumber value=""19045""/>
  <MacAddress value=""00:15:5D:AA:BB:31""/><Manufacturer value=""Dell Inc.""/><Model value=""OptiPlex 7090""/><SerialNumber value=""SN31""/>
  <LsPushVersion value=""8.0.0.1""/><LsScan value=""1"" type=""-1""/><LoggedOn value=""20261201100000""/><Bias value=""0""/>{(lsAgentVersion == null ? "" : $@"<ComputerUnique value=""{name}\corp""/><AssetType value=""Windows""/><LsAgentVersion value=""{lsAgentVersion}""/>")}
  <Details>
    <OS><Row><Caption value=""Microsoft Windows 10 Pro""/><Version value=""10.0.19045""/></Row></OS>
    <COMPSYSTEM><Row><Manufacturer value=""Dell Inc.""/><Model value=""OptiPlex 7090""/><Domainrole value=""1""/></Row></COMPSYSTEM>
    <COMPSYSPROD><Row><IdentifyingNumber value=""SN31""/><Version value=""""/></Row></COMPSYSPROD>
    <PROCESSOR><Row><Name value=""Intel(R) Core(TM) i5""/><NumberOfCores value=""4""/></Row></PROCESSOR>
    <SERVICES><Row><Caption value=""Print Spooler""/><Name value=""Spooler""/><PathName value=""C:\Windows\spoolsv.exe""/><StartName value=""LocalSystem""/><State value=""Running""/><StartMode value=""Auto""/><Started value=""1""/></Row></SERVICES>
    <EVENTLOG><Row><Eventcode value=""7036""/><Eventtype value=""3""/><Logfile value=""System""/><SourceName value=""Service Control Manager""/><User value=""""/><Message value=""The Print Spooler service entered the running state.""/><TimeGenerated value=""20261201090000.000000-000""/></Row></EVENTLOG>
  </Details>
</RALVORIX>";

    private static void Gzip(string file, string text)
    {
        using var output = File.Create(file);
        using var gzip = new GZipStream(output, CompressionMode.Compress);
        gzip.Write(Encoding.UTF8.GetBytes(text));
    }

    private static void Behind(object pushScanner, string method, params object[] args) =>
        pushScanner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(pushScanner, args);

    [Fact]
    public void APushFileIsImportedBehindTheLicenceCheckAndAnUnreadableOneDeleted()
    {
        var db = new ServiceDb();
        var import = Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "import")).FullName;
        Gzip(Path.Combine(import, "pc01.ls.txt"), WindowsScan("PC01"));
        File.WriteAllText(Path.Combine(import, "broken.ls.txt"), "not a compressed scan");
        var agent = Guid.NewGuid();
        File.WriteAllText(Path.Combine(import, agent + ".lsagent.txt"), EchoTests.LinuxScan);
        var pushScanner = PrineMex.DiContainer.GetInstance<IPushScanning>();
        var fallBacks = PrineMex.DiContainer.GetInstance<ILsFallBackListManager>().LsFallBackProcessList;
        fallBacks[@"pc03\corp"] = new FallBackClass(DateTime.Now.AddMinutes(-30), new ScanningAsset { AssetUnique = @"PC03\corp" }, false);

        // Without a licence the jobs import nothing and keep the fallback entries.
        new PrineMex.Jobs.PushScanningJob(pushScanner).Execute(new(null));
        new PrineMex.Jobs.LsFallBackJob(pushScanner).Execute(new(null));
        Assert.True(File.Exists(Path.Combine(import, "pc01.ls.txt")));
        Assert.True(fallBacks.Remove(@"pc03\corp"));

        // pc01's scan behind the asset limit, then the folder's files (pc01's refused at that limit).
        Behind(pushScanner, "ImportScanXml", WindowsScan("PC01"), new LsScanInfo(), "pc01.ls.txt");
        Behind(pushScanner, "ImportAllFiles");

        Assert.Empty(Directory.GetFiles(import));
        Assert.Equal("web01", db.Exec($"SELECT a.AssetName FROM tsysEchoAssets e JOIN tblAssets a ON a.AssetID = e.AssetID WHERE e.Id = '{agent}'"));
        Assert.Equal(@"PC01|corp|127.0.0.31|1|Intel Core i5|22H2|8.0.0.1|10.0.19045", db.Exec(@"SELECT AssetName || '|' || Domain || '|' || IPAddress || '|' || NrProcessors || '|' || Processor || '|' || Version || '|' || LsPushVersion || '|' || OScode FROM tblAssets WHERE AssetUnique = 'PC01\corp'"));
        Assert.Equal("Microsoft Windows 10 Pro", db.Exec("SELECT Caption FROM tblOperatingsystem WHERE AssetID = 1"));
        Assert.Equal("Spooler|4", db.Exec("SELECT u.Name || '|' || s.StateID FROM tblServices s JOIN tblServicesUni u ON u.ServiceuniqueID = s.ServiceuniqueID"));
        Assert.Equal("system|the print spooler service entered the running state.", db.Exec("SELECT f.Logfile || '|' || m.Message FROM tblntlog l JOIN tblntlogfile f ON f.LogfileID = l.LogfileID JOIN tblNtlogMessage m ON m.MessageID = l.MessageID"));
    }

    [Fact]
    public void AnAgentsWindowsScanIsQueuedAndImportedWithItsAgentLink()
    {
        var db = new ServiceDb();
        var agent = Guid.NewGuid();
        var pushScanner = PrineMex.DiContainer.GetInstance<IPushScanning>();
        var queue = PrineMex.DiContainer.GetInstance<IPushWaitQueueManager>();

        PrineMex.DiContainer.GetInstance<IEchoManager>().SaveEchoFile(Encoding.UTF8.GetBytes(WindowsScan("PC02", "10.2.0.0")), agent, LsAgentScanSource.Direct);
        Assert.Equal(@"PC02\corp", Assert.Single(queue.PushWaitQueue).AssetUnique);

        var queued = queue.PushWaitQueue.Dequeue();
        Behind(pushScanner, "ImportScanXml", queued.DecompressedData, queued, "");

        Assert.Equal("10.2.0.0", db.Exec(@"SELECT LsAgentVersionDirect FROM tblAssets WHERE AssetUnique = 'PC02\corp'"));
        Assert.Equal(1L, db.Exec($"SELECT AssetID FROM tsysEchoAssets WHERE Id = '{agent}'"));
    }
}
