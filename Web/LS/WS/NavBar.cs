using LS.Models.ViewModels;

namespace LS.WS
{
    public static class NavBar
    {
        public static NavBarViewModel Load()
        {
            User user = User.Current();
            return new NavBarViewModel
            {
                UserName = user.Displayname,
                IsAgent = user.IsAgent(),
                ScanServers = DB.ExecuteDataset("SELECT Servername FROM tsysASServers ORDER BY Servername"),
            };
        }
    }
}
