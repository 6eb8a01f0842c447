using PrineMex.Domain.Enums;

namespace PrineMex.Utilities.Caching;

/// <summary>How often one scan section is scanned (a row of tsysWaittime).</summary>
public class ScannedItemInterval
{
    public int Id { get; set; }

    public string Name { get; set; }

    /// <summary>The section name in lower case, the key of <c>ScanningAsset.TblWaitTime</c>.</summary>
    public string TableType => Name;

    public ScanItemMode Mode { get; set; }

    public int WaitDays { get; set; }

    public bool? Trackchanges { get; set; }
}
