namespace PrineMex.IBL.DriverScanning;

public interface IDriverScanningManager
{
    void SaveWindowsDriverDataRetrievedFromXml(Domain.Scanning.ScanningAsset asset, Domain.DriverScanning.XmlDriverData driverData, Ralvorix.EF.Toolkit.IDbContext context);
}
