namespace PrineMex.IBL.CertificateScanning;

public interface ICertificateScanningManager
{
    void SaveCertificatesForAsset(int assetId, List<Domain.CertificateScanning.Certificate> certificates, Ralvorix.EF.Toolkit.IDbContext context);
}
