/*
 * A plain data holder for adding permissions. It has an Id, a list of permission ids and one int
 * array per permission category, from basic viewing through deployment and global tabs. It
 * contains no logic.
 */
using System.Collections.Generic;

namespace Service.Upgrade
{
    public class AddPermissionsModel
    {
        public int Id { get; set; }
        /// <summary>
        /// No property is initialized, so Permissions and every array stay null until a caller sets
        /// them.
        /// </summary>
        public List<int> Permissions { get; set; }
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
