using System.IO;
using System.Web;

namespace LS.WS
{
    public static class HelpdeskActions
    {
        /// <summary>
        /// The version of the user's picture (~/userpictures/&lt;userId&gt;.jpg) as a query fragment, so
        /// that a changed picture gets a new URL.
        /// </summary>
        public static string GetUserImageVersion(string userId, string domain, string user)
        {
            string path = HttpContext.Current.Server.MapPath("~/userpictures/" + userId + ".jpg");
            return "v=" + (File.Exists(path) ? File.GetLastWriteTimeUtc(path).Ticks : 0);
        }
    }

    public static class HelpdeskActions2
    {
        /// <summary>The filter ids of the agent's ticket tabs, in tab order; the default list (0) when none.</summary>
        public static System.Collections.Generic.List<int> GetPrevTabs()
        {
            var tabs = new System.Collections.Generic.List<int>();
            foreach (var tab in User.Current().Tabs.Values)
            {
                tabs.Add(System.Convert.ToInt32(tab["filterid"]));
            }
            if (tabs.Count == 0)
            {
                tabs.Add(0);
            }
            return tabs;
        }
    }
}
