/*
 * Fills the integrations summary page's view model on every load from the static
 * LS.WS.Integrations.Load call.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LS;
using LS.Models.ViewModels;
using LS.WS;
using LS.Models;

public partial class Integrations : LS.NoViewStatePage {
    public IntegrationsViewModel ViewModel = new IntegrationsViewModel();
    protected void Page_Load(object sender, EventArgs e) {
        // No IsPostBack check, so postbacks also reload and replace the initial empty model.
        ViewModel = LS.WS.Integrations.Load();
    }
}
