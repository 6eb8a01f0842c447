using System.Xml;
using PrineMex.Domain.CertificateScanning;
using PrineMex.Domain.Scanning;
using PrineMex.Utilities.Xml;

namespace PrineMex.BL.CertificateScanning;

public static class XmlCertificateDataExtractor
{
    /// <summary>The certificates of the scan's CERTIFICATES section, one per row.</summary>
    public static List<Certificate> ExtractCertificateDataFromXml(ScanningAsset asset, XmlDocument xmlDocument) =>
        xmlDocument.SelectNodes("/RALVORIX/Details/" + Domain.Constants.CertificatesSection + "/*")!.Cast<XmlNode>()
            .Select(node => node.DeserializeXml<Certificate>()).ToList();
}
