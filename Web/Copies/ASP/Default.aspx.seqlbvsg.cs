/*
 * Serves the ITAssetDataPlatform configuration page by sending the browser to another page rather
 * than drawing any markup. The first constructed instance fills the shared static dependency list,
 * and later instances reuse it. FrameworkInitialize then builds the control tree, attaches those
 * dependencies and validates request input. The render delegate installed while building the tree
 * issues the redirect when the page renders, and a private factory method in the second namespace
 * creates page instances.
 */
using System.Web.UI;

namespace ASP
{
    public class configuration_itassetdataplatform_default_aspx : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler
    {
        private static bool __initialized;

        private static object __fileDependencies;

        [System.Diagnostics.DebuggerNonUserCode()]
        public configuration_itassetdataplatform_default_aspx()
        {
            this.AppRelativeVirtualPath = "~/configuration/ITAssetDataPlatform/Default.aspx";
            // The static flag means the first instance builds the dependency list and later
            // instances reuse it instead of rebuilding it on every request.
            if ((global::ASP.configuration_itassetdataplatform_default_aspx.__initialized == false))
            {
                string[] fileDependencies = new string[] {
                        "~/configuration/ITAssetDataPlatform/Default.aspx"};
                global::ASP.configuration_itassetdataplatform_default_aspx.__fileDependencies = this.GetWrappedFileDependencies(fileDependencies);
                global::ASP.configuration_itassetdataplatform_default_aspx.__initialized = true;
            }
        }

        protected global::System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }

        protected override bool SupportAutoEvents
        {
            get
            {
                // With this false, handlers such as Page_Load are not wired up automatically by
                // name.
                return false;
            }
        }

        protected global::global_asax ApplicationInstance
        {
            get
            {
                return ((global::global_asax)(this.Context.ApplicationInstance));
            }
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControlTree(global::ASP.configuration_itassetdataplatform_default_aspx __ctrl)
        {
            // View state is off because the page holds no controls whose state would need saving.
            __ctrl.EnableViewState = false;
            this.InitializeCulture();

            // Rendering goes through this delegate rather than child controls, so the redirect
            // fires at render time.
            __ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.__Render__control1));
        }

        private void __Render__control1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer)
        {
            // The target is the relative path appended to the PathPrefix result, so that prefix
            // must end with a separator for the URL to be well formed.
            Response.Redirect(LS.General.PathPrefix() + "configuration/LinkWithCloudSite/Default.aspx");
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            this.__BuildControlTree(this);
            // This relies on the constructor having already set __fileDependencies, which holds
            // because the constructor runs before FrameworkInitialize.
            this.AddWrappedFileDependencies(global::ASP.configuration_itassetdataplatform_default_aspx.__fileDependencies);
            this.Request.ValidateInput();
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        public override int GetTypeHashCode()
        {
            return 5381;
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        public override void ProcessRequest(System.Web.HttpContext context)
        {
            base.ProcessRequest(context);
        }
    }
}

namespace __ASP
{
    // ASP.configuration_itassetdataplatform_default_aspx
    internal class FastObjectFactory_app_web_seqlbvsg
    {

        private FastObjectFactory_app_web_seqlbvsg()
        {
        }

        /// <summary>
        /// Each call builds a fresh page instance, which runs the constructor's one-time dependency
        /// setup on first use.
        /// </summary>
        private static object Create_ASP_configuration_itassetdataplatform_default_aspx()
        {
            return new ASP.configuration_itassetdataplatform_default_aspx();
        }
    }
}
