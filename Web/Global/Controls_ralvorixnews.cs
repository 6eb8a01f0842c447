/*
 * Web control that, after checking the current user's website-access or agent permission, reads an
 * RSS feed into items and keeps any read failure in Exception.
 */
using System;
using System.Web.UI;
using LS;
using Ralvorix;
using System.Data.SqlClient;
using System.Data.Common;
using LsExtensions;

using System.Web;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

// WIDGET CLASS NAME:ralvorixnews

public class Controls_ralvorixnews : BaseControl
{
	public string MyCount;
	public string MyUrl;
	public string Layout;
    public string items;
    public Exception Exception;
    protected HtmlForm WidgetForm;
	
	protected void Page_Load(object sender, EventArgs e)
	{
		General.CheckWebsiteAccess();
		// Users with neither permission are sent to noaccess.aspx, with the missing permission
		// spelled out in the query string.
		if (!User.Current().IsInRole(LS.Enums.Permission.AccessWebsite) && !User.Current().IsAgent())
	    {
	        Response.Redirect(General.PathPrefix() + "noaccess.aspx?failed=1&permissions=" + LS.Models.WebUser.GetPermissionDescription(LS.Enums.Permission.AccessWebsite) + "%20or%20Agent%20Permissions");
	    }
	    
	    WidgetForm.Action = FormAction;
	    ShowWidget();

        // These are set on every load after the feed read, which does not use them.
        MyCount = "5";
        Layout = "2";
	}
	
	private void ShowWidget()
	{
	    // Runs before the read because the feed address is HTTPS.
	    LS.Utility.ConnectionSettings.CheckAndEnableTlsSslForOutgoingConnections();
	
	    try
	    {
		    items = LS.Widgets.WidgetActions.ReadRssFeedCore("https://news.vendor.example/blog-rss.aspx");
	    }
	    catch (Exception ex)
	    {
	        // The failure is stored rather than thrown, so items keeps its earlier value, which is
	        // null on a new control.
	        Exception = ex;
	    }

	}
	
}
