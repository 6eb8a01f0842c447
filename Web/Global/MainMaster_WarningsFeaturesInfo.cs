// Stand-in: the feature news and warnings of the top bar come from the vendor's servers, which this
// installation does not reach; the page shows none.
using System.Web.UI;
using LS;

/// <summary>
/// ~/MainMaster/WarningsFeaturesInfo.aspx, executed in the top bar (see above).
/// </summary>
public class MainMaster_WarningsFeaturesInfo : NoViewStatePage
{
    protected override void Render(HtmlTextWriter writer)
    {
    }
}

