/*
 * Builds the page's body element and its server form, and writes the form's markup when the page
 * renders. The body builder creates the form, and the form builder creates the main content
 * placeholder and adds it as the form's child. Each container is given a render delegate, so its
 * output comes from a method on this class rather than from default rendering. The form's render
 * method writes a CSRF token, may execute a license warning page and a notification page, then
 * renders the placeholder inside a Maincontent div followed by a loading indicator.
 */
namespace ASP {
    using System.Diagnostics;
    using System.Web;
    using System.Web.Caching;
    using System.Web.Profile;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    
    
    public partial class main_master : global::main {
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.HtmlControls.HtmlForm __BuildControlserverform() {
            System.Web.UI.HtmlControls.HtmlForm @__ctrl;
            @__ctrl = new System.Web.UI.HtmlControls.HtmlForm();
            // Storing the form in the serverform field lets other members of the class reach it
            // after it is built.
            this.serverform = @__ctrl;
            
            @__ctrl.ID = "serverform";
            @__ctrl.Name = "serverform";
            
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("autocomplete", "off");
            System.Web.UI.WebControls.ContentPlaceHolder __ctrl1;
            __ctrl1 = this.__BuildControlMainContent();
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            __parser.AddParsedSubObject(__ctrl1);
            // Once a render delegate is set, the form's children are not rendered automatically,
            // so __Renderserverform must render them itself.
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.__Renderserverform));
            return @__ctrl;
        }
        
        private void __Renderserverform(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer) {
            __w.Write("\n    ");
            
            __w.Write(LS.General.GetCsrfHtml());
            
            __w.Write("\n    ");
            
            if(ShowLicenseWarning) {
                // Runs the feature error page in the current request, with the value 11 appended
                // to its query string.
                this.Server.Execute(LS.General.PathPrefix() + "FeatureError.aspx?feature=" + 11);
            }
            
            if(HasNotifications) {
                this.Server.Execute(LS.General.PathPrefix() + "Notification.aspx");
            }
            
            __w.Write("\n    <div id=\"Maincontent\">\n        ");
            
            // Controls[0] is the MainContent placeholder added in __BuildControlserverform, and
            // this is the only place it is rendered.
            parameterContainer.Controls[0].RenderControl(__w);
            
            __w.Write("\n    </div>\n      <div id=\"load\">\n    <div id=\"arrow\"></div>\n    <div id=\"a" +
                    "c\"></div>\n  </div>\n");
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.HtmlControls.HtmlGenericControl __BuildControl__control4() {
            System.Web.UI.HtmlControls.HtmlGenericControl __ctrl;
            __ctrl = new System.Web.UI.HtmlControls.HtmlGenericControl("body");
            System.Web.UI.HtmlControls.HtmlForm __ctrl1;
            // The form is built first, then added as a child of the body element.
            __ctrl1 = this.__BuildControlserverform();
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(__ctrl1);
            __ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.__Render__control4));
            return __ctrl;
        }
    }
}
#pragma warning restore 1591
