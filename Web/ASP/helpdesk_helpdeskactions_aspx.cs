#pragma warning disable 1591

namespace ASP {
    public partial class helpdesk_helpdeskactions_aspx : global::helpdesk_HelpdeskActions, System.Web.IHttpHandler {
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            // Base initialization runs first so the page is ready before the control tree is built
            // on top of it.
            base.FrameworkInitialize();
            __BuildControlTree(this);
            // File dependencies are registered after the tree is built, so changes to the listed
            // source files invalidate this compiled page.
            this.AddWrappedFileDependencies(@__fileDependencies);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {

            // Fixed value; changing it alters the type identity the runtime compares.
            return 216807023;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}

namespace __ASP {


    internal class FastObjectFactory_app_web_w3rldxgt {
        /// <summary>
        /// Private constructor; the class only holds static factory methods.
        /// </summary>
        private FastObjectFactory_app_web_w3rldxgt() {}
#if HELPDESK_PAGE_FACTORY // names two page classes that this code does not hold (see the README)
        private static object Create_ASP_helpdesk_printpreview_aspx() {
            return new ASP.helpdesk_printpreview_aspx();
        }
        private static object Create_ASP_helpdesk_helpdesk_master() {
            return new ASP.helpdesk_helpdesk_master();
        }
#endif
        private static object Create_ASP_helpdesk_helpdeskactions_aspx() {
            return new ASP.helpdesk_helpdeskactions_aspx();
        }
    }
}
#pragma warning restore 1591
