namespace PrineMex.BL.Credentials;

/// <summary>The encryption of the stored scanning credentials.</summary>
public class CredentialEncryption
{
    public CredentialEncryption(string installKey)
    {
        InstallKey = installKey;
    }

    public string InstallKey { get; }
}
