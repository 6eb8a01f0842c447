/*
 * Bundles the inputs used to handle web roles. These are a database connection, a DataTable of web
 * roles, a list of web user names and agent role ids. It also has the same per-category int arrays
 * as AddPermissionsModel.
 */
using System.Collections.Generic;
using System.Data;

namespace Service.Upgrade
{
    public class HandleWebrolesModel
    {
        /// <summary>
        /// The model only holds this connection; it neither opens nor disposes it, since the class
        /// has no IDisposable.
        /// </summary>
        public IDbConnection UpgradeSqlConnection { get; set; }
        public DataTable Webroles { get; set; }
        public List<string> WebUsers { get; set; }
        public int[] AgentRoles { get; set; }
        public int[] ViewBasicActions { get; set; }
        public int[] ViewAdvancedActions { get; set; }
        public int[] RescanComputers { get; set; }
        public int[] EditData { get; set; }
        public int[] EditReports { get; set; }
        public int[] AddComments { get; set; }
        public int[] AddDocs { get; set; }
        public int[] EditConfiguration { get; set; }
        public int[] EditLicenses { get; set; }

        public int[] WakeOnLan { get; set; }
        public int[] ExecuteDatabasescripts { get; set; }

        public int[] Deployment { get; set; }

        public int[] GlobalTabs { get; set; }
    }
}
