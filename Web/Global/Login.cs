using System;
using System.Web.Security;
using LS;

/// <summary>
/// ~/login.aspx: signs in with the credentials saved at first run (forms authentication), and
/// signs out with lo=1 (as the main master's script asks).
/// </summary>
public class Login : NoViewStatePage
{
    protected string Error = "";

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (Request.QueryString["lo"] == "1")
        {
            FormsAuthentication.SignOut();
        }
        if (Request.HttpMethod == "POST")
        {
            string username = Request.Form["username"];
            if (LS.User.CheckCredentials(username, Request.Form["password"]))
            {
                FormsAuthentication.SetAuthCookie(username, false);
                string returnUrl = Request.QueryString["ReturnUrl"];
                bool local = returnUrl != null && returnUrl.StartsWith("/") && !returnUrl.StartsWith("//") && !returnUrl.StartsWith("/\\");
                Response.Redirect(local ? returnUrl : General.PathPrefix() + "Default.aspx");
                return;
            }
            Error = "The user name or password is incorrect.";
        }
    }
}
