using System;
using System.Collections.Generic;
using System.Data;
using LS.Models.ViewModels.AzureAd;

namespace LS.Widgets
{
    public static class AzureAdUserDepartments
    {
        /// <summary>The departments of the scanned Azure AD users (tblAzureAdUser), most users first.</summary>
        public static AzureAdUserDepartmentsViewModel Load(object sender, EventArgs e)
        {
            var model = new AzureAdUserDepartmentsViewModel();
            foreach (DataRow row in DB.ExecuteDataset(@"SELECT COALESCE(NULLIF(Department, ''), '(none)') AS Department, COUNT(*) AS Users
                FROM tblAzureAdUser GROUP BY COALESCE(NULLIF(Department, ''), '(none)') ORDER BY COUNT(*) DESC, 1").Rows)
            {
                int users = Convert.ToInt32(row["Users"]);
                model.Departments.Add(new KeyValuePair<string, int>(row["Department"].ToString(), users));
                model.TotalUsers += users;
            }
            return model;
        }
    }
}
