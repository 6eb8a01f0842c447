using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace PrineMex.Utilities.SslCertificates;

public static class SslScriptGenerator
{
    /// <summary>Writes a self-signed certificate for this server as &lt;directory&gt;/&lt;name&gt;.pfx.</summary>
    public static Task GenerateSslCertificate(string directory, string name, string password)
    {
        Directory.CreateDirectory(directory);
        using var key = RSA.Create(2048);
        var request = new CertificateRequest("CN=" + Environment.MachineName, key, HashAlgorithmName.SHA256,
            RSASignaturePadding.Pkcs1);
        var names = new SubjectAlternativeNameBuilder();
        names.AddDnsName(Environment.MachineName);
        names.AddDnsName("localhost");
        names.AddIpAddress(System.Net.IPAddress.Loopback);
        request.CertificateExtensions.Add(names.Build());
        using var certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(10));
        File.WriteAllBytes(Path.Combine(directory, name + ".pfx"), certificate.Export(X509ContentType.Pfx, password));
        return Task.CompletedTask;
    }
}
