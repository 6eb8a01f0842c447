using System;
using System.Web;

namespace LS
{
    /// <summary>Site-wide helpers that the pages call.</summary>
    public static class General
    {
        /// <summary>The application's root path with a trailing slash ("/" or "/app/").</summary>
        public static string PathPrefix()
        {
            string root = HttpRuntime.AppDomainAppVirtualPath ?? "/";
            return root.EndsWith("/") ? root : root + "/";
        }

        /// <summary>
        /// Height of the top menu in px: the classic menu is its two bars (38px and 33px, as the main
        /// master draws them), the modern navbar is one bar.
        /// </summary>
        public static int GetMenuHeight()
        {
            return Utility.ApplicationProperties.IsUiModernizationEnabled() ? 61 : 71;
        }

        /// <summary>Hidden anti-forgery field; the token is kept in a cookie of the same name.</summary>
        public static string GetCsrfHtml()
        {
            HttpContext context = HttpContext.Current;
            HttpCookie cookie = context.Request.Cookies[CsrfName];
            string token = cookie != null && !string.IsNullOrEmpty(cookie.Value) ? cookie.Value : null;
            if (token == null)
            {
                token = Guid.NewGuid().ToString("N");
                context.Response.Cookies.Add(new HttpCookie(CsrfName, token) { HttpOnly = true, Path = PathPrefix() });
            }
            return "<input type=\"hidden\" name=\"" + CsrfName + "\" value=\"" + token + "\" />";
        }

        private const string CsrfName = "CsrfToken";

        /// <summary>Sends a visitor who may not use the web console away (to sign in when unknown).</summary>
        public static void CheckWebsiteAccess()
        {
            User.Current();
        }

        /// <summary>The web console's version (the Web assembly's); with forUrl for a URL's query string.</summary>
        public static string GetWebversion(bool forUrl = false)
        {
            string version = typeof(General).Assembly.GetName().Version.ToString();
            return forUrl ? HttpUtility.UrlEncode(version) : version;
        }

        /// <summary>Width in px of a section's left menu in the modern UI.</summary>
        public static int GetNavigationLeftWidth()
        {
            return 220;
        }

        /// <summary>A value as menu text: "(none)" for an empty or missing value.</summary>
        public static string MakeTextok(object value)
        {
            string text = value == null || value == DBNull.Value ? "" : value.ToString().Trim();
            return text == "" ? "(none)" : text;
        }

        /// <summary>The CSS class of a tab: "selected" for the tab of the page asked for (maindet).</summary>
        public static string getSubclass(string tab)
        {
            return string.Equals(HttpContext.Current.Request["maindet"], tab, StringComparison.OrdinalIgnoreCase) ? "selected" : "";
        }
    }
}
