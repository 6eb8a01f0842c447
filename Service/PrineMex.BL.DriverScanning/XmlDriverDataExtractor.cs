using System.Xml;
using PrineMex.Domain.DriverScanning;
using PrineMex.Domain.Scanning;
using PrineMex.Utilities.Xml;

namespace PrineMex.BL.DriverScanning;

public static class XmlDriverDataExtractor
{
    /// <summary>The drivers of the scan's driver sections that are not to be skipped.</summary>
    public static XmlDriverData ExtractDriverDataFromXml(ScanningAsset asset, XmlDocument xmlDocument, Dictionary<string, bool> sectionsToSkip)
    {
        var data = new XmlDriverData();
        foreach (var section in sectionsToSkip.Where(s => !s.Value).Select(s => s.Key))
        {
            data.Sections.Add(section);
            foreach (XmlNode node in xmlDocument.SelectNodes("/RALVORIX/Details/" + section + "/*")!)
            {
                var driver = node.DeserializeXml<WindowsDriver>();
                driver.Type = section;
                data.Drivers.Add(driver);
            }
        }

        return data;
    }
}
