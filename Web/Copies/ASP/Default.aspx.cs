/*
 * Serves the ITAssetDataPlatform configuration page purely as a redirect: rendering it sends the
 * browser to the LinkWithCloudSite configuration page rather than writing markup. The constructor
 * sets the virtual path and fills the static dependency list once, and FrameworkInitialize then
 * builds the control tree (which installs the redirecting render method), attaches those
 * dependencies and validates request input.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace ASP
{
    public class configuration_itassetdataplatform_default_aspx : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler
    {
        private static bool @__initialized;

        private static object @__fileDependencies;

        protected System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }

        /// <summary>
        /// Returning false stops handlers such as Page_Load from being bound by name, so only
        /// overridden page methods receive events.
        /// </summary>
        protected override bool SupportAutoEvents
        {
            get
            {
                return false;
            }
        }

        protected global_asax ApplicationInstance
        {
            get
            {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        private void __BuildControlTree(configuration_itassetdataplatform_default_aspx __ctrl)
        {
            @__ctrl.EnableViewState = false;
            this.InitializeCulture();
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.__Render__control1));
        }

        private void __Render__control1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer)
        {

        // No separator is inserted, so the prefix must end with one; for example "/app/" gives
        // "/app/configuration/LinkWithCloudSite/Default.aspx". With a single argument, Redirect
        // ends the response, so nothing is written after it.
        Response.Redirect(LS.General.PathPrefix() + "configuration/LinkWithCloudSite/Default.aspx");
        
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            this.__BuildControlTree(this);
            // The dependencies come from the static field that the constructor filled, and the
            // constructor runs before FrameworkInitialize.
            this.AddWrappedFileDependencies(__fileDependencies);
            this.Request.ValidateInput();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public override int GetTypeHashCode()
        {
            // Returns the same fixed value for every instance of this page type.
            return 5381;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public override void ProcessRequest(global::System.Web.HttpContext context)
        {
            base.ProcessRequest(context);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public configuration_itassetdataplatform_default_aspx()
        {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/configuration/ITAssetDataPlatform/Default.aspx";
            // The static fields are shared by all instances, so only the first instance builds the
            // dependency list, and later ones reuse it.
            if ((global::ASP.configuration_itassetdataplatform_default_aspx.@__initialized == false))
            {
                dependencies = new string[1];
                dependencies[0] = "~/configuration/ITAssetDataPlatform/Default.aspx";
                global::ASP.configuration_itassetdataplatform_default_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.configuration_itassetdataplatform_default_aspx.@__initialized = true;
            }
            ;
        }
    }
}
