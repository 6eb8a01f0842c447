using System.Data;
using System.Text;
using System.Xml;
using PrineMex.Utilities;
using PrineMex.Utilities.Data;

namespace PrineMex.BaseClasses.PushScanning;

/// <summary>The elements of a push or agent scan's RALVORIX header.</summary>
public enum XmlTags
{
    AssetUnique,
    AssetName,
    Domain,
    UserDomain,
    UserName,
    LoggedOnUserSid,
    UserUpn,
    IpAddress,
    OScode,
    WindowsServicePack,
    Description,
    PartOfDomain,
    Bias,
    OSVersion,
    OSBuildNumber,
    MacAddress,
    Model,
    Manufacturer,
    SerialNumber,
    IsAzureAdJoined,
    AssetType,
    LsAgentVersion,
    LsScan,
    LsPushVersion,
    LoggedOn,
    Uptime,
    IsOemPc,
}

/// <summary>What the import of one event log section keeps between its rows.</summary>
public class ExtractXmlEventlogObject
{
    public ExtractXmlEventlogObject(IDB db, IDateTimeService dateTimeService)
    {
        StartDate = dateTimeService.GetDatabaseDateTime();
        LogFile = db.NewDBParameter(string.Empty, null);
        SourceName = db.NewDBParameter(string.Empty, null);
        LogUser = db.NewDBParameter(string.Empty, null);
        Msg = db.NewDBParameter(string.Empty, null);
        HashParam = db.NewDBParameter(string.Empty, null);
    }

    public DateTime StartDate { get; }

    public DateTime LastEventScan { get; set; }

    public DateTime? NewLastEventScan { get; set; }

    public XmlNodeList XmlNodes { get; set; }

    public DataRow MyRow { get; set; }

    public IDbDataParameter LogFile { get; set; }

    public string LogFileString { get; set; }

    public IDbDataParameter SourceName { get; set; }

    public string SourceNameString { get; set; } = string.Empty;

    public IDbDataParameter LogUser { get; set; }

    public string LogUserString { get; set; } = string.Empty;

    public IDbDataParameter Msg { get; set; }

    public string MgString { get; set; } = string.Empty;

    public string Hash { get; set; }

    public IDbDataParameter HashParam { get; set; }
}

/// <summary>What the import of one section's rows keeps between the rows (unique-table keys, totals, uptime marker).</summary>
public class GetDataPassthroughObject
{
    public GetDataPassthroughObject(IDB db, DateTime startdate, DateTime lastUptimeScan)
    {
        Startdate = startdate;
        LastUptimeScan = lastUptimeScan;
        InstalledByDbParameter = db.NewDBParameter(string.Empty, null);
        LocationDbParameter = db.NewDBParameter(string.Empty, null);
    }

    public DateTime Startdate { get; }

    public DateTime LastUptimeScan { get; }

    public DateTime? NewLastUptimeScan { get; set; }

    public ushort UptimeEventType { get; set; }

    public bool DoNotAdd { get; set; }

    public StringBuilder StringToHash { get; } = new();

    public List<IDbDataParameter> Parameters { get; } = new();

    public string Hash { get; set; }

    public int AmountOfProcessors { get; set; }

    public string Processor { get; set; }

    public long TotalMem { get; set; }

    public string SoftwareName { get; set; }

    public string SoftwarePublisher { get; set; }

    public string FeatureName { get; set; }

    public string FeatureCaption { get; set; }

    public string Name { get; set; }

    public string sid { get; set; }

    public string Caption { get; set; }

    public string Command { get; set; }

    public string Location { get; set; }

    public IDbDataParameter LocationDbParameter { get; set; }

    public string InstalledBy { get; set; }

    public IDbDataParameter InstalledByDbParameter { get; set; }
}

/// <summary>One section of a push or agent scan: its stored rows, the scanned rows and the objects that its managers save.</summary>
public class ExtractedXmlData
{
    public ExtractedXmlData(string section, string table, DateTime lastUptimeScan, bool isLsPush, DataTable rstOriginal,
        IDateTimeService dateTimeService)
    {
        Section = section;
        Table = table;
        LastUptimeScan = lastUptimeScan;
        IsLsPush = isLsPush;
        RstOriginal = rstOriginal;
        RstNewscan = rstOriginal.Clone();
        StartDate = dateTimeService.GetDatabaseDateTime();
    }

    public string Section { get; }

    public string Table { get; }

    public DateTime LastUptimeScan { get; }

    public DateTime? NewLastUptimeScan { get; set; }

    public bool IsLsPush { get; }

    public DataTable RstOriginal { get; }

    public DataTable RstNewscan { get; }

    public DateTime StartDate { get; }

    public IReadOnlyCollection<Domain.Scanning.PushScanningSoftware> Software { get; set; } = new List<Domain.Scanning.PushScanningSoftware>();

    public List<Domain.SQL_Server.SqlServer> SqlServers { get; } = new();

    public List<Domain.WindowsCluster.WindowsCluster> WindowsClusters { get; } = new();

    public Domain.WindowsCluster.WindowsClusterLogs WindowsClusterLogs { get; } = new();

    public Domain.HyperV.HyperVLogs HyperVLogs { get; } = new();
}
