namespace PrineMex.AD;

/// <summary>An Active Directory domain that the AD scan reads.</summary>
public class Domain
{
    public string DnsName { get; set; }

    public string NetBiosName { get; set; }
}
