/*
 * Renders the tab strip of configuration links for one asset, choosing a Windows, Linux,
 * VMware-only, AWS-only or Mac set of tabs from request parameters. The constructor records the
 * page's file dependencies once in static fields. FrameworkInitialize builds the control tree,
 * which replaces normal child rendering with a single render method, then attaches those
 * dependencies and turns on request validation. At render time that method builds two query-string
 * fragments from the incoming parameters and looks up SCCM data for the asset id. It then writes
 * the HTML for the first branch whose test matches and stops there.
 */
namespace ASP
{
    using System.Diagnostics;
    using System.Web;
    using System.Web.DynamicData;
    using System.Web.Profile;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    
    
    public partial class hardwareconfigmenu_aspx : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// hardwareconfigmenu_aspx Constructor
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public hardwareconfigmenu_aspx() {
            // The virtual path ties this handler to its markup file. The guard below fills the
            // shared dependency list only for the first instance, and every later instance reuses
            // the static value.
            this.AppRelativeVirtualPath = "~/HardwareConfigMenu.aspx";
            if ((global::ASP.hardwareconfigmenu_aspx.@__initialized == false)) {
                // The single markup path is wrapped here, and FrameworkInitialize attaches the
                // result to each instance.
                global::ASP.hardwareconfigmenu_aspx.@__fileDependencies = this.GetWrappedFileDependencies(new string[] {
                        "~/HardwareConfigMenu.aspx"});
                global::ASP.hardwareconfigmenu_aspx.@__initialized = true;
            }
        }
        
        /// <summary>
        /// Profile Property.
        /// </summary>
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                // Casts the request's profile to DefaultProfile, so a profile object of any other
                // type throws InvalidCastException when this property is read.
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Returning false turns off automatic wiring of Page_Load-style handlers, so no handler
        /// runs by naming convention. Output comes only from the render delegate set in
        /// __BuildControlTree.
        /// </summary>
        protected override bool SupportAutoEvents {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// ApplicationInstance Property.
        /// </summary>
        protected global::ASP.global_asax ApplicationInstance {
            get {
                // Casts the running application object to the global_asax type, so reading this
                // property throws if the application is of another type.
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// Control Tree Builder.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(hardwareconfigmenu_aspx __ctrl) {
            // With view state off, the page keeps nothing between requests and the menu is rebuilt
            // from the request on every render.
            __ctrl.EnableViewState = false;
            this.InitializeCulture();
            // Once a render delegate is set, the page renders by calling __Render__control1
            // instead of rendering child controls, so that method is the only source of this
            // page's HTML.
            __ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.__Render__control1));
        }
        
        /// <summary>
        /// Writes the menu straight to the writer. The tests run in order, and the first one that
        /// matches writes one complete table before the method ends, so at most one menu appears. A
        /// request that matches no test gets no output. Request["name"] searches the query string,
        /// form, cookies and server variables in turn, so any of those sources can steer the
        /// choice.
        /// </summary>
        private void @__Render__control1(System.Web.UI.HtmlTextWriter @__w, System.Web.UI.Control parameterContainer) {
            // Any non-empty onlySCCM value gives the same fixed "&onlySCCM=1", and an absent or
            // empty one gives "". That emptiness later decides whether the Linux hardware tabs are
            // written.
            string onlySccmStr = (string.IsNullOrEmpty(Request["onlySCCM"]) ? "" : "&onlySCCM=1");
            // Builds the query fragment for links in the Windows menu. Each incoming value is
            // URL-encoded, so an & or = inside a value cannot split it into extra parameters.
            // Example: assetid=42, win=1, lin=0, vm=0, showAzure=0, showAws=0 gives
            // "&AssetID=42&win=1&lin=0&vm=0&showAzure=0&showAws=0". The xen and onlySCCM flags are
            // left out of this fragment.
            string win2Url = "&AssetID=" + HttpUtility.UrlEncode(Request["assetid"]) + "&win=" + HttpUtility.UrlEncode(
                        Request["win"]) + "&lin=" + HttpUtility.UrlEncode(Request["lin"]) + "&vm=" + HttpUtility.UrlEncode(
                        Request["vm"]) + "&showAzure=" + HttpUtility.UrlEncode(Request["showAzure"]) + "&showAws=" + HttpUtility.UrlEncode(
                        Request["showAws"]);
            // Holds the same parameters as the Windows fragment, plus xen placed after vm and the
            // onlySCCM suffix at the end. Example: adding xen=1 and onlySCCM=yes to the Windows
            // example inserts "&xen=1" after "&vm=0" and ends the string with "&onlySCCM=1". Both
            // the Linux menu and the VMware-only menu use this fragment.
            string lin2Url = "&AssetID=" + HttpUtility.UrlEncode(Request["assetid"]) + "&win=" + HttpUtility.UrlEncode(
                        Request["win"]) + "&lin=" + HttpUtility.UrlEncode(Request["lin"]) + "&vm=" + HttpUtility.UrlEncode(
                        Request["vm"]) + "&xen=" + HttpUtility.UrlEncode(Request["xen"]) + "&showAzure=" + HttpUtility.UrlEncode(
                        Request["showAzure"]) + "&showAws=" + HttpUtility.UrlEncode(Request["showAws"]) + onlySccmStr;
            // The controller and repository are created on every render, and the lookup runs
            // before any branch is chosen, so it happens even when no menu ends up being written.
            var sccmController = new LS.Controllers.Sccm.SccmController(new LS.DAL.SccmRepository());
            // int.Parse needs assetid to be a whole number in int range. A missing value throws
            // ArgumentNullException, and a non-numeric or too-large value throws FormatException
            // or OverflowException, which ends the render. Below, only whether the result is null
            // is checked, to decide whether an SCCM tab is written.
            LS.Models.Sccm.SccmAsset sccmAssetInfo = sccmController.GetSccmInfoByAssetId(int.Parse(Request["assetid"]));
            // Because && binds tighter than ||, this test reads as win=1, or lin=0 together with
            // fromhardwarepage=1. Example: win=0, lin=0, fromhardwarepage=1 lands here and shows
            // the Windows tabs. The same request without fromhardwarepage fails this test and the
            // Linux test, so with vm=1 it falls through to the VMware-only menu.
            if (Request["win"] == "1" || Request["lin"] == "0" && Request["fromhardwarepage"] == "1") {
                
                // The Windows menu opens with nine fixed tabs. Each tab is an icon plus a link to
                // hardware.aspx with its own maindet, cfgname and subdet values, followed by the
                // HTML-encoded Windows fragment.
                __w.Write("\n<table width=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\" class=\"compmenu\">\n    <tr>\n        <" +
                    "td>\n            <table border=\"0\" cellpadding=\"1\" cellspacing=\"0\">\n                <tr" +
                    ">\n                    <td valign=\"middle\">\n                        <img src=\"");
                // Every image and link path starts with the value of LS.General.PathPrefix(),
                // which is called again at each use rather than stored once.
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/os.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />\n       " +
                    "                 <a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("hardware.aspx?maindet=windows&amp;cfgname=OS&amp;subdet=OS&amp;long=1&amp;Title=Windows :" +
                    " Operating system");
                // HtmlEncode turns the & separators into &amp;, so the fragment matches the
                // hand-escaped literal before it and stays valid inside the href attribute. Every
                // tab link below appends its fragment the same way.
                __w.Write(HttpUtility.HtmlEncode(win2Url));
                __w.Write("\" class=\"");
                // Each Windows tab passes getSubclass the same key as its maindet value, "windows"
                // in this case, and writes the result into the class attribute.
                __w.Write(LS.General.getSubclass("windows"));
                __w.Write("\">Windows</a></td>\n                    <td valign=\"middle\">\n             " +
                    "           <img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/hardware.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />\n    " +
                    "                    <a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write(
"hardware.aspx?maindet=hardware&amp;cfgname=COMPSYSPROD&amp;subdet=SystemProduct&amp;lon" +
                    "g=1&amp;title=Hardware : System product");
                __w.Write(HttpUtility.HtmlEncode(win2Url));
                __w.Write("\" class=\"");
                __w.Write(LS.General.getSubclass("hardware"));
                __w.Write("\">Hardware</a></td>\n                    <td valign=\"middle\">\n            " +
                    "            <img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/devices.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />\n   " +
                    "                     <a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("hardware.aspx?maindet=devices&amp;cfgname=Pointing&amp;subdet=Pointing&amp;long=1&amp;T" +
                    "itle=Devices : Mouse");
                __w.Write(HttpUtility.HtmlEncode(win2Url));
                __w.Write("\" class=\"");
                __w.Write(LS.General.getSubclass("devices"));
                __w.Write("\">Devices</a></td>\n                    <td valign=\"middle\">\n                " +
                    "        <img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/extra.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />\n         " +
                    "               <a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write(
"hardware.aspx?maindet=scanned&amp;cfgname=Files&amp;subdet=File&amp;long=1&amp;Title=Ext" +
                    "ra : Scanned files");
                __w.Write(HttpUtility.HtmlEncode(win2Url));
                __w.Write("\" class=\"");
                __w.Write(LS.General.getSubclass("scanned"));
                __w.Write("\">Scanned info</a></td>\n                    <td valign=\"middle\">\n              " +
                    "          <img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/display.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />\n       " +
                    "                 <a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("hardware.aspx?maindet=display&amp;cfgname=DESKTOPMON&amp;subdet=Desktopmonitor&amp;lon" +
                    "g=1&amp;title=Monitor");
                __w.Write(HttpUtility.HtmlEncode(win2Url));
                __w.Write("\" class=\"");
                __w.Write(LS.General.getSubclass("display"));
                __w.Write("\">Display</a></td>\n                    <td valign=\"middle\">\n                 " +
                    "       <img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/networkclient.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />" +
                    "\n                        <a href=\"");
                __w.Write(LS.General.PathPrefix());
                // The Network and Disk tabs omit long=1, unlike most tabs before them.
                __w.Write(
"hardware.aspx?maindet=network&amp;cfgname=Network&amp;subdet=NetworkDetail&amp;Title=Ne" +
                    "twork");
                __w.Write(HttpUtility.HtmlEncode(win2Url));
                __w.Write("\" class=\"");
                __w.Write(LS.General.getSubclass("network"));
                __w.Write("\">Network</a></td>\n                    <td valign=\"middle\">\n              " +
                    "          <img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/diskpartition.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />\n " +
                    "                       <a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write(
"hardware.aspx?maindet=disk&amp;cfgname=HARDDISK&amp;subdet=Drives&amp;Title=Configurat" +
                    "ion : Harddisk");
                __w.Write(HttpUtility.HtmlEncode(win2Url));
                __w.Write("\" class=\"");
                __w.Write(LS.General.getSubclass("disk"));
                __w.Write("\">Disk</a></td>\n                    <td valign=\"middle\">\n                " +
                    "        <img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/users.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />\n       " +
                    "                 <a href=\"");
                __w.Write(LS.General.PathPrefix());
                // The User info link carries no cfgname parameter, only maindet, subdet and Title.
                __w.Write("hardware.aspx?maindet=userinfo&amp;subdet=logoninfo&amp;Title=User info : Last logon");
                __w.Write(HttpUtility.HtmlEncode(win2Url));
                __w.Write("\" class=\"");
                __w.Write(LS.General.getSubclass("userinfo"));
                __w.Write("\">User info</a></td>\n                    <td valign=\"middle\">\n               " +
                    "         <img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/ie.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />\n          " +
                    "              <a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("hardware.aspx?maindet=ie&amp;cfgname=IEACTIVEX&amp;subdet=activex&amp;Title=Internet " +
                    "explorer : Active-X");
                __w.Write(HttpUtility.HtmlEncode(win2Url));
                __w.Write("\" class=\"");
                __w.Write(LS.General.getSubclass("ie"));
                __w.Write("\">Internet Explorer</a></td>\n                    ");
 // The SCCM tab is written only when the lookup above returned a record. It links to the SCCM page
 // with the Windows fragment.
 if (sccmAssetInfo != null) {
                    
                    __w.Write("\n                    <td valign=\"middle\">\n                        <img sr" +
                        "c=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/sccm16.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />\n     " +
                        "                   <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write(
"Asset/SCCM/SccmConfig.aspx?maindet=sccm&amp;subdet=generalSccmInfo&amp;Title=SCCM : Gene" +
                        "ral Info");
                    __w.Write(HttpUtility.HtmlEncode(win2Url));
                    __w.Write("\" class=\"");
                    __w.Write(LS.General.getSubclass("sccm"));
                    __w.Write("\">SCCM</a></td>\n                    ");
 }
                // VMware, Azure and AWS form an else-if chain, so at most one of these tabs is
                // written and vm takes priority. Example: vm=1 with showAzure=1 shows only VMware
                // Guest. Azure needs vm to be anything but "1", and AWS needs both earlier flags
                // to be anything but "1".
                if (Request["vm"] == "1") {
                    
                    __w.Write("\n                    <td valign=\"middle\">\n                        <img src" +
                        "=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/vmwareguest16.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />" +
                        "\n                        <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write(
"configvmwareguest.aspx?maindet=Vmwareguest&amp;subdet=Vmwareguest&amp;long=1");
                    __w.Write(HttpUtility.HtmlEncode(win2Url));
                    __w.Write("\" class=\"");
                    __w.Write(LS.General.getSubclass("Vmwareguest"));
                    __w.Write("\">VMware Guest</a></td>\n                    ");
 }
                else if (Request["showAzure"] == "1") {
                    
                    __w.Write("\n                    <td valign=\"middle\">\n                        <img src" +
                        "=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/azure.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />\n       " +
                        "                 <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write(
"Asset/Azure/Network.aspx?maindet=azure&amp;cfgname=azure&amp;subdet=azurenetwork&amp;Ti" +
                        "tle=Azure Network");
                    __w.Write(HttpUtility.HtmlEncode(win2Url));
                    __w.Write("\" class=\"");
                    __w.Write(LS.General.getSubclass("azure"));
                    __w.Write("\">Azure</a></td>\n                    ");
 }
                else if (Request["showAws"] == "1") {
                    
                    __w.Write("\n                    <td valign=\"middle\">\n                        <img sr" +
                        "c=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/aws_instance16.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />" +
                        "\n                        <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write(
"Asset/Aws/awsconfig.aspx?maindet=awsinstance&amp;cfgname=aws&amp;subdet=AWSInstance&amp;" +
                        "icon=aws&Title=Instance&long=1");
                    __w.Write(HttpUtility.HtmlEncode(win2Url));
                    __w.Write("\" class=\"");
                    __w.Write(LS.General.getSubclass("AWSInstance"));
                    __w.Write("\">AWS Instance</a></td>\n                    ");
 }
                
                // Closes the inner and outer tables opened at the start of this branch.
                __w.Write("\n                </tr>\n            </table>\n        </td>\n    </tr>\n</table>\n");
 // Returning here skips the later tests, some of which could match the same request as well, for
 // example win=1 together with mac=1.
 return; }
            else if (Request["lin"] == "1" || Request["win"] == "0" && Request["fromhardwarepage"] == "1") {
                
                // The Linux menu is reached when lin=1, or when win=0 together with
                // fromhardwarepage=1. The Windows test runs first, so a request with win=1 and
                // lin=1 never gets here. Every link in this branch carries the Linux fragment.
                __w.Write("\n<table width=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\" class=\"compmenu\">\n    <tr>\n        <td>\n" +
                    "            <table border=\"0\" cellpadding=\"1\" cellspacing=\"0\">\n                <tr>\n                    ");
 // When onlySCCM was sent, all Linux hardware tabs are skipped and only the SCCM, VMware or cloud
 // tabs that follow can appear. If none of those apply either, the menu is an empty row.
 if (string.IsNullOrEmpty(onlySccmStr)) {
                    
                    __w.Write("\n                    <td valign=\"middle\"><span class=\"small\">\n                " +
                        "        <img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write(
"images/systemproduct.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" /" +
                        "></span>\n                        <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    // All Linux hardware tabs link to hardwarelinux.aspx and differ only in their
                    // maindet, cfgname and subdet values.
                    __w.Write("hardwarelinux.aspx?maindet=System&amp;subdet=System&amp;long=1");
                    __w.Write(HttpUtility.HtmlEncode(lin2Url));
                    __w.Write("\" class=\"");
                    __w.Write(LS.General.getSubclass("System"));
                    __w.Write("\">System</a></td>\n                    ");
                    // The XenServer tab sits right after System and appears only when xen is
                    // exactly "1".
                    if (Request["xen"] == "1") {
                        
                        __w.Write("\n                    <td valign=\"middle\">\n                  " +
                            "      <img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/XENserver1_16.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" " +
                            "/>\n                        <a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("hardwarelinux.aspx?maindet=xenserver&amp;cfgname=Host&amp;subdet=Host&amp;long=1");
                        __w.Write(HttpUtility.HtmlEncode(lin2Url));
                        __w.Write("\" class=\"");
                        __w.Write(LS.General.getSubclass("xenserver"));
                        __w.Write("\">XenServer</a></td>\n                    ");
 }
                    
                    __w.Write("\n                    <td valign=\"middle\">\n                        <img " +
                        "src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/hardware.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />\n   " +
                        "                     <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write(
"hardwarelinux.aspx?maindet=hardware&amp;cfgname=LinuxProcessor&amp;subdet=PhysicalProce" +
                        "ssor&amp;long=1");
                    __w.Write(HttpUtility.HtmlEncode(lin2Url));
                    __w.Write("\" class=\"");
                    __w.Write(LS.General.getSubclass("hardware"));
                    __w.Write("\">Hardware</a></td>\n                    <td valign=\"middle\">\n                   " +
                        "     <img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/display.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />\n    " +
                        "                    <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("hardwarelinux.aspx?maindet=display&amp;cfgname=VIDEOCONTROLLER&amp;subdet=Video&amp;l" +
                        "ong=1");
                    __w.Write(HttpUtility.HtmlEncode(lin2Url));
                    __w.Write("\" class=\"");
                    __w.Write(LS.General.getSubclass("display"));
                    __w.Write("\">Display</a></td>\n                    <td valign=\"middle\">\n              " +
                        "          <img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/networkclient.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />" +
                        "\n                        <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("hardwarelinux.aspx?maindet=network&amp;cfgname=Network&amp;subdet=Network");
                    __w.Write(HttpUtility.HtmlEncode(lin2Url));
                    __w.Write("\" class=\"");
                    __w.Write(LS.General.getSubclass("network"));
                    __w.Write("\">Network</a></td>\n                   <td valign=\"middle\">\n               " +
                        "         <img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/physicalharddisks.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" " +
                        "/>\n                        <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write(
"hardwarelinux.aspx?maindet=disk&amp;cfgname=physicalharddisks&amp;subdet=physicalharddis" +
                        "ks");
                    __w.Write(HttpUtility.HtmlEncode(lin2Url));
                    __w.Write("\" class=\"");
                    __w.Write(LS.General.getSubclass("disk"));
                    __w.Write("\">Disk</a></td>\n                    <td valign=\"middle\">\n                 " +
                        "       <img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/users.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />\n       " +
                        "                 <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("hardwarelinux.aspx?maindet=linuxUserInfo&amp;cfgname=LinuxUsersAndGroups&amp;subdet=Li" +
                        "nuxUserLogons");
                    __w.Write(HttpUtility.HtmlEncode(lin2Url));
                    __w.Write("\" class=\"");
                    __w.Write(LS.General.getSubclass("linuxUserInfo"));
                    __w.Write("\">User Info</a></td>\n                    <td valign=\"middle\">\n               " +
                        "         <img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/extra.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />\n        " +
                        "                <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write(
"hardwarelinux.aspx?maindet=scannedinfo&amp;cfgname=LinuxFiles&amp;subdet=FileInfo&amp;lo" +
                        "ng=1&amp;Title=Extra : Scanned files");
                    __w.Write(HttpUtility.HtmlEncode(lin2Url));
                    __w.Write("\" class=\"");
                    __w.Write(LS.General.getSubclass("scannedinfo"));
                    __w.Write("\">Scanned info</a></td>\n                    ");
 }
                
 // This check sits outside the onlySCCM test, so the SCCM tab still appears when the hardware tabs
 // are hidden, as long as the lookup found a record.
 if (sccmAssetInfo != null) {
                     
                    __w.Write("\n                    <td valign=\"middle\">\n                        <img sr" +
                        "c=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/sccm16.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />\n     " +
                        "                   <a href=\"");                    
                    __w.Write(LS.General.PathPrefix());
                    __w.Write(
"Asset/SCCM/SccmConfig.aspx?maindet=sccm&amp;subdet=generalSccmInfo&amp;Title=SCCM : Gene" +
                        "ral Info");
                    __w.Write(HttpUtility.HtmlEncode(lin2Url));
                    __w.Write("\" class=\"");
                    __w.Write(LS.General.getSubclass("sccm"));
                    __w.Write("\">SCCM</a></td>\n                    ");
 }
                // Uses the same priority as the Windows menu: vm first, then showAzure, then
                // showAws, with at most one tab written.
                if (Request["vm"] == "1") {
                    
                    __w.Write("\n                    <td valign=\"middle\">\n                        <img src" +
                        "=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/vmwareguest16.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />" +
                        "\n                        <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write(
"configvmwareguest.aspx?maindet=Vmwareguest&amp;subdet=Vmwareguest&amp;long=1");
                    // In the Linux menu the VMware and cloud links take the Linux fragment, so xen
                    // and onlySCCM travel with them, unlike the same tabs in the Windows menu.
                    __w.Write(HttpUtility.HtmlEncode(lin2Url));
                    __w.Write("\" class=\"");
                    __w.Write(LS.General.getSubclass("Vmwareguest"));
                    __w.Write("\">VMware Guest</a></td>\n                    ");
 }
                else if (Request["showAzure"] == "1") {
                    
                    __w.Write("\n                    <td valign=\"middle\">\n                        <img src" +
                        "=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/azure.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />\n       " +
                        "                 <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write(
"Asset/Azure/Network.aspx?maindet=azure&amp;cfgname=azure&amp;subdet=azurenetwork&amp;Ti" +
                        "tle=Azure Network");
                    __w.Write(HttpUtility.HtmlEncode(lin2Url));
                    __w.Write("\" class=\"");
                    __w.Write(LS.General.getSubclass("azure"));
                    __w.Write("\">Azure</a></td>\n                    ");
 }
                else if (Request["showAws"] == "1") {
                    
                    __w.Write("\n                    <td valign=\"middle\">\n                        <img sr" +
                        "c=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/aws_instance16.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />" +
                        "\n                        <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write(
"Asset/Aws/awsconfig.aspx?maindet=awsinstance&amp;cfgname=aws&amp;subdet=AWSInstance&amp;" +
                        "icon=aws&Title=Instance&long=1");
                    __w.Write(HttpUtility.HtmlEncode(lin2Url));
                    __w.Write("\" class=\"");
                    __w.Write(LS.General.getSubclass("AWSInstance"));
                    __w.Write("\">AWS Instance</a></td>\n                    ");
 }
                
                __w.Write("\n                </tr>\n            </table>\n        </td>\n    </tr>\n</table>\n");
 // Returning here keeps the VMware-only, AWS and Mac tests from writing a second table.
 return; }

            // Reached only when neither earlier test matched. Example: win=0, lin=0, vm=1 without
            // fromhardwarepage=1 gives a menu with a single VMware Guest tab. With
            // fromhardwarepage=1 the Windows menu would have been chosen instead.
            if (Request["lin"] == "0" && Request["win"] == "0" && Request["vm"] == "1") {
                
                __w.Write("\n<table width=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\" class=\"compmenu\">\n    " +
                    "<tr>\n        <td>\n            <table border=\"0\" cellpadding=\"1\" cellspacing" +
                    "=\"0\">\n                <tr>\n                    <td valign=\"middle\">\n            " +
                    "            <img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/vmwareguest16.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" /><a " +
                    "href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("configvmwareguest.aspx?maindet=Vmwareguest&amp;subdet=Vmwareguest&amp;long=1");
                // This single tab carries the Linux fragment, so xen and onlySCCM are passed on.
                __w.Write(HttpUtility.HtmlEncode(lin2Url));
                __w.Write("\" class=\"");
                __w.Write(LS.General.getSubclass("Vmwareguest"));
                __w.Write("\">VMware Guest</a></td>\n                </tr>\n            </table>\n     " +
                    "   </td>\n    </tr>\n</table>\n");
 return; }

            // This test checks maindet rather than a platform flag. So any request with
            // maindet=awsinstance that failed the earlier tests gets a one-tab AWS menu.
            if (Request["maindet"] == "awsinstance") {
                
                __w.Write("\n<table width=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\" class=\"compmenu" +
                    "\">\n    <tr>\n        <td>\n            <table border=\"0\" cellpadding=\"1\" cell" +
                    "spacing=\"0\">\n                <tr>\n                    <td valign=\"middle\">\n        " +
                    "                <img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/aws_instance16.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />" +
                    "\n                        <a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write(
"Asset/Aws/awsconfig.aspx?maindet=awsinstance&amp;cfgname=aws&amp;subdet=AWSInstance&amp;" +
                    "icon=aws&Title=Instance&long=1");
                // Uses the Windows fragment, so xen and onlySCCM are not carried on this link.
                __w.Write(HttpUtility.HtmlEncode(win2Url));
                __w.Write("\" class=\"");
                __w.Write(LS.General.getSubclass("AWSInstance"));
                __w.Write("\">AWS Instance</a>\n                    </td>\n                </tr>\n     " +
                    "       </table>\n        </td>\n    </tr>\n</table>\n");
 return; }
            
            // The Mac menu is the last test and applies only when mac is exactly "1". Its links
            // carry just the asset id, not the win, lin, vm or cloud flags, and it has no VMware
            // or cloud tabs.
            if (Request["mac"] == "1") {
                
                __w.Write("\n<table width=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\" class=\"compmenu" +
                    "\">\n    <tr>\n        <td>\n            <table border=\"0\" cellpadding=\"1\" cell" +
                    "spacing=\"0\">\n                <tr>\n                    <td valign=\"middle\">\n        " +
                    "                <img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/macos.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />\n        " +
                    "                <a href=\"");
                __w.Write(LS.General.PathPrefix());
                // The asset id is URL-encoded but not HTML-encoded, and the fixed separators that
                // follow it are already written as &amp;.
                __w.Write("hardwaremac.aspx?AssetID=");
                __w.Write(HttpUtility.UrlEncode(Request["assetid"]));
                __w.Write("&amp;maindet=applemac&amp;cfgname=OS&amp;subdet=MacOS&amp;long=1&amp;Title=Apple Mac : OS" +
                    "\" class=\"");
                __w.Write(LS.General.getSubclass("applemac"));
                __w.Write("\">Apple Mac</a></td>\n                    <td valign=\"middle\">\n                 " +
                    "       <img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/hardware.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />\n    " +
                    "                    <a href=\"");
                __w.Write(LS.General.PathPrefix());
                // Each Mac tab repeats one pattern: page path, encoded asset id, then a fixed tail
                // with maindet, cfgname, subdet and title.
                __w.Write("hardwaremac.aspx?AssetID=");
                __w.Write(HttpUtility.UrlEncode(Request["assetid"]));
                __w.Write(
"&amp;maindet=hardware&amp;cfgname=COMPSYSPROD&amp;subdet=System&amp;long=1&amp;title=Har" +
                    "dware : System hardware\" class=\"");
                __w.Write(LS.General.getSubclass("hardware"));
                __w.Write("\">Hardware</a></td>\n                    <td valign=\"middle\">\n                        <" +
                    "img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/devices.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />\n      " +
                    "                  <a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("hardwaremac.aspx?AssetID=");
                __w.Write(HttpUtility.UrlEncode(Request["assetid"]));
                __w.Write("&amp;maindet=devices&amp;cfgname=Modem&amp;subdet=Modem&amp;long=1&amp;Title=Devices : M" +
                    "odem\" class=\"");
                __w.Write(LS.General.getSubclass("devices"));
                __w.Write("\">Devices</a></td>\n                    <td valign=\"middle\">\n                       " +
                    " <img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/display.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />\n    " +
                    "                    <a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("hardwaremac.aspx?AssetID=");
                __w.Write(HttpUtility.UrlEncode(Request["assetid"]));
                __w.Write("&amp;maindet=display&amp;cfgname=DESKTOPMON&amp;subdet=Display&amp;long=1&amp;title=Disp" +
                    "lay\" class=\"");
                __w.Write(LS.General.getSubclass("Display"));
                __w.Write("\">Display</a></td>\n                    <td valign=\"middle\">\n                        <i" +
                    "mg src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/networkclient.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />" +
                    "\n                        <a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("hardwaremac.aspx?AssetID=");
                __w.Write(HttpUtility.UrlEncode(Request["assetid"]));
                __w.Write("&amp;maindet=networkinfo&amp;cfgname=Network&amp;subdet=Network&amp;Title=Network\" cla" +
                    "ss=\"");
                __w.Write(LS.General.getSubclass("NetworkInfo"));
                __w.Write("\">Network</a></td>\n                    <td valign=\"middle\">\n               " +
                    "         <img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/diskpartition.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />" +
                    "\n                        <a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("hardwaremac.aspx?AssetID=");
                __w.Write(HttpUtility.UrlEncode(Request["assetid"]));
                __w.Write("&amp;maindet=disk&amp;cfgname=DISKPARTITION&amp;subdet=Diskpartition&amp;Title=Disk : P" +
                    "artitions\" class=\"");
                __w.Write(LS.General.getSubclass("disk"));
                __w.Write("\">Disk</a></td>\n                    ");
 // The SCCM tab here builds its own link from the asset id and adds mac=1, instead of using a
 // shared fragment.
 if (sccmAssetInfo != null) {
                    
                    __w.Write("\n                    <td valign=\"middle\">\n                        <img sr" +
                        "c=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/sccm16.png\" width=\"16\" height=\"16\" hspace=\"2\" align=\"absbottom\" />\n     " +
                        "                   <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write(
"Asset/SCCM/SccmConfig.aspx?AssetID=");
                    __w.Write(HttpUtility.UrlEncode(Request["assetid"]));
                    __w.Write(
"&amp;maindet=sccm&amp;subdet=generalSccmInfo&amp;mac=1&amp;Title=SCCM : General Info\" c" +
                        "lass=\"");
                    __w.Write(LS.General.getSubclass("sccm"));
                    __w.Write("\">SCCM</a></td>\n                    ");
 }
                
                // Closes the Mac tables. As the last branch it needs no return, and when mac is
                // not "1" nothing has been written at all.
                __w.Write("\n                </tr>\n            </table>\n        </td>\n    </tr>\n</" +
                    "table>\n");
 }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            // The steps run in order: the base call first, then the control tree that sets the
            // render delegate, then the static dependency list recorded by the constructor is
            // attached.
            base.FrameworkInitialize();
            __BuildControlTree(this);
            this.@AddWrappedFileDependencies(global::ASP.hardwareconfigmenu_aspx.@__fileDependencies);
            // ValidateInput marks the request for validation, so later reads of its collections,
            // including the Request lookups during render, throw HttpRequestValidationException on
            // input the validator rejects, such as markup.
            this.Request.ValidateInput();
        }
        
        /// <summary>
        /// GetTypeHashCode Method
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            // Returns a fixed value that identifies this page type to the framework. It depends on
            // neither the instance nor the request.
            return -916703385;
        }
        
        /// <summary>
        /// ProcessRequest Method
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(global::System.Web.HttpContext context) {
            // Passes the request to the base page pipeline, which runs FrameworkInitialize and
            // later renders through the delegate.
            base.ProcessRequest(context);
        }
        
        /// <summary>
        /// Shared by all instances. Once it is true, constructors skip rebuilding the dependency
        /// list.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// Holds the wrapped dependency list from GetWrappedFileDependencies as an object, which
        /// each instance passes to AddWrappedFileDependencies during initialization.
        /// </summary>
        private static object @__fileDependencies;
    }
}
