/*
 * Declares a page class that keeps no view state, asks ASP.NET for read-only session access, and
 * offers typed views of the request's profile, application object and master page alongside its
 * control and state fields.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Ralvorix;

using System.Data.Sql;
using LS;

/// <summary>
/// Because IReadOnlySessionState is listed, the runtime loads session state for this page in
/// read-only mode.
/// </summary>
public class ViewPage : LS.NoViewStatePage, System.Web.SessionState.IReadOnlySessionState, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.HtmlControls.HtmlGenericControl Div1;
    protected System.Web.UI.HtmlControls.HtmlGenericControl body;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)base.Context.Profile;
        }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)base.Context.ApplicationInstance;
        }
    }

    /// <summary>
    /// Hides the base Master with a cast to the main master type, so a page placed under a
    /// different master throws InvalidCastException here.
    /// </summary>
    public new ASP.main_master Master
    {
        get
        {
            return ((ASP.main_master)(base.Master));
        }
    }

    protected System.Web.UI.WebControls.RadioButtonList template;
    protected System.Web.UI.WebControls.DataList listDiv;
    protected System.Web.UI.HtmlControls.HtmlGenericControl pageHeader;
    protected System.Web.UI.HtmlControls.HtmlGenericControl mainWidgets;
    public string Loadertext;
    public int NumberOfWidgets;
    public int tabID;
    public bool isGlobal;
    /// <summary>
    /// Set to 1 for each new page instance, since ASP.NET builds a fresh page object per request.
    /// </summary>
    public int TemplateID=1;
    public DateTime? LastScan;


}
