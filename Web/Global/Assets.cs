using System.Collections.Generic;
using System.Data;
using LS.Models.Assets;
using LS.Models.ViewModels;

/// <summary>~/Assets.aspx (028 assets.aspx.cs): the view model that OnLoad fills and the markup shows.</summary>
public partial class Assets
{
    public AssetsViewModel ViewModel = new AssetsViewModel();
}

namespace LS.Models.ViewModels
{
    /// <summary>The asset list page: its filters (scan servers, asset types, custom fields, states) and flags.</summary>
    public class AssetsViewModel
    {
        public bool ScanningIssues;
        public DataTable Scanservers = new DataTable();
        public DataTable Assettypes = new DataTable();
        public List<AssetCustomField> CustomFields = new List<AssetCustomField>();
        public bool ContainsSccmScans;
        public List<AssetState> States = new List<AssetState>();
        public bool CdrScanningInProgress;
        public bool ShowAddCredentialsBanner;
        public bool ShowMassEditInfo;
        /// <summary>An error to show instead of the list.</summary>
        public string Content;
    }
}
