/*
 * Code-behind for a server-options actions page: on load it checks the current user's role for the
 * manage-server-options permission, then hands its public fields by reference to one shared loader
 * that fills them in.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LS;
using LS.Models;

public partial class configuration_ServerOptions_ServerOptionsActions: LS.NoViewStatePage
{
    protected System.Web.UI.HtmlControls.HtmlForm FetcherForm;
    protected System.Web.UI.HtmlControls.HtmlForm manualUpdateForm;
    protected System.Web.UI.HtmlControls.HtmlForm maintenancePeriodFrm;
    protected System.Web.UI.HtmlControls.HtmlForm checkWarrantyPrerequisitesForm;

    public List<LS.Models.ScanServer> Fetchers;
    /// <summary>
    /// Unlike Fetchers, this list starts empty, so it is non-null even before Load assigns it.
    /// </summary>
    public List<LS.Models.ScanServer> ScanServers = new List<LS.Models.ScanServer>();
    public string Action;
    public int ScanServerCount;
    public string CurrentServerName;
    public string Version;
    public DateRange AutoUpdateMaintenanceWindow;
    public string ServerName;
    public LS.Models.ScanServer WarrantyTracker;
    public bool ServiceDown;
        
    protected void Page_Load(object sender, System.EventArgs e)
    {
        LS.User.Current().CheckRoleRedirect(LS.Enums.Permission.ManageServerOptions);
        // Passing every field by ref lets Load assign or replace each one directly on this page
        // instance.
        LS.CF.ServerOptionsActions.Load(ref Fetchers, ref Action, ref ScanServerCount, ref CurrentServerName, ref Version, ref AutoUpdateMaintenanceWindow, ref ServerName, ref ServiceDown, ref ScanServers, ref WarrantyTracker);
    }
}
