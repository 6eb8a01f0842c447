using System.Security;

namespace PrineMex.Utilities.Credentials;

public enum CredentialFamily
{
    Windows = 0,
}

public interface ICredential
{
    string CredName { get; }

    string Username { get; }

    SecureString Password { get; }

    CredentialFamily Family { get; }
}

/// <summary>A scanning credential (tsysCredentials).</summary>
public class Credential : ICredential
{
    public Credential(string credName, string username, string password, CredentialFamily family)
    {
        CredName = credName;
        Username = username;
        Family = family;
        Password = new SecureString();
        foreach (var c in password ?? string.Empty)
        {
            Password.AppendChar(c);
        }

        Password.MakeReadOnly();
    }

    public string CredName { get; }

    public string Username { get; }

    public SecureString Password { get; }

    public CredentialFamily Family { get; }

    public override string ToString() => Username;
}

/// <summary>The credentials to try on one asset, by family.</summary>
public class AssetCredentials
{
    private readonly List<ICredential> _credentials = new();

    public void AddAll(IEnumerable<ICredential> credentials) => _credentials.AddRange(credentials);

    public void ClearAll() => _credentials.Clear();

    public List<ICredential> Get(CredentialFamily family) => _credentials.Where(c => c.Family == family).ToList();

    /// <summary>No LAPS credentials are read here (they come from Active Directory), so there is nothing to dispose.</summary>
    public void DisposeLapsCredentials()
    {
    }
}
