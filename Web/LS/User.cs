using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using LS.Enums;

namespace LS
{
    /// <summary>
    /// A web console user: the one signed in through forms authentication (login.aspx), with the
    /// credentials kept in tsysWebUsers (set at first run by Firstrun/FirstRunActions.aspx).
    /// </summary>
    public class User
    {
        public int UserId { get; private set; }
        public string UserName { get; private set; }
        public string UserDomain { get; private set; }
        public string Displayname => UserName;
        public bool IsAdmin { get; private set; }
        /// <summary>Signed in with the console's own credentials rather than a Windows account.</summary>
        public bool CustomAuth => true;
        public string DateFormat { get; set; } = "yyyy-MM-dd";
        public string DateTimeFormat { get; set; } = "yyyy-MM-dd HH:mm";

        private readonly ControlPrincipal principal = new ControlPrincipal();

        /// <summary>Rights limited to parts of the data (e.g. asset groups); none for an administrator.</summary>
        public class ControlPrincipal
        {
            public Dictionary<Permission, List<int>> FilteredRights { get; } = new Dictionary<Permission, List<int>>();
        }

        public static ControlPrincipal CurrentControlPrincipal => Current().principal;

        /// <summary>
        /// The signed-in user of this request. A visitor who is not signed in (or whose account is
        /// gone) is sent to sign in, and the request ends there.
        /// </summary>
        public static User Current()
        {
            HttpContext context = HttpContext.Current;
            var user = context.Items[typeof(User)] as User;
            if (user != null)
            {
                return user;
            }
            if (context.Request.IsAuthenticated)
            {
                user = Load(context.User.Identity.Name);
            }
            if (user == null)
            {
                FormsAuthentication.SignOut();
                FormsAuthentication.RedirectToLoginPage();
                context.Response.End();
            }
            context.Items[typeof(User)] = user;
            return user;
        }

        public bool IsInRole(Permission permission)
        {
            return IsAdmin || permissions.Contains(permission.ToString());
        }
        private HashSet<string> permissions;

        /// <summary>Sends a user without the permission to the no-access page.</summary>
        public void CheckRoleRedirect(Permission permission)
        {
            if (!IsInRole(permission))
            {
                HttpContext.Current.Response.Redirect(General.PathPrefix() + "noaccess.aspx?failed=1&permissions=" + HttpUtility.UrlEncode(permission.ToString()));
            }
        }

        internal static User Load(string username)
        {
            DataTable table = DB.ExecuteDataset("SELECT UserId, Username, IsAdmin, IsAgent, Inactive FROM tsysWebUsers WHERE Username = @name", true, DB.NewDBParameter("@name", username));
            if (table.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = table.Rows[0];
            string name = (string)row["Username"];
            int slash = name.IndexOf('\\');
            var user = new User
            {
                UserId = Convert.ToInt32(row["UserId"]),
                UserName = slash >= 0 ? name.Substring(slash + 1) : name,
                UserDomain = slash >= 0 ? name.Substring(0, slash) : "",
                IsAdmin = Convert.ToBoolean(row["IsAdmin"]),
                isAgent = Convert.ToBoolean(row["IsAgent"]),
                Inactive = Convert.ToBoolean(row["Inactive"]),
            };
            user.permissions = new HashSet<string>(DB.ExecuteDataset("SELECT Permission FROM tsysWebUserPermissions WHERE UserId = @uid", true, DB.NewDBParameter("@uid", user.UserId))
                .Rows.Cast<DataRow>().Select(r => r["Permission"].ToString()), StringComparer.OrdinalIgnoreCase);
            // A user limited to some asset groups sees only their assets.
            DataTable groups = DB.ExecuteDataset("SELECT AssetGroupID FROM tsysWebUserAssetGroups WHERE UserId = @uid", true, DB.NewDBParameter("@uid", user.UserId));
            if (groups.Rows.Count > 0)
            {
                user.principal.FilteredRights[Permission.ViewAssetsInGroup] = groups.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["AssetGroupID"])).ToList();
            }
            return user;
        }

        /// <summary>True when the name and password match a user's saved credentials.</summary>
        public static bool CheckCredentials(string username, string password)
        {
            object hash = DB.ExecuteScalar("SELECT PasswordHash FROM tsysWebUsers WHERE Username = @name", DB.NewDBParameter("@name", username ?? ""));
            return hash is string && !string.IsNullOrEmpty(password) && VerifyPassword(password, (string)hash);
        }

        // Passwords are stored as PBKDF2 (SHA-256, 10000 rounds): "salt:hash", both in base64.
        internal static string HashPassword(string password)
        {
            byte[] salt = new byte[16];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }
            return Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(Derive(password, salt));
        }

        private static bool VerifyPassword(string password, string stored)
        {
            string[] parts = stored.Split(':');
            if (parts.Length != 2)
            {
                return false;
            }
            byte[] expected = Convert.FromBase64String(parts[1]);
            byte[] actual = Derive(password, Convert.FromBase64String(parts[0]));
            int diff = expected.Length ^ actual.Length;
            for (int i = 0; i < Math.Min(expected.Length, actual.Length); i++)
            {
                diff |= expected[i] ^ actual[i];
            }
            return diff == 0;
        }

        private static byte[] Derive(string password, byte[] salt)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, salt, 10000, HashAlgorithmName.SHA256))
            {
                return pbkdf2.GetBytes(32);
            }
        }

        // Members that the console's frame reads (main master, its scripts, the top bar).
        /// <summary>A helpdesk agent: gets the ticket notifications, unassigned tickets and event reminders.</summary>
        public bool IsAgent() => isAgent;
        private bool isAgent;
        /// <summary>An agent whose helpdesk account is set inactive.</summary>
        public bool Inactive { get; private set; }
        public LS.Enums.Language Lang { get; set; } = LS.Enums.Language.English;
        /// <summary>The installation's asset state, which the update check sends along.</summary>
        public string AssetState { get; private set; } = "";
        /// <summary>A message to show once after signing in; null when there is none.</summary>
        public LoginMessage LoginPopup { get; private set; }
        public class LoginMessage
        {
            public string Title { get; set; }
        }
        /// <summary>
        /// Values kept in the user's session: "newticket" (the id of the unsaved new ticket tab, 0 for
        /// none) and "assetcount" (active assets when counted last, by the main master).
        /// </summary>
        public Dictionary<string, object> SessionObjects
        {
            get
            {
                var session = HttpContext.Current.Session;
                var objects = session == null ? null : session["SessionObjects"] as Dictionary<string, object>;
                if (objects == null)
                {
                    objects = new Dictionary<string, object>
                    {
                        { "newticket", 0 },
                        { "assetcount", Convert.ToInt32(DB.ExecuteScalar("SELECT COUNT(*) FROM tblAssets a JOIN tblAssetCustom c ON c.AssetID = a.AssetID WHERE c.State = 1")) },
                    };
                    if (session != null)
                    {
                        session["SessionObjects"] = objects;
                    }
                }
                return objects;
            }
        }
        /// <summary>The agent's ticket tabs by tab id (columns filterid, title); lock TabsLock while reading.</summary>
        public Dictionary<int, DataRow> Tabs
        {
            get
            {
                var tabs = new Dictionary<int, DataRow>();
                foreach (DataRow row in DB.ExecuteDataset("SELECT tabid, filterid, title FROM htbltickettabs WHERE userid = @uid ORDER BY tabid", true, DB.NewDBParameter("@uid", UserId)).Rows)
                {
                    tabs[Convert.ToInt32(row["tabid"])] = row;
                }
                return tabs;
            }
        }
        public readonly object TabsLock = new object();
        /// <summary>The date format for jQuery UI's datepicker (yyyy-MM-dd → yy-mm-dd).</summary>
        public string JDateFormat => DateFormat.Replace("yyyy", "yy").Replace("MM", "mm").Replace("M", "m");

        /// <summary>
        /// A format as moment.js writes it (yyyy-MM-dd HH:mm → YYYY-MM-DD HH:mm); with dateOnly the date
        /// part alone, with twelveHour the hours as 1-12 with AM/PM.
        /// </summary>
        public string GetJMoment(LS.Enums.DateTimeFormats format, bool dateOnly = false, bool moment = true, bool twelveHour = false)
        {
            string pattern = format == LS.Enums.DateTimeFormats.Date || dateOnly ? DateFormat
                : format == LS.Enums.DateTimeFormats.TimeSec ? "HH:mm:ss"
                : format == LS.Enums.DateTimeFormats.DateTimeSec ? DateTimeFormat + (DateTimeFormat.Contains("ss") ? "" : ":ss")
                : DateTimeFormat;
            if (twelveHour)
            {
                pattern = pattern.Replace("HH", "hh") + " tt";
            }
            return moment ? pattern.Replace("yyyy", "YYYY").Replace("yy", "YY").Replace("dd", "DD").Replace("tt", "A") : pattern;
        }
    }
}
