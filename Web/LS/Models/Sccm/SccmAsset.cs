using System;

namespace LS.Models.Sccm
{
    /// <summary>The SCCM record of an asset (tblSccmAsset).</summary>
    public class SccmAsset
    {
        public int SccmAssetId { get; set; }
        public int AssetId { get; set; }
        public DateTime? LastScanDate { get; set; }
    }
}
