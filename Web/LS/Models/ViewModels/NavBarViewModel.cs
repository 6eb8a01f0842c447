using System.Data;

namespace LS.Models.ViewModels
{
    /// <summary>What the modern navigation bar shows: the user and the scan servers of the per-server menus.</summary>
    public class NavBarViewModel
    {
        public string UserName { get; set; }
        public bool IsAgent { get; set; }
        public DataTable ScanServers { get; set; }
    }
}
