/// <summary>Base of the console's user controls (widgets).</summary>
public class BaseControl : System.Web.UI.UserControl
{
}
