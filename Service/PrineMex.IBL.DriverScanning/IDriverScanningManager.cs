namespace PrineMex.IBL.DriverScanning;

public interface IDriverScanningManager
{
}
