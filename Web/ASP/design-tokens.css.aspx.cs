/*
 * Serves a stylesheet of shared color custom properties and two font-face rules as a page
 * response. The first instance records the page's own source file as a dependency in static
 * fields, and FrameworkInitialize attaches that dependency to every instance. FrameworkInitialize
 * also sets the page options and installs __Render__control1 as the render delegate. That method
 * writes the whole response: a CSS content type, a week-long expiry, and fixed CSS text with the
 * path prefix written into each font URL.
 */
namespace ASP {
    #line 1 "C:\RalvorixCore\helpdesk\css\design-tokens.css.aspx"
    using System;
    
    #line default
    #line hidden
    using System.Web;
    using System.Web.Hosting;
    using System.Web.Security;
    using System.Web.Caching;
    using System.Web.SessionState;
    using System.Web.Profile;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    
    #line 3 "C:\RalvorixCore\helpdesk\css\design-tokens.css.aspx"
    
    #line default
    #line hidden
    
    #line 4 "C:\RalvorixCore\helpdesk\css\design-tokens.css.aspx"
    
    #line default
    #line hidden
    
    /// <summary>
    /// Implementing IReadOnlySessionState gives the page read-only session access, so ASP.NET does
    /// not take the exclusive session lock that writable pages need.
    /// </summary>
    public class css_design_tokens_css_aspx : global::System.Web.UI.Page, global::System.Web.SessionState.IReadOnlySessionState, global::System.Web.SessionState.IRequiresSessionState {
        
        private static bool @__initialized;
        
        private static object @__fileDependencies;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public css_design_tokens_css_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/css/design-tokens.css.aspx";
            // The static flag means only the first instance in the application domain builds the
            // dependency list. Later instances skip this block and reuse the object stored in
            // __fileDependencies.
            if ((global::ASP.css_design_tokens_css_aspx.@__initialized == false)) {
                dependencies = new string[1];
                dependencies[0] = "~/css/design-tokens.css.aspx";
                global::ASP.css_design_tokens_css_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.css_design_tokens_css_aspx.@__initialized = true;
            }
        }
        
        protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Returning false turns off the binding of Page_Load-style handlers by method name, so
        /// none are looked up for this page.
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
        
        #line 1 "C:\RalvorixCore\helpdesk\css\design-tokens.css.aspx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.css_design_tokens_css_aspx @__ctrl) {
            
            #line 3 "C:\RalvorixCore\helpdesk\css\design-tokens.css.aspx"
            @__ctrl.ResponseEncoding="utf-8";
            
            #line default
            #line hidden
            
            #line 5 "C:\RalvorixCore\helpdesk\css\design-tokens.css.aspx"
            // View state and event validation are switched off, so no hidden state or validation
            // data is produced for this stylesheet response.
            @__ctrl.EnableViewState=false;
            
            #line default
            #line hidden
            
            #line 6 "C:\RalvorixCore\helpdesk\css\design-tokens.css.aspx"
            @__ctrl.EnableEventValidation=false;
            
            #line default
            #line hidden
            
            #line hidden
            this.InitializeCulture();
            
            #line 143 "C:\RalvorixCore\helpdesk\css\design-tokens.css.aspx"
            // The delegate replaces the usual child-control rendering, so the page's output comes
            // from __Render__control1.
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.@__Render__control1));
            
            #line default
            #line hidden
        }
        #line 1 "C:\RalvorixCore\helpdesk\css\design-tokens.css.aspx"
        private void @__Render__control1(System.Web.UI.HtmlTextWriter @__w, System.Web.UI.Control parameterContainer) {
            
            #line 143 "C:\RalvorixCore\helpdesk\css\design-tokens.css.aspx"
            HttpContext.Current.Response.AddHeader("Content-Type", "text/css");
            // Expires is measured in minutes: 60 * 24 * 7 = 10080 minutes, or seven days, during
            // which browsers may reuse the cached stylesheet.
            Response.Expires = 60 * 24 * 7;
            
            #line default
            #line hidden
            
            #line hidden
            // Custom properties declared under :root can be read by any rule on the page through
            // var(--name). The text ends just after "url(" so that the prefix can be inserted
            // next.
            @__w.Write("\r\n\r\n:root {\r\n    /* ***** Colors ***** */\r\n\r\n    --global-blue-10: #D6EBF6;\r\n    --global-cyan-10: #e5f6ff;\r\n    --global-cyan-20: #bae6ff;\r\n    --global-cyan-50: #1192e8;\r\n    --global-cyan-60: #0072c3;\r\n    --global-neutral-10: #f7f7f7;\r\n    --global-neutral-20: #efefef;\r\n    --global-neutral-30: #e9e9e9;\r\n    --global-neutral-40: #E4E4E4;\r\n    --global-neutral-60: #b0b2b5;\r\n    --global-neutral-80: #61656b;\r\n    --global-neutral-90: #393e46;\r\n    --global-neutral-100: #222831;\r\n    --global-orange-10: #ffe8cc;\r\n    --global-orange-40: #ffa133;\r\n    --global-orange-50-base: #ff8a00;\r\n    --global-red-50-base: #ff5f3d;\r\n    --global-white-100: #fff;\r\n}\r\n\r\n/* ***** Fonts ***** */\r\n\r\n@font-face {\r\n    font-family: Inter;\r\n    src: local(Inter-Regular), url(");
            
            #line 19 "C:\RalvorixCore\helpdesk\css\design-tokens.css.aspx"
            // __w and @__w name the same writer parameter. The prefix is written unencoded and
            // immediately before "fonts/", with no separator added, so a prefix of "/desk/" yields
            // url(/desk/fonts/Inter-Regular.ttf).
            __w.Write(LS.General.PathPrefix());
            
            #line default
            #line hidden
            
            #line hidden
            @__w.Write("fonts/Inter-Regular.ttf) format(\"truetype\");\r\n    font-weight: normal;\r\n    font-style: normal;\r\n    font-stretch: normal;\r\n}\r\n@font-face {\r\n    font-family: Inter;\r\n    src: local(Inter-SemiBold), url(");
            
            #line 25 "C:\RalvorixCore\helpdesk\css\design-tokens.css.aspx"
            // The semibold face shares the same family name and differs only in font-weight 600,
            // so the browser picks the file by the weight a rule asks for.
            __w.Write(LS.General.PathPrefix());
            
            #line default
            #line hidden
            
            #line hidden
            @__w.Write("fonts/Inter-SemiBold.ttf) format(\"truetype\");\r\n    font-weight: 600;\r\n    font-style: normal;\r\n    font-stretch: normal;\r\n}\r\n\r\n");
            
            #line default
            #line hidden
        }
        
        #line 1 "C:\RalvorixCore\helpdesk\css\design-tokens.css.aspx"
        /// <summary>
        /// The order matters: the base class initializes first, the control tree then sets the
        /// options and the render delegate, and finally the dependency built in the constructor is
        /// attached.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(@__fileDependencies);
        }
        
        #line default
        #line hidden
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            // Returns a fixed constant that identifies this page type.
            return -1252864441;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
