/*
 * Serves a page that only redirects the browser to the LinkWithCloudSite configuration page under
 * the site's path prefix. The constructor sets the page's virtual path, and the first instance
 * built stores its file dependencies in static fields that every later instance reuses.
 * FrameworkInitialize then builds the control tree, attaches those dependencies and turns on
 * request validation. Rendering is handed to a single method that issues the redirect.
 */
using System.Diagnostics;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Web.Caching;
using Lansweeper;
namespace ASP {
    public class configuration_itassetdataplatform_default_aspx : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// Stays true once set, so the dependency setup in the constructor runs only for the first
        /// instance.
        /// </summary>
        private static bool @__initialized;
        
        private static object @__fileDependencies;

        [System.Diagnostics.DebuggerNonUserCode()]
        public configuration_itassetdataplatform_default_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/configuration/ITAssetDataPlatform/Default.aspx";
            // Later instances skip this block and reuse the static dependency object.
            if ((global::ASP.configuration_itassetdataplatform_default_aspx.@__initialized == false)) {
                dependencies = new string[1];
                dependencies[0] = "~/configuration/ITAssetDataPlatform/Default.aspx";
                global::ASP.configuration_itassetdataplatform_default_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.configuration_itassetdataplatform_default_aspx.@__initialized = true;
            }
        }
        
        protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Returning false turns off automatic wiring of handlers such as Page_Load by their names.
        /// </summary>
        protected override bool SupportAutoEvents {
            get {
                return false;
            }
        }
        
        protected global_asax ApplicationInstance {
            get {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControlTree(global::ASP.configuration_itassetdataplatform_default_aspx @__ctrl) {
            // View state is off and no child controls are added, so the page keeps no state
            // between posts.
            @__ctrl.EnableViewState = false;
            this.InitializeCulture();
            // Replaces normal rendering, so the only output step is the redirect.
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.@__Render__control1));
        }
        
        private void @__Render__control1(System.Web.UI.HtmlTextWriter @__w, System.Web.UI.Control parameterContainer) {
            // For example, if PathPrefix returns "/", the target is
            // "/configuration/LinkWithCloudSite/Default.aspx".
            Response.Redirect(LS.General.PathPrefix() + "configuration/LinkWithCloudSite/Default.aspx");
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
            // Relies on the constructor having run first, which filled the static dependency
            // field.
            this.AddWrappedFileDependencies(global::ASP.configuration_itassetdataplatform_default_aspx.@__fileDependencies);
            // Request collections are validated when they are read.
            this.Request.ValidateInput();
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        public override int GetTypeHashCode() {
            return 5381;
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
namespace __ASP {
    using System.Web;
    using System.Web.UI;
    using System.Web.SessionState;
    using System.Web.Profile;
    using System.Web.Security;
    using System.Web.Caching;
    
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    [System.Diagnostics.DebuggerNonUserCode()]
    internal class FastObjectFactory_app_web_sutje20e {
        
        private FastObjectFactory_app_web_sutje20e() {
        }
        
        /// <summary>
        /// Goes through the public constructor, so the one-time setup still happens.
        /// </summary>
        private static object @Create_ASP_configuration_itassetdataplatform_default_aspx() {
            return new global::ASP.configuration_itassetdataplatform_default_aspx();
        }
    }
}
