using System;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>Code-behind of ~/Scanning/Scanning.master, the Scanning section inside ~/main.master.</summary>
public class Scanning_Scanning : MasterPage
{
    public ContentPlaceHolder HeadContent;
    public ContentPlaceHolder MainContent;
    /// <summary>The report's query string, which the report options pass on.</summary>
    public string url;
    /// <summary>The page shows an Asset Radar report.</summary>
    public bool IsAssetRadar;

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        url = Request.QueryString.ToString();
        IsAssetRadar = (Request["det"] ?? "").IndexOf("AssetRadar", StringComparison.OrdinalIgnoreCase) >= 0;
    }
}

/// <summary>Code-behind of ~/Software/Software.master, the Software section inside ~/main.master.</summary>
public class Software_Software : MasterPage
{
    public ContentPlaceHolder HeadContent;
    public ContentPlaceHolder MainContent;
    /// <summary>The report's query string, which the report options pass on.</summary>
    public string url;

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        url = Request.QueryString.ToString();
    }
}
