/*
 * Serves a page whose only output is a redirect to the LinkWithCloudSite Default.aspx page, with
 * the string from LS.General.PathPrefix() prepended. On the first construction, the page's file
 * dependency list is built once into static fields. FrameworkInitialize then builds the control
 * tree, attaches those dependencies and turns on request validation. The control tree installs a
 * render delegate, so the redirect happens during rendering, with view state and automatic event
 * wiring turned off.
 */
#pragma warning disable 1591

namespace ASP {
    
    
    /// <summary>
    /// default_aspx class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    public class configuration_itassetdataplatform_default_aspx : global::System.Web.UI.Page, global::System.Web.SessionState.IRequiresSessionState, global::System.Web.IHttpHandler {
        
        static bool @__initialized;

        static object @__fileDependencies;

        // Methods
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public configuration_itassetdataplatform_default_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/configuration/ITAssetDataPlatform/Default.aspx";
            // Only the first instance builds the wrapped dependency list; later instances reuse
            // the static value, which FrameworkInitialize adds to each page.
            if ((ASP.configuration_itassetdataplatform_default_aspx.@__initialized == false)) {
                dependencies = new string[1];
                dependencies[0] = "~/configuration/ITAssetDataPlatform/Default.aspx";
                ASP.configuration_itassetdataplatform_default_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                ASP.configuration_itassetdataplatform_default_aspx.@__initialized = true;
            }
        }
        
        // Properties
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        protected override bool SupportAutoEvents {
            get {
                // Returning false stops ASP.NET from wiring handlers such as Page_Load by name, so
                // no page events run here.
                return false;
            }
        }
        
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.configuration_itassetdataplatform_default_aspx @__ctrl) {
            @__ctrl.EnableViewState = false;
            this.InitializeCulture();
            // The delegate replaces child-control rendering, so __Render__control1 produces the
            // page's entire response.
            @__ctrl.SetRenderMethodDelegate(new global::System.Web.UI.RenderMethod(this.@__Render__control1));
        }

        private void @__Render__control1(global::System.Web.UI.HtmlTextWriter @__w, global::System.Web.UI.Control parameterContainer) {
            #line 1 "..\..\..\configuration\ITAssetDataPlatform\Default.aspx"
            // Response.Redirect with one argument ends the response, so nothing is written after
            // it; if the prefix were "/app/", the target would be
            // "/app/configuration/LinkWithCloudSite/Default.aspx".
            Response.Redirect(LS.General.PathPrefix() + "configuration/LinkWithCloudSite/Default.aspx");
            
            #line default
            #line hidden
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void @FrameworkInitialize() {
            base.FrameworkInitialize();
            // The tree is built after the base initialization, and before the dependencies are
            // attached and input validation is enabled.
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(ASP.configuration_itassetdataplatform_default_aspx.@__fileDependencies);
            this.Request.ValidateInput();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int @GetTypeHashCode() {
            return 5381;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void @ProcessRequest(global::System.Web.HttpContext @context) {
            base.ProcessRequest(context);
        }
    }
}

#pragma warning restore 1591
