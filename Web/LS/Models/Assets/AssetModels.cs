using System;
using System.Collections.Generic;
using LS.Enums;

namespace LS.Models.Assets
{
    /// <summary>One row of an asset page's summary table (LS.WS.AssetPageActions.MakeSummaryRow).</summary>
    public class AssetSummaryRow
    {
        public string Title { get; set; }
        public string[] ColumnData { get; set; }
        public string Info { get; set; }
        public string Warning { get; set; }
        /// <summary>Shades the row (the alternating "ne" rows).</summary>
        public bool BackgroundColor { get; set; }
        public string Rel { get; set; }
        public string Class { get; set; }
        public Dictionary<string, string> Extras { get; set; }
    }

    /// <summary>When a system that scans assets indirectly (Intune, VMware, ...) last reached the asset.</summary>
    public class IndirectScan
    {
        public ScannedBy ScannedById { get; set; }
        public DateTime? Lastscan { get; set; }
    }

    /// <summary>A custom asset field: its column (Custom1…), display name, type and values.</summary>
    public class AssetCustomField
    {
        public string Custom1 { get; set; }
        public string DisplayName { get; set; }
        public int Type { get; set; }
        public string Values { get; set; }
    }

    public class AssetState
    {
        public int State { get; set; }
        public string Statename { get; set; }
    }
}
