/*
 * Sends requests for ~/report.aspx on to Report/report.aspx under the path from
 * LS.General.PathPrefix, keeping the original query string. Nothing is drawn; the page's render
 * delegate only issues the redirect. The first instance records the page's own markup file as a
 * dependency, and framework initialisation attaches that list and turns on request validation
 * before rendering.
 */
using System.Data.SqlClient;
using LS;
using Newtonsoft.Json;
using HtmlAgilityPack;
using System.Web.UI.HtmlControls;
using Ralvorix.FeatureToggles;

namespace ASP
{
    public class report_aspx : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler
    {
        protected System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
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
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(report_aspx __ctrl)
        {
            __ctrl.EnableViewState = false;
            this.InitializeCulture();
            // Normal rendering is replaced by __Render__control1, so the redirect is the page's
            // only output.
            __ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.__Render__control1));
        }
        
        private void __Render__control1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer)
        {
            
            // Request.Url.Query keeps its leading question mark, or is empty, so it is appended as
            // is: ?id=7 gives the prefix plus Report/report.aspx?id=7. Redirect ends the response
            // by default.
            Response.Redirect(LS.General.PathPrefix() + "Report/report.aspx" + this.Request.Url.Query);
            
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            this.__BuildControlTree(this);
            this.AddWrappedFileDependencies(__fileDependencies);
// From here on, request collections are checked for potentially dangerous input when they are
// read.
this.Request.ValidateInput();
        }
        
        private static bool __initialized;
        
        private static object __fileDependencies;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public report_aspx()
        {
            this.AppRelativeVirtualPath = "~/report.aspx";
            // Only the first instance builds the dependency list; later instances reuse the cached
            // __fileDependencies.
            if ((ASP.report_aspx.__initialized == false))
            {
                string[] dependencies = new string[1];
                dependencies[0] = "~/report.aspx";
                ASP.report_aspx.__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                ASP.report_aspx.__initialized = true;
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode()
        {
            return 5381;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context)
        {
            base.ProcessRequest(context);
        }
    }
}
