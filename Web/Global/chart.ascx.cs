/*
 * Renders a chart widget: Page_Load checks website access, sends users who have neither the Login
 * permission nor agent rights to the no-access page, and then hands every server control and
 * public field by reference to LS.Widgets.Chart.Load. Chart.Load can fill in or replace those
 * controls and fields. The public fields start with the defaults declared below.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LS;
using LS.Models;
using LS.Enums;
using LS.DatabaseEntities;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public class Controls_chart : BaseControl, System.Web.SessionState.IReadOnlySessionState, System.Web.SessionState.IRequiresSessionState
{
	
    protected void Page_Load(object sender, EventArgs e)
    {
        General.CheckWebsiteAccess();
        // The redirect happens only when both checks fail. Response.Redirect with one argument
        // ends the response, so Chart.Load never runs for a denied user; %20 encodes the spaces in
        // the query text.
        if (!User.Current().IsInRole(Permission.Login) && !User.Current().IsAgent()) Response.Redirect(General.PathPrefix() + "noaccess.aspx?failed=1&permissions=" + WebUser.GetPermissionDescription(Permission.Login) + "%20or%20Agent%20Permissions");
        
		// Arguments are positional and passed by ref, so their order must match Chart.Load's
		// parameters, and any reference it reassigns replaces the field here.
		LS.Widgets.Chart.Load(ref WidgetForm, ref MyCount, ref MyUrl, ref chartdata, ref chartoptions, ref charttypeselected, ref data, ref error, ref height, ref legend, ref legendposition, ref showdata, ref showlegend, ref ticks, ref title, ref chkdatatable, ref chkShowlegend, ref drplegendposition, ref report, ref txtheight, ref charttype, ref tabledata, ref txtshowtop, ref CustomColors);
        // The save button is not passed to Chart.Load, so its caption is set here through Tr.Do on
        // every load.
        save.Text = Tr.Do("Save Settings");
    }

    /// <summary>
    /// Hides the inherited property with the concrete application type; the cast throws
    /// InvalidCastException if the running application is another type.
    /// </summary>
    protected new ASP.global_asax ApplicationInstance { get { return (ASP.global_asax)this.Context.ApplicationInstance; } }

    protected new System.Web.Profile.DefaultProfile Profile { get { return (System.Web.Profile.DefaultProfile)base.Context.Profile; } }

    protected RadioButtonList charttype;
    protected DropDownList report;
    protected TextBox txtshowtop;
    protected TextBox txtheight;
    protected CheckBox chkdatatable;
    protected CheckBox chkShowlegend;
    protected DropDownList drplegendposition;
    protected Button save;
    protected HtmlForm WidgetForm;
    protected DataGrid tabledata;

    public List<string> chartdata;
    public string chartoptions = "";
    public string charttypeselected;
    public DataTable data;
    public string error = "";
    /// <summary>
    /// Stays 300 unless Chart.Load assigns a height.
    /// </summary>
    public int height = 300;
    public string legend;
    public string legendposition;
    public bool showdata;
    public bool showlegend;
    public string ticks;
    public string title;
    public IEnumerable<string> CustomColors = new List<string>();
    public string MyCount;
    public string MyUrl;
}
