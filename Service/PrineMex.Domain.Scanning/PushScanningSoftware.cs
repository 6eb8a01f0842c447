namespace PrineMex.Domain.Scanning;

/// <summary>A program as a push or agent scan reports it.</summary>
public partial class PushScanningSoftware
{
    public string SoftwareName { get; set; }

    public string SoftwarePublisher { get; set; }

    public DateTime? InstallDate { get; set; }

    public string InstallLocation { get; set; }

    public string SoftwareVersion { get; set; }

    public bool MSI { get; set; }

    public bool MsStore { get; set; }

    public bool? CurrentUser { get; set; }
}

public partial class PushScanningSoftware
{
    /// <summary>A program of a push or agent scan's SOFTWARE section (install dates as yyyyMMdd, flags as 1).</summary>
    public static PushScanningSoftware ReadFromXmlNode(System.Xml.XmlNode node, Logging.LogSection section, string assetUnique)
    {
        var values = node.ChildNodes.Cast<System.Xml.XmlNode>().Where(n => n.Attributes?.Count > 0)
            .GroupBy(n => n.Name, StringComparer.OrdinalIgnoreCase)
            .ToDictionary(g => g.Key, g => g.First().Attributes[0].InnerText.Trim(), StringComparer.OrdinalIgnoreCase);
        string Value(string name) => values.TryGetValue(name, out var value) ? value : string.Empty;
        var software = new PushScanningSoftware
        {
            SoftwareName = Value("softwareName"),
            SoftwarePublisher = Value("softwarePublisher"),
            SoftwareVersion = Value("softwareVersion"),
            InstallLocation = Value("InstallLocation"),
            MSI = Value("MSI") == "1",
            MsStore = Value("MsStore") == "1",
            CurrentUser = values.ContainsKey("CurrentUser") ? Value("CurrentUser") == "1" : null,
        };
        if (DateTime.TryParseExact(Value("InstallDate").PadRight(8).Substring(0, 8), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None, out var installDate))
        {
            software.InstallDate = installDate;
        }

        if (string.IsNullOrEmpty(software.SoftwareName))
        {
            Logging.Logger.LogSection(section, Logging.LogLevel.Debug, $"{assetUnique}: software without a name");
        }

        return software;
    }
}
