using System.Collections.Generic;

namespace LS.Models.ViewModels.AzureAd
{
    /// <summary>The Azure AD (Entra ID) users' departments, each with its number of users.</summary>
    public class AzureAdUserDepartmentsViewModel
    {
        public List<KeyValuePair<string, int>> Departments { get; set; } = new List<KeyValuePair<string, int>>();
        public int TotalUsers { get; set; }
    }
}
