namespace PrineMex.IBL.CertificateScanning;

public interface ICertificateScanningManager
{
}
