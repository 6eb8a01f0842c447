using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using LS.Models.vCenter;

namespace LS.Widgets
{
    public static class VCenterOverview
    {
        private static readonly string[] Flags = { "showhosts", "showguests", "shownetworks", "showstorages", "defaultexpanded" };

        /// <summary>
        /// The management servers (tblVmwareVcenters) with their hosts (tblVmwareInfo), the hosts' guests,
        /// networks and datastores, and the widget's display settings (saved when its Save button posts them).
        /// </summary>
        public static void Load(object sender, EventArgs e, ref HtmlForm WidgetForm, ref List<VCenter> Centers, ref bool Showhosts, ref bool Showguests,
            ref bool Shownetworks, ref bool Showstorages, ref bool DefaultExpanded, ref string Height)
        {
            var widget = (BaseControl)sender;
            WidgetForm.Action = widget.FormAction;
            if (WidgetActions.IsSaving(widget))
            {
                var form = HttpContext.Current.Request.Form;
                var posted = Flags.ToDictionary(flag => flag, flag => form[widget.UniqueID + "$" + flag] != null ? "1" : "0");
                int height;
                posted["height"] = int.TryParse(form[widget.UniqueID + "$height"], out height) && height > 0 ? height.ToString() : "";
                WidgetActions.SaveSettings(widget.WidgetID, posted);
            }
            var settings = WidgetActions.GetSettings(widget.WidgetID);
            Showhosts = WidgetActions.Get(settings, "showhosts", "1") == "1";
            Showguests = WidgetActions.Get(settings, "showguests", "1") == "1";
            Shownetworks = WidgetActions.Get(settings, "shownetworks", "1") == "1";
            Showstorages = WidgetActions.Get(settings, "showstorages", "1") == "1";
            DefaultExpanded = WidgetActions.Get(settings, "defaultexpanded", DefaultExpanded ? "1" : "0") == "1";
            Height = WidgetActions.Get(settings, "height", Height ?? "");

            var hosts = new Dictionary<int, VCenterHost>();
            Centers = new List<VCenter>();
            foreach (DataRow row in DB.ExecuteDataset(@"SELECT v.VcenterID, v.AssetID, a.AssetName FROM tblVmwareVcenters v
                LEFT JOIN tblAssets a ON a.AssetID = v.AssetID ORDER BY a.AssetName").Rows)
            {
                Centers.Add(new VCenter { VcenterID = Convert.ToInt32(row["VcenterID"]), AssetID = row["AssetID"] == DBNull.Value ? 0 : Convert.ToInt32(row["AssetID"]), Name = row["AssetName"].ToString() });
            }
            foreach (DataRow row in DB.ExecuteDataset(@"SELECT h.VmwareID, h.VcenterID, h.AssetID, a.AssetName FROM tblVmwareInfo h
                LEFT JOIN tblAssets a ON a.AssetID = h.AssetID ORDER BY a.AssetName").Rows)
            {
                VCenter center = Centers.FirstOrDefault(c => row["VcenterID"] != DBNull.Value && c.VcenterID == Convert.ToInt32(row["VcenterID"]));
                if (center == null) continue;
                var host = new VCenterHost { AssetID = row["AssetID"] == DBNull.Value ? 0 : Convert.ToInt32(row["AssetID"]), Name = row["AssetName"].ToString() };
                hosts[Convert.ToInt32(row["VmwareID"])] = host;
                center.Hosts.Add(host);
            }
            AddTo(hosts, "SELECT g.HostID, COALESCE(a.AssetName, g.Name) AS Name FROM tblVmwareGuest g LEFT JOIN tblAssets a ON a.AssetID = g.AssetID ORDER BY 2", host => host.Guests);
            AddTo(hosts, "SELECT HostID, Name FROM tblVmwareNetwork ORDER BY Name", host => host.Networks);
            AddTo(hosts, "SELECT HostID, Name FROM tblVmwareDatastores ORDER BY Name", host => host.Storages);
        }

        private static void AddTo(Dictionary<int, VCenterHost> hosts, string sql, Func<VCenterHost, List<string>> list)
        {
            foreach (DataRow row in DB.ExecuteDataset(sql).Rows)
            {
                VCenterHost host;
                if (row["HostID"] != DBNull.Value && hosts.TryGetValue(Convert.ToInt32(row["HostID"]), out host))
                {
                    list(host).Add(row["Name"].ToString());
                }
            }
        }
    }
}
