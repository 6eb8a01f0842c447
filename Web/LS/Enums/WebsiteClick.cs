namespace LS.Enums
{
    public static class WebsiteClick
    {
        /// <summary>Where a tracked info link was clicked (GlobalActions.aspx?action=addwebsiteclick).</summary>
        public enum WebsiteClickType
        {
            LocalInfoLinkClicked = 1,
            CloudInfoLinkClicked = 2,
            NotificationInfoLinkClicked = 3,
            BottomBarMenuInfoLinkClicked = 4,
        }
    }
}
