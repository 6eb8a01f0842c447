namespace PrineMex.Domain.Softwares;

/// <summary>A program installed on an asset (tblSoftware).</summary>
public class Software
{
    public int Id { get; set; }

    public int AssetId { get; set; }

    public int SoftwareUniId { get; set; }

    public SoftwareUni SoftwareUni { get; set; }

    public string SoftwareVersion { get; set; }

    public DateTime? InstallDate { get; set; }

    public string InstallLocation { get; set; }

    public bool MSI { get; set; }

    public bool MsStore { get; set; }

    public bool? CurrentUser { get; set; }

    public bool? Is32Bit { get; set; }

    public int? CatalogSoftwareId { get; set; }

    public DateTime LastChanged { get; set; }

    public bool HasPropertyChanged(Software other, string propertyName)
    {
        var property = typeof(Software).GetProperty(propertyName);
        return !Equals(property.GetValue(this), property.GetValue(other));
    }
}

/// <summary>A program as known over all assets (tblSoftwareUni): name and publisher.</summary>
public class SoftwareUni
{
    public int Id { get; set; }

    public string SoftwareName { get; set; }

    public string SoftwarePublisher { get; set; }

    public int OSType { get; set; }

    public DateTime Added { get; set; }

    public int? ApplicationId { get; set; }

    public int Approved { get; set; }
}

/// <summary>A program that was added (Action 1) to or removed (Action 2) from an asset (tblSoftwareHist).</summary>
public class SoftwareHistory
{
    public int Action { get; set; }

    public int AssetId { get; set; }

    public int SoftwareId { get; set; }

    public string SoftwareVersion { get; set; }

    public bool? CurrentUser { get; set; }

    public DateTime? InstallDate { get; set; }

    public bool? Is32Bit { get; set; }

    public bool MSI { get; set; }

    public bool MsStore { get; set; }
}

public class HandleSoftwareResult
{
    public HandleSoftwareResult(int added, int updated, int deleted)
    {
        Added = added;
        Updated = updated;
        Deleted = deleted;
    }

    public int Added { get; }

    public int Updated { get; }

    public int Deleted { get; }
}

/// <summary>The same program on the same asset: same software, version, user part and (when asked) bitness.</summary>
public class SoftwareComparer : IEqualityComparer<Software>
{
    private readonly bool _compareIs32Bit;

    public SoftwareComparer(bool compareIs32Bit)
    {
        _compareIs32Bit = compareIs32Bit;
    }

    public bool Equals(Software x, Software y) =>
        ReferenceEquals(x, y) || (x != null && y != null && x.AssetId == y.AssetId && x.SoftwareUniId == y.SoftwareUniId &&
                                  string.Equals(x.SoftwareVersion ?? string.Empty, y.SoftwareVersion ?? string.Empty, StringComparison.OrdinalIgnoreCase) &&
                                  x.CurrentUser.GetValueOrDefault() == y.CurrentUser.GetValueOrDefault() &&
                                  (!_compareIs32Bit || x.Is32Bit.GetValueOrDefault() == y.Is32Bit.GetValueOrDefault()));

    public int GetHashCode(Software obj) =>
        HashCode.Combine(obj.AssetId, obj.SoftwareUniId, (obj.SoftwareVersion ?? string.Empty).ToLowerInvariant(), obj.CurrentUser.GetValueOrDefault());
}
