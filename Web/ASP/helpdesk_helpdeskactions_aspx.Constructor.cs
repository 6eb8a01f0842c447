namespace ASP
{
    // The part of the compiled page that its first-commit file (helpdesk_helpdeskactions_aspx.cs, from 019) does not hold: the constructor,
    // the file dependencies and the control tree. The page writes nothing of its own: its base's
    // actions write the answer.
    public partial class helpdesk_helpdeskactions_aspx
    {
        private static bool @__initialized;

        private static object @__fileDependencies;

        public helpdesk_helpdeskactions_aspx()
        {
            this.AppRelativeVirtualPath = "~/helpdesk/HelpdeskActions.aspx";
            if (!@__initialized)
            {
                @__fileDependencies = this.GetWrappedFileDependencies(new string[] { "~/helpdesk/HelpdeskActions.aspx" });
                @__initialized = true;
            }
        }

        private void __BuildControlTree(helpdesk_helpdeskactions_aspx __ctrl)
        {
            __ctrl.EnableViewState = false;
        }
    }
}
