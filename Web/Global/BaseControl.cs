/// <summary>Base of the console's user controls (widgets).</summary>
public class BaseControl : System.Web.UI.UserControl
{
    /// <summary>The placed widget (tsysWebTabControls.tabcontrolid) that this control shows; set by the dashboard.</summary>
    public int WidgetID;

    /// <summary>Where the widget's form posts: the page that shows it (the dashboard tab).</summary>
    public string FormAction
    {
        get { return Request.RawUrl; }
    }
}
