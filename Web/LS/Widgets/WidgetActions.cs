using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net;
using System.Web;
using System.Web.UI;
using System.Xml.Linq;

namespace LS.Widgets
{
    /// <summary>What the dashboard's widgets share: their saved settings and the news feed.</summary>
    public static class WidgetActions
    {
        /// <summary>
        /// Reads an RSS feed and returns its XML; throws when it can't be fetched or is no feed. The vendor's
        /// news server can't be reached from here: the address comes from the setting NewsFeedUrl
        /// (environment variable NEWS_FEED_URL, else the appSetting), which points at this machine.
        /// </summary>
        public static string ReadRssFeedCore(string url)
        {
            string address = Environment.GetEnvironmentVariable("NEWS_FEED_URL") ?? ConfigurationManager.AppSettings["NewsFeedUrl"] ?? url;
            var request = (HttpWebRequest)WebRequest.Create(address);
            request.Timeout = 10000;
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                string feed = reader.ReadToEnd();
                if (XDocument.Parse(feed).Root.Element("channel") == null)
                {
                    throw new InvalidDataException("The address does not hold an RSS feed.");
                }
                return feed;
            }
        }

        /// <summary>The saved settings of a placed widget (tsysWebControlSettings), by name.</summary>
        public static Dictionary<string, string> GetSettings(int widgetId)
        {
            var settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow row in DB.ExecuteDataset("SELECT setting, value FROM tsysWebControlSettings WHERE tabcontrolid = @id", true, DB.NewDBParameter("@id", widgetId)).Rows)
            {
                settings[row["setting"].ToString()] = row["value"].ToString();
            }
            return settings;
        }

        public static void SaveSettings(int widgetId, Dictionary<string, string> settings)
        {
            foreach (var setting in settings)
            {
                DB.ExecuteNonQuery("DELETE FROM tsysWebControlSettings WHERE tabcontrolid = @id AND setting = @setting", DB.NewDBParameter("@id", widgetId), DB.NewDBParameter("@setting", setting.Key));
                DB.ExecuteNonQuery("INSERT INTO tsysWebControlSettings (tabcontrolid, setting, value) VALUES (@id, @setting, @value)",
                    DB.NewDBParameter("@id", widgetId), DB.NewDBParameter("@setting", setting.Key), DB.NewDBParameter("@value", setting.Value));
            }
        }

        /// <summary>True when the widget's own Save button posted the page.</summary>
        public static bool IsSaving(Control widget)
        {
            return HttpContext.Current.Request.Form[widget.UniqueID + "$save"] != null;
        }

        internal static string Get(Dictionary<string, string> settings, string name, string fallback)
        {
            string value;
            return settings.TryGetValue(name, out value) && value != "" ? value : fallback;
        }
    }
}
