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
