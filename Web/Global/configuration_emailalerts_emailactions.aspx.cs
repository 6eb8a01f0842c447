/*
 * Loads the email alert actions data for a page, after first checking the current user against the
 * UA_MailAlertAlert permission. Page_Load runs the check before the load, and the loaded table
 * ends up in the public Result field.
 */
using System;
using System.Data;
using System.Configuration.Provider;
using System.Data.SqlClient;
using System.Web;
using System.Web.Caching;
using System.Web.Compilation;
using System.Web.Hosting;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.ClientServices;
using System.Web.ClientServices.Providers;
using System.Web.DynamicData;
using System.Security.Principal;

public class Configuration_Emailalerts_Emailactions : LS.NoViewStatePage, IReadOnlySessionState, IRequiresSessionState {
    public int AlertID;
    /// <summary>
    /// Filled only in Page_Load, so it is unset before the page loads.
    /// </summary>
    public DataTable Result;
    public DataTable dt;
    protected TextBox Mailgroup;
    protected TextBox Members;
    protected HtmlForm frmaddmailreport;
    protected ListView lstreports;
    protected HtmlForm frmAddeventlogalert;
    protected ListView lstAlertDetails;
    protected TextBox Filter;
    protected HtmlForm frmAddfilter;
    protected HtmlForm Form1;

    protected void Page_Load(object sender, EventArgs e) {
        LS.User u = LS.User.Current();
        // Runs before the load so the data is only fetched once this check returns.
        u.CheckRoleRedirect(LS.Enums.Permission.UA_MailAlertAlert);
        // Passing by ref lets Load assign a new table to Result.
        LS.CF.Emailactions.Load(ref Result); 
    }
}
