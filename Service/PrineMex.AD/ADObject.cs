namespace PrineMex.AD;

/// <summary>An object read from Active Directory (computer, user, group, OU).</summary>
public abstract class ADObject
{
    public string DistinguishedName { get; set; }

    public string Name { get; set; }
}
