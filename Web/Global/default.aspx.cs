/*
 * Server options page: on load it checks the current user's permission, then fills the public
 * fields (server name, scan servers, fetcher, down flag, auto-update settings, history count and
 * cloud flag) through one call that receives them by ref, so the page markup can read them. The
 * protected controls are only declared here; the code shown neither reads nor writes them.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using LS;
using LS.CF;
using LS.Models;

public partial class Configuration_Serveroptions_Default : NoViewStatePage
{
    protected CheckBox MAKEACTIVE;

    /// <summary>
    /// Most checkboxes in this group pair with the TextBox that follows them and shares their name
    /// plus Days; RMADCOMP, NAADCOMP, RMDICOMP and NADICOMP have no such partner.
    /// </summary>
    protected CheckBox NACOMP;
    protected TextBox NACOMPDAYS;
    protected CheckBox DELCOMP;
    protected TextBox DELCOMPDAYS;
    protected CheckBox NonActiveAssetRadarComp;
    protected TextBox NonActiveAssetRadarCompDays;
    protected CheckBox DelAssetRadarComp;
    protected TextBox DelAssetRadarDays;
    protected CheckBox NonActiveAssetRadarCompUnknownOnly;
    protected TextBox NonActiveAssetRadarCompUnknownOnlyDays;
    protected CheckBox DelAssetRadarCompUnknownOnly;
    protected TextBox DelAssetRadarCompUnknownOnlyDays;
    protected CheckBox RMADCOMP;
    protected CheckBox NAADCOMP;
    protected CheckBox RMDICOMP;
    protected CheckBox NADICOMP;
    protected CheckBox DELSCCMCOMP;
    protected TextBox DELSCCMCOMPDAYS;

    protected CheckBox RMADUSER;
    protected CheckBox RMDIUSER;
    protected CheckBox RemoveNotFoundAdGroups;
    protected CheckBox RemoveNotFoundAzureAdUsers;
    protected CheckBox RemoveDisabledAzureAdUsers;
    protected CheckBox RemoveNotFoundAzureAdGroups;

    /// <summary>
    /// Only DELHISTDAYS has a checkbox partner here; the other text boxes in this group stand
    /// alone.
    /// </summary>
    protected CheckBox DELHIST;
    protected TextBox DELHISTDAYS;
    protected TextBox DELEVENTDAYS;
    protected TextBox DELSYSLOGDAYS;
    protected TextBox DELLOGONINFO;
    protected TextBox DELUptimeDays;
    protected TextBox DELDEPLOYMENTLOGDAYS;
    
    protected TextBox delconfigurationlogdays;
    protected TextBox delloginlogdays;
    protected TextBox delPerformanceCounterDays;
    protected TextBox delWindowsClusterLogsDays;
    protected TextBox delHyperVLogsDays;
    protected TextBox DelAssetRadarLogDays;
    protected TextBox UniTableCleanupDays;
    protected TextBox DelLapsDays;
    /// <summary>
    /// KEEPSCANLOGS and DELETESCANLOGS both go with the single KEEPSCANLOGSDAYS box.
    /// </summary>
    protected CheckBox KEEPSCANLOGS;
    protected CheckBox DELETESCANLOGS;
    protected TextBox KEEPSCANLOGSDAYS;

    protected CheckBox enableProxy;
    protected TextBox proxyName;
    protected TextBox proxyPort;
    protected TextBox ProxyTimeout;
    protected CheckBox enableProxyAuth;
    protected TextBox proxyLogin;
    protected TextBox proxyPassword;
    /// <summary>
    /// proxyhash is a Literal, not a TextBox, so it writes text into the page instead of accepting
    /// input like the fields around it.
    /// </summary>
    protected Literal proxyhash;
    protected TextBox proxyDomain;

    protected CheckBox chkscanevwarning;
    protected CheckBox chkscanevinformation;
    protected CheckBox chkscanevsuccess;
    protected CheckBox chkscanevfailure;
    protected TextBox Listenport;
    protected TextBox ConcurrentThreads;
    protected TextBox IPscanThreads;
    protected TextBox MaxDeploymentThreads;
    protected CheckBox UseFileEncryption;
    protected TextBox NumberOfDevicesToSetInterfaceAsUplink;
    protected CheckBox renamedComputerDetection;
    protected CheckBox renamedComputerDetectionWithoutMac;
    protected CheckBox fallbackScanning;

    /// <summary>
    /// These are public fields rather than controls so the markup can read them directly;
    /// ServerDown starts false and changes only if Load assigns it.
    /// </summary>
    public string ServerName;
    public string Fetcher;
    public bool ServerDown = false;
    public bool AreAutoUpdatesEnabled;
    public DateRange AutoUpdateMaintenancePeriod;
    public List<ScanServer> Servers;
    public int AutoUpdateHistoryCount;
    public bool HasCloudConfiguration;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The role check is the first step, ahead of any data load.
        LS.User.Current().CheckRoleRedirect(LS.Enums.Permission.ConfigureRalvorix);

        // Each field is passed by ref so Load can assign it; Servers has no initializer, so it
        // stays null unless Load sets it.
        DatabaseServer.Load(
            ref ServerName,
            ref Servers,
            ref Fetcher,
            ref ServerDown,
            ref AreAutoUpdatesEnabled,
            ref AutoUpdateMaintenancePeriod,
            ref AutoUpdateHistoryCount, 
            ref HasCloudConfiguration);
    }
}
