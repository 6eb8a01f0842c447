/*
 * Web page that passes its load event to an outside handler and asks for read-only session access.
 */
using System.Web;
using System.Web.Caching;
using System.Web.SessionState;
using System;
using System.Drawing.Imaging;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public partial class Thumbnail : LS.NoViewStatePage, IReadOnlySessionState
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The original sender and event arguments pass through unchanged.
        LS.WS.Thumbnailaspx.Load(sender, e);
    }
}
