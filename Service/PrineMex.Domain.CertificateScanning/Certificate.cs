namespace PrineMex.Domain.CertificateScanning;

/// <summary>A certificate in a scanned computer's stores (tblCertificates).</summary>
public class Certificate
{
    public string Thumbprint { get; set; }

    public string Subject { get; set; }

    public string Issuer { get; set; }

    public string FriendlyName { get; set; }

    public DateTime? NotBefore { get; set; }

    public DateTime? NotAfter { get; set; }
}
