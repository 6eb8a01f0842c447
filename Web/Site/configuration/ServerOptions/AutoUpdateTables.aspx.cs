/*
 * Auto-update tables page: after the same permission check, one call fills the scan servers,
 * available updates, update history, button-disable flags, fetcher status, check options,
 * last-check text, feedback message and fetching flag by ref, for the markup to render.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using LS;
using LS.Models;

public partial class configuration_ServerOptions_AutoUpdateTables : NoViewStatePage
{
    /// <summary>
    /// The lists start empty rather than null, so the markup still gets a valid list if Load leaves
    /// one unassigned.
    /// </summary>
    public List<ScanServer> Servers = new List<ScanServer>();
    public List<AutoUpdate> AvailableUpdates = new List<AutoUpdate>();
    public List<AutoUpdateHistory> AutoUpdateHistory = new List<AutoUpdateHistory>();
    public bool DisableTriggerCheckUpdatesButton;
    public bool DisableTriggerAutoUpdateButton;
    public bool FetcherServerDown;
    public string FetcherServerName;
    public bool CheckCriticalUpdates;
    public bool CheckNonCriticalUpdates;
    public string LastTimeCheckedForUpdates;
    public string AutoUpdateFeedbackMessage;
    public bool FetchingUpdates;

    protected void Page_Load(object sender, System.EventArgs e)
    {
        LS.User.Current().CheckRoleRedirect(LS.Enums.Permission.ConfigureRalvorix);
        // The ref arguments must follow the parameter order of Load, because several share the
        // type bool or string and a swap would still compile but fill the wrong field.
        LS.WS.AutoUpdateData.Load(
            ref Servers,
            ref AvailableUpdates,
            ref AutoUpdateHistory,
            ref DisableTriggerCheckUpdatesButton,
            ref DisableTriggerAutoUpdateButton,
            ref FetcherServerDown,
            ref FetcherServerName,
            ref CheckCriticalUpdates,
            ref CheckNonCriticalUpdates,
            ref LastTimeCheckedForUpdates,
            ref AutoUpdateFeedbackMessage,
            ref FetchingUpdates);
    }
}
