using System.DirectoryServices;

namespace PrineMex.AD;

/// <summary>An organizational unit read by the AD scan: written to tblADObjects, so that the objects it holds can be related to it.</summary>
public sealed class AdOrganizationalUnit : ADObject
{
    public AdOrganizationalUnit(DirectoryEntry e, string domain)
        : base(e, domain)
    {
    }

    public override string ToString() => $"ADOrganizationalUnit: {DistinguishedName}";
}
