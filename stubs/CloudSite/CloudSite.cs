// Stand-in for the vendor's cloud (the site that an installation links with): no cloud can be
// reached here. Its sites are read from the JSON file named by CLOUD_SITE_DATA_FILE:
// [{"name": "...", "linkCode": "...", "accounts": ["e-mail", ...]}]; no file: no sites.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace CloudSiteStandIn
{
    public class CloudSite
    {
        public string Name { get; set; }
        public string LinkCode { get; set; }
        public List<string> Accounts { get; set; } = new List<string>();

        private static List<CloudSite> Sites()
        {
            string file = Environment.GetEnvironmentVariable("CLOUD_SITE_DATA_FILE");
            return string.IsNullOrEmpty(file) || !File.Exists(file)
                ? new List<CloudSite>()
                : JsonConvert.DeserializeObject<List<CloudSite>>(File.ReadAllText(file));
        }

        /// <summary>The cloud answers (there is a data file to stand for it).</summary>
        public static bool IsReachable()
        {
            string file = Environment.GetEnvironmentVariable("CLOUD_SITE_DATA_FILE");
            return !string.IsNullOrEmpty(file) && File.Exists(file);
        }

        /// <summary>The site that the link code belongs to, or null.</summary>
        public static CloudSite FindByLinkCode(string code)
        {
            return Sites().FirstOrDefault(s => !string.IsNullOrEmpty(code) && string.Equals(s.LinkCode, code.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The sites of the account with this e-mail address (the cloud mails it their link codes).</summary>
        public static List<CloudSite> FindByAccount(string email)
        {
            return Sites().Where(s => s.Accounts.Any(a => string.Equals(a, (email ?? "").Trim(), StringComparison.OrdinalIgnoreCase))).ToList();
        }
    }
}
