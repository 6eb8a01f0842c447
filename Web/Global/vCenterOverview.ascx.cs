/*
 * Loads a vCenter overview widget: after the website access check, Page_Load passes the form and
 * the public fields by reference to LS.Widgets.VCenterOverview.Load, which can fill in the centers
 * list, the host, guest, network and storage visibility flags, the expansion state and the height.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LS;
using LS.Models;
using LS.DatabaseEntities;
using LS.Models.vCenter;

public class Widgets_vCenterOverview : BaseControl, System.Web.SessionState.IReadOnlySessionState, System.Web.SessionState.IRequiresSessionState
{

    protected Button save;
    protected HtmlForm WidgetForm;

    protected new ASP.global_asax ApplicationInstance { get { return (ASP.global_asax)this.Context.ApplicationInstance; } }

    protected new System.Web.Profile.DefaultProfile Profile { get { return (System.Web.Profile.DefaultProfile)base.Context.Profile; } }

    protected void Page_Load(object sender, EventArgs e)
    {
        General.CheckWebsiteAccess();
        // Unlike the chart widget, no permission redirect happens here, and the page's sender and
        // event arguments are forwarded unchanged.
        LS.Widgets.VCenterOverview.Load(sender, e, ref WidgetForm, ref Centers, ref Showhosts, ref Showguests, ref Shownetworks, ref Showstorages, ref DefaultExpanded, ref Height);
    }

    public List<VCenter> Centers;
    public bool Showhosts;
    public bool Showguests;
    public bool Showstorages;
    public bool Shownetworks;
    /// <summary>
    /// Starts true, so the view is expanded unless Load clears it.
    /// </summary>
    public bool DefaultExpanded = true;
    public string Height;

}
