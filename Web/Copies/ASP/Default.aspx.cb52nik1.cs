/*
 * Serves ~/configuration/ITAssetDataPlatform/Default.aspx as a page with no markup of its own that
 * sends the browser on to configuration/LinkWithCloudSite/Default.aspx. The constructor fills the
 * static dependency fields, FrameworkInitialize then builds the control tree and attaches those
 * dependencies, and rendering performs the redirect. A separate factory class creates page
 * instances.
 */
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ASP
{
    public class configuration_itassetdataplatform_default_aspx : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler
    {
        private static bool __initialized = false;

        private static object __fileDependencies;

        [System.Diagnostics.DebuggerNonUserCode]
        public configuration_itassetdataplatform_default_aspx()
        {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/configuration/ITAssetDataPlatform/Default.aspx";
            // The static flag lets later instances skip rebuilding the dependency list and reuse
            // the stored one.
            if ((global::ASP.configuration_itassetdataplatform_default_aspx.__initialized == false))
            {
                dependencies = new string[1];
                dependencies[0] = "~/configuration/ITAssetDataPlatform/Default.aspx";
                global::ASP.configuration_itassetdataplatform_default_aspx.__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.configuration_itassetdataplatform_default_aspx.__initialized = true;
            }
        }

        protected System.Web.Profile.DefaultProfile Profile
        {
            get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
        }

        protected override bool SupportAutoEvents
        {
            get
            {
                // Returning false turns off automatic wiring of Page_ methods by name, so no such
                // handlers run.
                return false;
            }
        }

        protected global_asax ApplicationInstance
        {
            get
            {
                return (global_asax)Context.ApplicationInstance;
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        private void __BuildControlTree(configuration_itassetdataplatform_default_aspx __ctrl)
        {
            // The page renders no controls, so there is no view state worth saving.
            __ctrl.EnableViewState = false;
            InitializeCulture();
            // Rendering is replaced by the redirect below, so the response carries no page body.
            __ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(__Render__control1));
        }

        private void __Render__control1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer)
        {
            // The target path is built from the prefix returned by LS.General.PathPrefix(). The
            // one-argument Redirect also ends the response.
            Response.Redirect(LS.General.PathPrefix() + "configuration/LinkWithCloudSite/Default.aspx");
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            __BuildControlTree(this);
            // Attaches the dependencies stored by the constructor, so the constructor must have
            // run first.
            AddWrappedFileDependencies(__fileDependencies);
            Request.ValidateInput();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public override int GetTypeHashCode()
        {
            return 5381;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public override void ProcessRequest(System.Web.HttpContext context) { base.ProcessRequest(context);}
    }
}

namespace __ASP
{
    internal class FastObjectFactory_app_web_cb52nik1
    {
        private FastObjectFactory_app_web_cb52nik1()
        {
        }

        private static object Create_ASP_configuration_itassetdataplatform_default_aspx()
        {
            // Returns a new page on each call.
            return new ASP.configuration_itassetdataplatform_default_aspx();
        }
    }
}
