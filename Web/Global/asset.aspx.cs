#if ASSET_PAGE_FACTORY // names ten page classes that this code does not hold (see the README)
namespace __ASP {
    #line 1 "c:\code\dev.ralvorix.com\systemtoolbox.master"

    using System.Globalization;
    using System.Web;
    using System.Web.Caching;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    
    #line 3 "c:\code\dev.ralvorix.com\systemtoolbox.master"
    
    using ASP;
    
    #line default
    #line hidden
    #line 2 "c:\code\dev.ralvorix.com\systemtoolbox.master"
    using MasterPage_ASP_systemtoolbox_master = System.Web.UI.MasterPage;
    
    
    #line default
    #line hidden
    #line 9 "c:\code\dev.ralvorix.com\asset.master"
    using MasterPage_ASP_asset_master = ASP.systemtoolbox_master;
    using System.Web.Profile;
    
    
    /// <summary>
    /// Holds no state. Each Create method returns a new page instance on every call, so no page
    /// object is ever shared between requests.
    /// </summary>
    internal class FastObjectFactory_app_web_idkfrngr {
        
        /// <summary>
        /// Private so the class cannot be instantiated; every member is static.
        /// </summary>
        private FastObjectFactory_app_web_idkfrngr() {   
        }
        
        private static object Create_ASP_uptime_aspx() {
            return new ASP.uptime_aspx();
        }
        
        private static object Create_ASP_hist_aspx() {
            return new ASP.hist_aspx();
        }
        
        private static object Create_ASP_events_aspx() {
            return new ASP.events_aspx();
        }
        
        private static object Create_ASP_hardwarelinux_aspx() {
            return new ASP.hardwarelinux_aspx();
        }
        
        private static object Create_ASP_softlinux_aspx() {
            return new ASP.softlinux_aspx();
        }
        
        private static object Create_ASP_configcitrixguest_aspx() {
            return new ASP.configcitrixguest_aspx();
        }
        
        private static object Create_ASP_configcitrixpool_aspx() {
            return new ASP.configcitrixpool_aspx();
        }
        
        private static object Create_ASP_comprep_aspx() {
            return new ASP.comprep_aspx();
        }
        
        private static object Create_ASP_softmac_aspx() {
            return new ASP.softmac_aspx();
        }
        
        private static object Create_ASP_asset_aspx() {
            return new ASP.asset_aspx();
        }
    }
}
#endif

#pragma warning disable 1591

[System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
public class asset : LS.NoViewStatePage, System.Web.SessionState.IReadOnlySessionState, System.Web.SessionState.IRequiresSessionState {
    
    public bool AssetDashboard;
    
    public int Tel;
    
    /// <summary>
    /// Stays NumberStyles.None (0) until assigned, which accepts only plain digits with no sign,
    /// whitespace or separators.
    /// </summary>
    public System.Globalization.NumberStyles numberStyle;
    
    public string featureGatingQuerystring;
    
    public LS.License License;
    
    /// <summary>
    /// Every table starts empty rather than null, so code reading Rows or Columns before it is
    /// filled sees zero rows instead of failing. A new page instance per request keeps these tables
    /// per request.
    /// </summary>
    public System.Data.DataTable DsEvents = new System.Data.DataTable();
    
    public System.Data.DataTable DsEvents1comp = new System.Data.DataTable();
    
    public System.Data.DataTable DsGroups = new System.Data.DataTable();
    
    public System.Data.DataTable DsHyperVGuest = new System.Data.DataTable();
    
    public System.Data.DataTable DsMacPartition = new System.Data.DataTable();
    
    public System.Data.DataTable DsSSHvolumes = new System.Data.DataTable();
    
    public System.Data.DataTable DsWhichVmwareHost = new System.Data.DataTable();
    
    public System.Data.DataTable DsWarranty = new System.Data.DataTable();
    
    public System.Data.DataTable DsUps = new System.Data.DataTable();
    
    public System.Data.DataTable DsAntivirus = new System.Data.DataTable();
    
    public System.Data.DataTable DsAntivirusSoftware = new System.Data.DataTable();
    
    public System.Data.DataTable DsAntivirusServer = new System.Data.DataTable();
    
    public System.Data.DataTable DsOtExtendedInfo = new System.Data.DataTable();

    public asset() {
    }
    
    /// <summary>
    /// The cast throws InvalidCastException if the configured profile is not a DefaultProfile.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    
    /// <summary>
    /// Hides the base Master with a typed one. The cast throws if the page is attached to a
    /// different master page type.
    /// </summary>
    public new global::ASP.asset_master Master {
        get {
            return ((global::ASP.asset_master)(base.Master));
        }
    }
}
#pragma warning restore 1591
