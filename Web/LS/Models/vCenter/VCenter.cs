using System.Collections.Generic;

namespace LS.Models.vCenter
{
    /// <summary>A virtualisation management server (tblVmwareVcenters) with its hosts.</summary>
    public class VCenter
    {
        public int VcenterID { get; set; }
        public int AssetID { get; set; }
        public string Name { get; set; }
        public List<VCenterHost> Hosts { get; set; } = new List<VCenterHost>();
    }

    /// <summary>A host (tblVmwareInfo) with its guests, networks and storage (datastores).</summary>
    public class VCenterHost
    {
        public int AssetID { get; set; }
        public string Name { get; set; }
        public List<string> Guests { get; set; } = new List<string>();
        public List<string> Networks { get; set; } = new List<string>();
        public List<string> Storages { get; set; } = new List<string>();
    }
}
