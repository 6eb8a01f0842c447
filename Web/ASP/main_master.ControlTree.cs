/*
 * Builds the master page's fixed markup. It disables view state, then adds a doctype and opening
 * html literal, the head control, a generic HTML control and the closing html literal as parsed
 * children, in the order they render. FrameworkInitialize runs this after the base initialization.
 */
namespace ASP
{
    using System.Diagnostics;
    using System.Web;
    using System.Web.DynamicData;
    using System.Web.Profile;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    
    
    public partial class main_master : global::main
    {

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(main_master __ctrl) {
            // Setting ViewStateMode to Disabled together with EnableViewState false keeps this
            // master, and by default its children, from saving view state.
            __ctrl.ViewStateMode = System.Web.UI.ViewStateMode.Disabled;
            __ctrl.EnableViewState = false;
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\n<!DOCTYPE html>\n<html>\n"));
            // The head and the generic control come from their own builder methods. Adding them
            // between the literals places them inside the html element.
            System.Web.UI.HtmlControls.HtmlHead __ctrl1 = this.__BuildControlmaster_Head();
            __parser.AddParsedSubObject(__ctrl1);
            __parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\n    "));
            System.Web.UI.HtmlControls.HtmlGenericControl __ctrl2 = this.__BuildControl__control4();
            __parser.AddParsedSubObject(__ctrl2);
            __parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\n</html>\n"));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            __BuildControlTree(this);
        }
    }
}
