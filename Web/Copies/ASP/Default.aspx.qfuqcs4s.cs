/*
 * Serves the Default.aspx page under configuration/ITAssetDataPlatform, and its only output is a
 * redirect to the LinkWithCloudSite page under the application's path prefix. The constructor
 * records the page's own markup file as a dependency once per type, in static fields.
 * FrameworkInitialize then builds the control tree, attaches those dependencies and turns on
 * request validation. Building the tree turns off view state, calls InitializeCulture and installs
 * a render delegate. At render time that delegate issues the redirect.
 */
namespace ASP {
    
    
    /// <summary>
    /// configuration_itassetdataplatform_default_aspx
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class configuration_itassetdataplatform_default_aspx : global::System.Web.UI.Page, global::System.Web.SessionState.IRequiresSessionState, global::System.Web.IHttpHandler {
        
        /// <summary>
        /// Shared by all instances, so only the first constructed page computes the dependency
        /// list.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// Holds the wrapped dependency list from the first constructor run; FrameworkInitialize
        /// attaches it to every instance.
        /// </summary>
        private static object @__fileDependencies;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public configuration_itassetdataplatform_default_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/configuration/ITAssetDataPlatform/Default.aspx";
            if ((global::ASP.configuration_itassetdataplatform_default_aspx.@__initialized == false)) {
                dependencies = new string[1];
                dependencies[0] = "~/configuration/ITAssetDataPlatform/Default.aspx";
                global::ASP.configuration_itassetdataplatform_default_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.configuration_itassetdataplatform_default_aspx.@__initialized = true;
            }
        }
        
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Returning false stops ASP.NET from wiring handlers such as Page_Load by name, so none
        /// run automatically.
        /// </summary>
        protected override bool SupportAutoEvents {
            get {
                return false;
            }
        }
        
        protected global::global_asax ApplicationInstance {
            get {
                return ((global::global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.configuration_itassetdataplatform_default_aspx @__ctrl) {
            // With view state off, the page writes no hidden view state field before redirecting.
            @__ctrl.EnableViewState = false;
            #line 2 "C:\LS2\Web\configuration\ITAssetDataPlatform\Default.aspx"
            
    this.InitializeCulture();

            #line default
            #line hidden
            // The delegate replaces normal child rendering, so rendering the page only runs the
            // redirect.
            System.Web.UI.RenderMethod renderMethod1 = new System.Web.UI.RenderMethod(this.@__Render__control1);
            @__ctrl.SetRenderMethodDelegate(renderMethod1);
        }
        
        private void @__Render__control1(System.Web.UI.HtmlTextWriter @__w, System.Web.UI.Control parameterContainer) {
            
            #line 3 "C:\LS2\Web\configuration\ITAssetDataPlatform\Default.aspx"
 // The one-argument Redirect ends the response, so nothing is written after this call.
 Response.Redirect(LS.General.PathPrefix() + "configuration/LinkWithCloudSite/Default.aspx"); 

            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.configuration_itassetdataplatform_default_aspx.@__fileDependencies);
            // Marks the request collections for validation, which runs when they are first read.
            this.Request.ValidateInput();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return 5381;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(global::System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
