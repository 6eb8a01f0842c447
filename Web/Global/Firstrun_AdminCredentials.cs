using System.Web.UI;
using LS;

/// <summary>
/// Code-behind of ~/Firstrun/AdminCredentials.aspx (013). The page is the built-in admin step of
/// the first-run wizard, which loads it into its own document; the wizard is no part of the first
/// commit, so when the page is opened by itself it is written inside a plain document with what its
/// script expects from the wizard (jQuery, ShowLoading/HideLoading, isFirstRun and
/// firstRunNextContinue, which goes on to sign in) and the overlay shown.
/// </summary>
public class Firstrun_AdminCredentials : Page
{
    protected override void Render(HtmlTextWriter writer)
    {
        bool standalone = Request.Headers["X-Requested-With"] == null;
        string prefix = General.PathPrefix();
        if (standalone)
        {
            writer.Write("<!DOCTYPE html>\r\n<html>\r\n<head>\r\n<meta charset=\"utf-8\" />\r\n<title>First run</title>\r\n"
                + "<link rel=\"stylesheet\" type=\"text/css\" href=\"" + prefix + "css/firstrun-admincredentials.css.aspx\" />\r\n"
                + "<script type=\"text/javascript\" src=\"" + prefix + "javascript/jquery/jquery.min.js\"></script>\r\n"
                + "<script type=\"text/javascript\">\r\n    var isFirstRun = true;\r\n    var adminCredentialsFilledIn = false;\r\n"
                + "    function ShowLoading() { }\r\n    function HideLoading() { }\r\n"
                + "    function firstRunNextContinue() { window.location.href = '" + prefix + "login.aspx'; }\r\n"
                + "    $(function () { $('#builtInCredentialsOverlay').show(); });\r\n</script>\r\n</head>\r\n<body>\r\n");
        }
        base.Render(writer);
        if (standalone)
        {
            writer.Write("</body>\r\n</html>\r\n");
        }
    }
}
