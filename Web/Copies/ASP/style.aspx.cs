/*
 * Serves the application's main stylesheet through the page pipeline: a control-less page subclass
 * sets response headers and streams a long CSS text, switching some rules on two runtime flags.
 * The constructor records the page's own file as its only dependency once per process in two
 * static fields, and FrameworkInitialize attaches that dependency after building a tree whose only
 * job is to register one render delegate. When the framework renders, __Render__control1 labels
 * the response as CSS, sets a client expiry and writes literal chunks in a fixed order. Flag
 * branches sit between chunks, with IsUiModernizationEnabled() alone or together with a
 * notifications feature toggle picking alternative declarations. Seven writes splice the result of
 * PathPrefix() in front of image paths.
 */
namespace ASP {
    using System;
    using System.Configuration;
    using System.Web;
    using System.Web.Caching;
    using System.Web.DynamicData;
    using System.Web.Profile;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    
    
    /// <summary>
    /// Subclasses Page, but its response body is pure CSS, so none of the usual form, post-back or
    /// control machinery produces output. Implementing IReadOnlySessionState, which itself extends
    /// IRequiresSessionState, gives the request read-only session access. Under ASP.NET that means
    /// a stylesheet request takes only shared access to the session and does not queue behind other
    /// requests from the same session that hold it exclusively. Requests arrive through
    /// ProcessRequest at the bottom of the class.
    /// </summary>
    public class css_style_aspx : System.Web.UI.Page, System.Web.SessionState.IReadOnlySessionState, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// Shared by every instance in the process and false until the first constructor has
        /// computed the dependency list. A static bool starts as false, so the first construction
        /// after the type loads always does the work. Later constructions only read it.
        /// </summary>
        private static bool __initialized;

        /// <summary>
        /// Holds the framework's wrapped form of the dependency list, typed object because it is
        /// only handed back to AddWrappedFileDependencies and never inspected here.
        /// FrameworkInitialize reads it on every request. It is always populated by then, because
        /// the constructor runs before FrameworkInitialize on the same instance and the first
        /// constructor fills it.
        /// </summary>
        private static object __fileDependencies;
        /// <summary>
        /// DebuggerNonUserCode lets a debugger in Just My Code mode step over this constructor; it
        /// changes nothing at run time.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public css_style_aspx() {
            // Identifies the page by its app-relative path. The CSS written below uses relative
            // urls such as ../images/boxb.png, which a browser resolves against the stylesheet's
            // own URL. Requested as ~/css/style.aspx, that url becomes ~/images/boxb.png, so
            // moving the page to another folder changes where every ../images reference points.
            this.AppRelativeVirtualPath = "~/css/style.aspx";
            // Only the first construction in the process builds the dependency list. Each later
            // request still creates a new instance, but it skips this block and reuses the static
            // value, so the conversion cost is paid once per process.
            if ((global::ASP.css_style_aspx.__initialized == false)) {
                // A local array that exists only to hand the path list to
                // GetWrappedFileDependencies; it is not kept.
                string[] dependencies;
                // Sized for exactly one entry: the page depends on no file but its own markup.
                dependencies = new string[1];
                // The single dependency is this page's own path, so among files only an edit to
                // style.aspx itself is tied to the page's compiled result. Images and other files
                // named inside the CSS text are not listed, and changing them has no effect on the
                // page.
                dependencies[0] = "~/css/style.aspx";
                // Converts the path array once into the framework's internal dependency form and
                // keeps it in the static field so that later requests can attach it without
                // converting again.
                global::ASP.css_style_aspx.__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                // Assigned only after the field above is set, so a thread that sees true on the
                // same thread also finds the dependency value in place.
                global::ASP.css_style_aspx.__initialized = true;
            }
        }
        
        /// <summary>
        /// Typed view of the request's profile. The explicit cast passes a null profile through as
        /// null, and it raises InvalidCastException if the profile is some other type. Nothing in
        /// the rendering below reads it.
        /// </summary>
        protected global::System.Web.Profile.DefaultProfile Profile {
            // Evaluated on each access; no value is cached in the page.
            get {
                // Reads the profile from the current context each time, so the result always
                // belongs to the request being served.
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Returning false turns off automatic wiring of Page_Load-style methods by name. The
        /// framework therefore does not search this class for such handlers, and everything the
        /// page outputs comes from the render delegate registered in __BuildControlTree.
        /// </summary>
        protected override bool SupportAutoEvents {
            // Constant for every instance, so auto-wiring is never enabled for this page.
            get {
                // false disables the name-based binding described above.
                return false;
            }
        }
        
        /// <summary>
        /// Typed access to the running application object. The cast assumes that object is a
        /// global_asax and throws InvalidCastException if it is not.
        /// </summary>
        protected global::global_asax ApplicationInstance {
            // Read on demand; nothing is stored on the page.
            get {
                // Comes from the request context, so it is the application instance handling this
                // request.
                return ((global::global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// Also hidden from Just My Code stepping. The method runs from FrameworkInitialize, before
        /// the lifecycle events, and configures the page object itself rather than adding children,
        /// because the entire body comes from the render delegate set at its end.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControlTree(global::ASP.css_style_aspx __ctrl) {
            // Fixes the response body encoding as UTF-8. It is set here, before rendering starts,
            // because the encoding has to be decided before any text reaches the output.
            __ctrl.ResponseEncoding = "utf-8";
            // Turns view state off, so no state is saved for this request. That keeps the body
            // free of anything but the CSS text.
            __ctrl.EnableViewState = false;
            // Disables event validation. The page has no controls that post back, so there is
            // nothing for validation to register or check.
            __ctrl.EnableEventValidation = false;
            // Applies any page-level culture settings before rendering. The CSS text is written as
            // fixed literals, so the culture affects only the request's thread and not the bytes
            // written below.
            this.InitializeCulture();
            // Replaces normal child rendering with one method. When the page renders, the
            // framework calls __Render__control1 with the output writer and this page as
            // container, so every byte of the body comes from that method.
            __ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.__Render__control1));
        }
        
        /// <summary>
        /// Writes the full stylesheet as literal chunks in a fixed order. Many chunks end inside an
        /// open rule, after a property or an opening brace, and the next chunk or the flag branch
        /// between them supplies the remaining declarations and the closing brace. Reordering,
        /// dropping or merging writes therefore changes the CSS structure, not just one rule. Each
        /// branch calls IsUiModernizationEnabled() and the toggle again instead of caching them in
        /// a local, so every test reads the current values.
        /// </summary>
        private void __Render__control1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer) {
            // Labels the body as text/css. Browsers in standards mode decline to apply a
            // stylesheet served under an HTML type, so this header is what lets a .aspx URL work
            // in a link element. Setting it before the first write keeps the header ahead of any
            // body content.
            global::System.Web.HttpContext.Current.Response.AddHeader("Content-Type", "text/css");
            // Response.Expires is counted in minutes, so 10080 = 7 × 24 × 60 lets clients reuse
            // the sheet for seven days. A change to the CSS text or to either flag may therefore
            // reach a browser only once its cached copy expires.
            this.Response.Expires = 10080;
            // The bulk of the base sheet: resets, spacing utilities, colours, tables, boxes,
            // links, forms, the calendar and the start of the autosuggest list. The margin
            // utilities follow a size ladder: verySmall* is 5px, small* 15px and mediumLeftMargin
            // or mediumGeneralMargin 40px. Where a class appears twice, as .clearfix does, the
            // later rule wins on conflicting properties by source order. The chunk stops after
            // div.ajlist's 'width: 340px;' with the brace still open, so the flag branch below
            // adds its declarations inside that rule.
            __w.Write("\r\n\r\n#reptable {\r\n    margin: 0px;\r\n    padding: 0px;\r\n    border-collapse: collapse;\r\n" +
                    "    border-spacing: 0;\r\n}\r\n\r\nbody\r\n{\r\n\tbackground: #FFFFFF;\r\n    font-family: Aria" +
                    "l, sans-serif;\r\n    font-size: 12px;\r\n    padding: 0px;\r\n    margin: 0px;\r\n    color:" +
                    " #333333;\r\n}\r\n\r\nhtml\r\n{\r\n    padding: 0;\r\n    margin: 0;\r\n}\r\n\r\ndiv\r\n{\r\n    marg" +
                    "in: 0;\r\n    padding: 0;\r\n}\r\n\r\n.rimage\r\n{\r\n    border: 1px solid #C8C8C8;\r\n    border-r" +
                    "adius: 3px 3px 3px 3px;\r\n    display: inline;\r\n}\r\n\r\n.selected\r\n{\r\n    color: #006699;" +
                    "\r\n}\r\n\r\n.DeleteWidget\r\n{\r\n    padding: 6px 2px 0px 2px;\r\n    float: right;\r\n    curso" +
                    "r: pointer;\r\n}\r\n\r\n.mnu\r\n{\r\n    color: #006699;\r\n    margin-left: 3px;\r\n    margin-lef" +
                    "t: 3px;\r\n}\r\n\r\n.arrow-4\r\n{\r\n    padding: 6px 2px 0px 4px;\r\n    float: right;\r\n    cur" +
                    "sor: move;\r\n}\r\n\r\n/* Utility classes\r\n------------------------------------*/\r\n\r\na:focus {" +
                    "\r\n    outline: none;\r\n}\r\n\r\n.lijntje\r\n{\r\n    border-bottom: #CCCCCC 1px solid;\r\n}\r\n\r\n." +
                    "info\r\n{\r\n    font-size: 10px;\r\n    font-style: italic;\r\n}\r\n\r\n.left\r\n{\r\n    float: " +
                    "left;\r\n}\r\n\r\n.right\r\n{\r\n    float: right;\r\n}\r\n\r\n.position-relative{\r\n    position:" +
                    " relative;\r\n}\r\n\r\n.verySmallLeftMargin\r\n{\r\n    margin-left: 5px;\r\n}\r\n\r\n.verySmallTo" +
                    "pMargin\r\n{\r\n    margin-top: 5px;\r\n}\r\n.verySmallRightMargin\r\n{\r\n    margin-right: 5px" +
                    ";\r\n}\r\n.verySerySmallBottomMargin\r\n{\r\n    margin-bottom: 5px;\r\n}\r\n\r\n.verySmallVertical" +
                    "Margin\r\n{\r\n    margin-top: 5px;\r\n    margin-bottom: 5px;\r\n}\r\n\r\n.verySmallHorizontalMa" +
                    "rgin\r\n{\r\n    margin-left: 5px;\r\n    margin-right: 5px;\r\n}\r\n\r\n.verySmallGeneralMargi" +
                    "n\r\n{\r\n    margin: 5px;\r\n}\r\n\r\n.smallLeftMargin\r\n{\r\n    margin-left: 15px;\r\n}\r\n\r\n.s" +
                    "mallTopMargin\r\n{\r\n    margin-top: 15px;\r\n}\r\n.smallRightMargin\r\n{\r\n    margin-top: 15p" +
                    "x;\r\n}\r\n.smallBottomMargin\r\n{\r\n    margin-bottom: 15px;\r\n}\r\n\r\n.smallVerticalMargin\r\n{" +
                    "\r\n    margin-top: 15px;\r\n    margin-bottom: 15px;\r\n}\r\n\r\n.smallHorizontalMargin\r\n{\r\n  " +
                    "  margin-left: 15px;\r\n    margin-right: 15px;\r\n}\r\n\r\n.smallGeneralMargin\r\n{\r\n    margin" +
                    ": 15px;\r\n}\r\n\r\n.mediumLeftMargin {\r\n    margin-left: 40px;\r\n}\r\n\r\n.mediumGeneralMargin" +
                    "\r\n{\r\n    margin: 40px;\r\n}\r\n\r\n.italic\r\n{\r\n    font-style: italic;\r\n}\r\n\r\n.bold\r\n{\r\n " +
                    "   font-weight: bold;\r\n}\r\n\r\n.underline {\r\n    text-decoration: underline;\r\n}\r\n\r\n.noB" +
                    "orderSpacing {\r\n    border-spacing: 0px;\r\n}\r\n\r\n.greenText\r\n{\r\n    color: #00C508;\r\n}" +
                    "\r\n\r\n.redText\r\n{\r\n    color: #FF0000;\r\n}\r\n\r\n.blueText {\r\n    color: rgb(0, 143, 255)" +
                    ";\r\n}\r\n\r\n.darkBlueText {\r\n    color: #003399;\r\n}\r\n\r\n.nowrap{\r\n    white-space: nowra" +
                    "p;\r\n}\r\n\r\n.noHover:hover {\r\n    text-decoration: none;\r\n}\r\n.centeredText {\r\n    text-al" +
                    "ign: center;\r\n}\r\n\r\n.fullWidth \r\n{\r\n    width: 100%;\r\n}\r\n\r\n.readOnly {\r\n    color: " +
                    "gray;\r\n    outline: none;\r\n}\r\n\r\n.disabledRow td{\r\n    color: rgb(167, 167, 167);\r\n}\r" +
                    "\n\r\n.leftBlock {\r\n    float: left;\r\n}\r\n\r\n.rightBlock {\r\n    overflow: hidden;\r\n}\r\n    " +
                    "\r\n.shortendText {\r\n    overflow: hidden;\r\n    text-overflow: ellipsis;  \r\n}\r\n\r\n.inline" +
                    "-block {\r\n    display: inline-block;\r\n}\r\n\r\n.align-right {\r\n    margin-left: auto;\r\n}" +
                    "\r\n\r\n.display-flex{\r\n    display: flex;\r\n}\r\n\r\n.display-none {\r\n    display: none;\r\n}" +
                    "\r\n\r\n.vertical-align-top {\r\n    vertical-align: top;\r\n}\r\n\r\n.vertical-align-middle {\r\n  " +
                    "  vertical-align: middle;\r\n}\r\n\r\n.vertical-align-bottom {\r\n    vertical-align: bottom;" +
                    "\r\n}\r\n\r\ninput.stylish, .configtable input[type=\'text\'] {\r\n    border: 1px solid rgb(1" +
                    "75, 175, 175);\r\n    border-radius: 4px;\r\n    padding: 2px 7px;\r\n    box-sizing: border" +
                    "-box;\r\n}\r\n\r\ntextarea.stylish {\r\n    border: 1px solid rgb(175, 175, 175);\r\n    border-" +
                    "radius: 3px;\r\n    padding: 5px 10px;\r\n}\r\n\r\nselect.stylish {\r\n    border: 1px solid r" +
                    "gb(175, 175, 175);\r\n    border-radius: 3px;\r\n    padding: 2px 3px;\r\n}\r\n\r\nselect.verror " +
                    " {\r\n    border: solid 1px #ff0000 !important;\r\n    box-shadow: 0 0 1px 1px red !important;" +
                    "\r\n}\r\n\r\n/* search form \r\n-------------------------------------- */\r\n.searchfield\r\n" +
                    "{\r\n\tborder: 0px;\r\n\twidth:180px;\r\n    font-size: 13px;\r\n    margin: 0;\r\n    padding: " +
                    "4px;\t\r\n}\r\n.searchfield:focus\r\n{\r\n\tborder: 0px;\r\n\tbox-shadow:none;\r\n}\r\n.searchen" +
                    "d{\r\n\t-moz-border-bottom-colors: none;\r\n\t-moz-border-left-colors: none;\r\n\t-moz-border-ri" +
                    "ght-colors: none;\r\n\t-moz-border-top-colors: none;\r\n\t\r\n\tborder-bottom-right-radius: 4px" +
                    ";\r\n\tborder-top-right-radius: 4px;\r\n\tborder-bottom-left-radius: 4px;\r\n\tborder-top-lef" +
                    "t-radius: 4px;\r\n\t\r\n\tborder-color: #1A2229 -moz-use-text-color #1A2229 -moz-use-text-color;" +
                    "\r\n\tborder-image: none;\r\n\tborder-style: solid none solid none;\r\n\tborder-width: 1px med" +
                    "ium 1px medium;\r\n\tdisplay: block;\r\n\twidth:216px;\r\n\tpadding-left: 4px;\r\n\tbackground-at" +
                    "tachment: scroll;\r\n\tbackground-color: #FFFFFF;\r\n\tbackground-image: none;\r\n\tbackground-" +
                    "repeat: repeat;\r\n\r\n}\r\n\r\n\r\n.editb\r\n{\r\n    padding: 6px 0px 0px 0px;\r\n    float: right" +
                    ";\r\n    cursor: pointer;\r\n}\r\n\r\nh1, h2, h3, h4, h5, h6\r\n{\r\n    font-size: 100%;\r\n    font-" +
                    "weight: normal;\r\n}\r\n\r\n.clearfix:after\r\n{\r\n    content: \".\";\r\n    display: block;\r" +
                    "\n    height: 0;\r\n    clear: both;\r\n    visibility: hidden;\r\n    overflow: hidden;\r\n}" +
                    "\r\n.clearfix\r\n{\r\n    display: inline-block;\r\n    clear: both;\r\n    width: 0px;\r\n    heigh" +
                    "t: 0px;\r\n    overflow: hidden;\r\n}\r\n/* Hide from IE Mac */\r\n.clearfix\r\n{\r\n    display:" +
                    " block;\r\n    overflow: hidden;\r\n    clear: both;\r\n    width: 0px;\r\n    height: 0px;\r\n}" +
                    "\r\n/* End hide from IE Mac */\r\n\r\n.boxie\r\n{\r\n    width: 300px;\r\n    margin: 0px 0px 10px" +
                    " 0px;\r\n}\r\n\r\n.widgeth\r\n{\r\n    background: #E6E6E6;\r\n    width: 100%;\r\n    border-bottom:" +
                    " 1px solid #D4D2D2;\r\n}\r\n\r\n.box_top\r\n{\r\n    height: 26px;\r\n    line-height: 26px;\r\n   " +
                    " border-left: 1px solid #D4D2D2;\r\n    border-right: 1px solid #D4D2D2;\r\n    background: url" +
                    "(../images/boxb.png) repeat-x;\r\n    overflow: hidden;\r\n}\r\n\r\n.gridcss\r\n{\r\n    border: 0" +
                    "px solid;\r\n    background: #ffffff;\r\n}\r\n\r\n.box_main\r\n{\r\n    overflow: hidden;\r\n    bord" +
                    "er-left: 1px solid #D4D2D2;\r\n    border-right: 1px solid #D4D2D2;\r\n    border-bottom: 1px " +
                    "solid #D4D2D2;\r\n    background: #ffffff;\r\n}\r\n\r\n.box_bottom\r\n{\r\n    height: 2px;\r\n    ove" +
                    "rflow: hidden;\r\n    background: url(../images/wpbr.png) right 0px no-repeat;\r\n}\r\n\r\n.box_bot" +
                    "tom .box_bottom_right\r\n{\r\n    height: 2px;\r\n    overflow: hidden;\r\n    margin-right: 3" +
                    "px;\r\n    border-bottom: 1px solid #c2d1df;\r\n    background: url(../images/wpbl.png) left 0" +
                    "px no-repeat;\r\n}\r\n\r\n\r\n\r\n.topl\r\n{\r\n    height: 1px;\r\n    width: 100%;\r\n    background" +
                    "-color: #4C5898;\r\n}\r\n\r\n.backl\r\n{\r\n    background: url(../images/back.png) repeat-x;\r\n  " +
                    "  padding: 10px;\r\n}\r\n\r\n.configbartop\r\n{\r\n\tbackground-image:url(../images/topbar.png);" +
                    "\r\n    background-repeat:repeat-x;\r\n\theight:20px;\r\n\tmargin-left: -10px;\r\n\tfont-size:12p" +
                    "x;\r\n\tfont-weight:bold;\r\n\ttext-align:left;\r\n\tcolor:#333333;\r\n\tpadding-left:6px;\r\n\tpadd" +
                    "ing-top:4px;\r\n\tpadding-bottom:2px;\r\n\tmargin-bottom:12px;\r\n\tborder-bottom:1px solid #b6b" +
                    "6b6;\r\n\t\r\n}\r\n.configbartab\r\n{\r\n\tbackground-image:url(../images/topbar.png);\r\n    back" +
                    "ground-repeat:repeat-x;\r\n\theight:20px;\r\n\tmargin-left: -10px;\r\n\tfont-size:12px;\r\n\tfont-w" +
                    "eight:bold;\r\n\ttext-align:left;\r\n\tcolor:#333333;\r\n\tpadding-left:6px;\r\n\tpadding-top:4px;\r" +
                    "\n\tpadding-bottom:2px;\r\n\tmargin-bottom:12px;\r\n\tmargin-top:12px;\r\n\tborder-bottom:1px sol" +
                    "id #b6b6b6;\r\n\tborder-top:1px solid #b6b6b6;\r\n}\r\n\r\n.configbar\r\n{\r\n\tbackground-image:ur" +
                    "l(../images/topbar.png);\r\n    background-repeat:repeat-x;\r\n\theight:20px;\r\n\tmargin-left: -" +
                    "10px;\r\n\tfont-size:12px;\r\n\tfont-weight:bold;\r\n\ttext-align:left;\r\n\tcolor:#333333;\r\n\tpaddin" +
                    "g-left:6px;\r\n\tpadding-top:4px;\r\n\tpadding-bottom:2px;\r\n\tmargin-bottom:12px;\r\n\tmargin-top:" +
                    "20px;\r\n\tborder-bottom:1px solid #b6b6b6;\r\n\tborder-top:1px solid #b6b6b6;\r\n}\r\n\r\n.cbar\r\n{" +
                    "\r\n\tbackground-image:url(../images/topbar.png);\r\n    background-repeat:repeat-x;\r\n\theight:1" +
                    "8x;\r\n\tmargin-left: -6px;\r\n\ttext-align:left;\r\n\tfont-size:12px;\r\n\tfont-weight:bold;\r\n\tpa" +
                    "dding-left:6px;\r\n\tpadding-top:4px;\r\n\tpadding-bottom:2px;\r\n\tmargin-bottom:2px;\r\n\tmargin-" +
                    "top:2px;\r\n\tborder-bottom:1px solid #b6b6b6;\r\n\tborder-top:1px solid #b6b6b6;\r\n}\r\n\r\n.eventhe" +
                    "ader\r\n{\r\n\tbackground-image:url(../images/topbar.png);\r\n    background-repeat:repeat-x;\r\n" +
                    "\theight:20px;\r\n\r\n\tfont-size:12px;\r\n\tpadding-left:6px;\r\n\tpadding-top:4px;\r\n\tpadding-bo" +
                    "ttom:2px;\r\n\ttext-align:left;\r\n\tcolor:#333333;\r\n\t\r\n\tborder-bottom:1px solid #b6b6b6;\r\n\t" +
                    "border-top:1px solid #b6b6b6;\r\n\r\n}\r\n.menubar\r\n{\r\n    width: 100%;\r\n    height: 28px;\r\n " +
                    "   position: relative;\r\n    background-image: url(../images/menubar.png);\r\n    background-" +
                    "repeat: repeat-x;\r\n    padding-top: 6px;\r\n}\r\n\r\n\r\n.scroll\r\n{\r\n    overflow: auto;\r\n    he" +
                    "ight: 152px;\r\n}\r\n\r\n.scroll2\r\n{\r\n    overflow: auto;\r\n    height: 101px;\r\n}\r\n\r\n\r\n\r\n.Hea" +
                    "der\r\n{\r\n    background: #1b212b url(../images/grayBottom.gif) no-repeat left bottom;\r\n    widt" +
                    "h: 954px;\r\n    position: relative;\r\n    clear: left;\r\n    height: 40px;\r\n    margin-top:" +
                    " 0px;\r\n    margin-right: 0px;\r\n    margin-bottom: 4px;\r\n    margin-left: 0px;\r\n    padding" +
                    "-top: 10px;\r\n    padding-right: 10px;\r\n    padding-bottom: 10px;\r\n    padding-left: 20px;\r\n" +
                    "}\r\n\r\n\r\n.HR\r\n{\r\n    background: #3c414a no-repeat left bottom;\r\n    width: 784px;\r\n    pos" +
                    "ition: relative;\r\n    float: right;\r\n    padding: 2px;\r\n    height: 52px;\r\n}\r\n\r\n\r\n.Container" +
                    "\r\n{\r\n    background: #fff;\r\n    width: 976px;\r\n    float: left;\r\n    padding: 4px;\r\n    posi" +
                    "tion: relative;\r\n    height: auto;\r\n}\r\n.ContainerTop\r\n{\r\n    background: url(../images" +
                    "/HeadTop.gif) no-repeat left top;\r\n    width: 984px;\r\n    height: 5px;\r\n    top: 0px;\r\n  " +
                    "  left: 0px;\r\n    position: absolute;\r\n}\r\n\r\n\r\n.hw\r\n{\r\n    font-size: 11px;\r\n}\r\n.ev\r\n{\r" +
                    "\n    font-size: 10px;\r\n    line-height: 12px;\r\n}\r\n\r\n.eventbox\r\n{\r\n    background-color" +
                    ": #FFFFFF;\r\n}\r\n\r\n.diskspace\r\n{\r\n    background-color: #F4F4F4;\r\n    border-left: #CCCCCC " +
                    "1px solid;\r\n    border-right: #CCCCCC 1px solid;\r\n    border-top: #CCCCCC 1px solid;\r\n    bor" +
                    "der-bottom: #CCCCCC 1px solid;\r\n}\r\n\r\n.drp\r\n{\r\n    font-size: 10px;\r\n    border: solid #99" +
                    "9999 1px;\r\n}\r\n\r\n\r\n.sml\r\n{\r\n    font-size: 11px;\r\n}\r\n\r\n.smlt\r\n{\r\n    font-size: 9px;\r" +
                    "\n    border-top: #C5C5C5 1px solid;\r\n}\r\n\r\n\r\n.disa\r\n{\r\n    color: #999999;\r\n    font-styl" +
                    "e: italic;\r\n}\r\n\r\n.error\r\n{\r\n    border-left: #FF5B5B 1px solid;\r\n    border-right: #FF5B" +
                    "5B 1px solid;\r\n    background-color: #FFD7D7;\r\n}\r\n.errorbox\r\n{\r\n    border-left: #FF0000 " +
                    "1px solid;\r\n    border-right: #FF0000 1px solid;\r\n    border-top: #FF0000 1px solid;\r\n    b" +
                    "order-bottom: #FF0000 1px solid;\r\n    background-color: #FF3E3E;\r\n}\r\n.rred\r\n{\r\n    color" +
                    ": #FF0000;\r\n}\r\n\r\n\r\n.license\r\n{\r\n    color: #CCCCCC;\r\n}\r\n\r\n.toplijntje\r\n{\r\n    bor" +
                    "der-top: #CCCCCC 1px solid;\r\n}\r\n\r\n\r\n.updown\r\n{\r\n    border-top: #CCCCCC 1px solid;\r\n  " +
                    "  border-bottom: #CCCCCC 1px solid;\r\n}\r\n\r\n.m1\r\n{\r\n    background-color: #FFFFFF;\r\n    b" +
                    "order-right-width: 1px;\r\n    border-right-style: solid;\r\n    border-right-color: #9A9A9A;" +
                    "\r\n    border-left-width: 1px;\r\n    border-left-style: solid;\r\n    border-left-color: #9" +
                    "A9A9A;\r\n    border-bottom-width: 1px;\r\n    border-bottom-style: solid;\r\n    border-bottom" +
                    "-color: #9A9A9A;\r\n}\r\n\r\n\r\n.toprow\r\n{\r\n    border-top: #CCCCCC 1px solid;\r\n}\r\n\r\n.tblcell\r" +
                    "\n{\r\n    padding-right: 4px;\r\n    padding-left: 2px;\r\n    padding-bottom: 3px;\r\n    padding" +
                    "-top: 3px;\r\n    background-image: url(../images/bgtop.png);\r\n    text-decoration: none;" +
                    "\r\n    font-weight: bold;\r\n    border-top: 0px;\r\n    border-left: #CCCCCC 1px dotted;\r\n   " +
                    " border-bottom: #CCCCCC 1px solid;\r\n    font-size:11px;\r\n}\r\n\r\n.dataTables_scrollHead\r\n{\r" +
                    "\n    background-image: url(../images/bgtop.png);\r\n    border-top: 0px;\r\n    border-left:" +
                    " 0px;\r\n    border-bottom: #CCCCCC 1px solid;\r\n}\r\n.tblcellleft\r\n{\r\n    padding-right: 2p" +
                    "x;\r\n    padding-left: 3px;\r\n    padding-bottom: 3px;\r\n    padding-top: 3px;\r\n    backgrou" +
                    "nd-image: url(../images/bgtop.png);\r\n    text-decoration: none;\r\n    font-weight: bold;\r" +
                    "\n    border-top: 0px;\r\n    border-left: 0px;\r\n    border-bottom: #CCCCCC 1px solid;\r\n    f" +
                    "ont-size:10px;\r\n}\r\n\r\n.pic\r\n{\r\n    border-left: #343469 1px solid;\r\n    border-right: #34" +
                    "3469 1px solid;\r\n    border-top: #343469 1px solid;\r\n    border-bottom: #343469 1px solid;\r" +
                    "\n}\r\n\r\n.lef\r\n{\r\n    border-left: #E1E1E1 1px dotted;\r\n    border-bottom: #E1E1E1 1px dotted;" +
                    "\r\n\tpadding-left:2px;\r\n\tpadding-right:4px;\r\n}\r\n\r\n.leftop\r\n{\r\n    border-left: #E1E1E1 1" +
                    "px dotted;\r\n    border-top: #E1E1E1 1px dotted;\r\n    border-bottom: #E1E1E1 1px dotted;\r\n" +
                    "    padding-left:2px;\r\n    padding-right:4px;\r\n}\r\n\r\n.cll\r\n{\r\n    border-bottom: #E1E1E1" +
                    " 1px dotted;\r\n\tpadding-left:2px;\r\n\tpadding-right:4px;\r\n}\r\n\r\n.lgr\r\n{\r\n    color: #CCCCC" +
                    "C;\r\n}\r\n.lred\r\n{\r\n    color: #FF0000;\r\n}\r\n.lef2\r\n{\r\n    border-left: #C0C0C0 1px solid;" +
                    "\r\n}\r\n.right2\r\n{\r\n    border-right: #C0C0C0 1px solid;\r\n}\r\n.lg\r\n{\r\n    color: #999999" +
                    ";\r\n}\r\n.ne\r\n{\r\n    background-color: #F6F6F6;\r\n}\r\n\r\n.warning\r\n{\r\n    color: #FF0000;\r\n}" +
                    "\r\n.som\r\n{\r\n    border-top: #999999 2px solid;\r\n}\r\n.no\r\n{\r\n    cursor: pointer;\r\n}\r\n\r\n." +
                    "box\r\n{\r\n    padding-right: 2px;\r\n    padding-left: 2px;\r\n    padding-bottom: 2px;\r\n    ve" +
                    "rtical-align: top;\r\n    padding-top: 2px;\r\n    background-color: #E8E8E8;\r\n    border-left:" +
                    " #999999 1px solid;\r\n    border-right: #999999 1px solid;\r\n    border-top: #999999 1px soli" +
                    "d;\r\n    border-bottom: #999999 1px solid;\r\n}\r\n.borderbox\r\n{\r\n    border-left: #999999 1px" +
                    " solid;\r\n    border-right: #999999 1px solid;\r\n    border-top: #999999 1px solid;\r\n    bor" +
                    "der-bottom: #999999 1px solid;\r\n}\r\n.statbox\r\n{\r\n    vertical-align: top;\r\n    background-c" +
                    "olor: #F7F7F7;\r\n    border: 1px solid #E1E1E1;\r\n    padding: 1px;\r\n    margin-bottom: 4px;\r" +
                    "\n}\r\n.evbox\r\n{\r\n    vertical-align: top;\r\n    border-bottom: 1px solid #CCCCCC;\r\n    padding: 1px" +
                    ";\r\n    margin-bottom: 2px;\r\n}\r\n\r\n.boxg\r\n{\r\n    vertical-align: top;\r\n    background-color:" +
                    " #EDEDED;\r\n    border: 1px solid #E1E1E1;\r\n    padding: 1px;\r\n}\r\n\r\n.boxg2\r\n{\r\n    vertical" +
                    "-align: top;\r\n    background-color: #EDEDED;\r\n    border: 1px solid #E1E1E1;\r\n    padding" +
                    ": 0px;\r\n}\r\n\r\n.actionbox\r\n{\r\n    vertical-align: top;\r\n    background-color: #EDEDED;\r\n " +
                    "   border-bottom: 0px;\r\n    padding-left: 0px;\r\n    padding-bottom: 0px;\r\n    padding-top: " +
                    "0px;\r\n    padding-right: 0px;\r\n}\r\n\r\n.compbox\r\n{\r\n    vertical-align: top;\r\n    backgro" +
                    "und-color: #EDEDED;\r\n    border-bottom: 1px solid #E1E1E1;\r\n    padding-left: 0px;\r\n    pad" +
                    "ding-right: 0px;\r\n    padding-top: 0px;\r\n    padding-bottom: 0px;\r\n}\r\n.stipleft\r\n{\r\n   " +
                    " border-left: 1px dotted #E1E1E1;\r\n}\r\n\r\n.stippel\r\n{\r\n    border-bottom: 1px dotted #E1E1" +
                    "E1;\r\n}\r\n\r\n.stiptop\r\n{\r\n    border-top: 1px dotted #E1E1E1;\r\n}\r\n.evstippel\r\n{\r\n    border" +
                    "-bottom: 1px dotted #E1E1E1;\r\n    padding: 2px;\r\n}\r\n.boxg2\r\n{\r\n    vertical-align: top;" +
                    "\r\n    background-color: #EDEDED;\r\n    border: 1px solid #E1E1E1;\r\n    padding: 2px;\r\n}" +
                    "\r\n.boxl\r\n{\r\n    vertical-align: top;\r\n    border: 1px solid #E1E1E1;\r\n}\r\n.bluel\r\n{\r\n    " +
                    "border-bottom-width: 1px;\r\n    border-bottom-style: dotted;\r\n    border-bottom-color: #C6" +
                    "C6C6;\r\n}\r\n.priob\r\n{\r\n    padding-bottom: 2px;\r\n    padding-top: 2px;\r\n    border-bottom" +
                    ": #7ba9c9 1px solid;\r\n}\r\n.prio\r\n{\r\n    padding-bottom: 2px;\r\n    padding-top: 2px;\r\n    " +
                    "background-color: #edf2f5;\r\n    border-bottom: #7ba9c9 1px solid;\r\n}\r\n\r\n.stip\r\n{\r\n    bor" +
                    "der-left-width: 1px;\r\n    border-left-style: dotted;\r\n    border-left-color: #CCCCCC;\r\n}" +
                    "\r\n\r\n.prio1\r\n{\r\n    padding-bottom: 2px;\r\n    padding-top: 2px;\r\n    background-color: #FA" +
                    "D0C0;\r\n    border-bottom: #7ba9c9 1px solid;\r\n}\r\n.prio2\r\n{\r\n    padding-bottom: 2px;\r\n  " +
                    "  padding-top: 2px;\r\n    background-color: #FBDB9B;\r\n    border-bottom: #7ba9c9 1px solid;" +
                    "\r\n}\r\n.prio3\r\n{\r\n    padding-bottom: 2px;\r\n    padding-top: 2px;\r\n    background-color: #e" +
                    "df2f5;\r\n    border-bottom: #7ba9c9 1px solid;\r\n}\r\n\r\n\r\n.big\r\n{\r\n    font-size: 14px;\r\n}" +
                    "\r\n\r\n.picbox\r\n{\r\n    padding-right: 2px;\r\n    padding-left: 2px;\r\n    padding-bottom: 2px" +
                    ";\r\n    vertical-align: top;\r\n    padding-top: 2px;\r\n    background-color: #EEEEEE;\r\n    bo" +
                    "rder-left: #999999 1px solid;\r\n    border-right: #999999 1px solid;\r\n    border-top: #9999" +
                    "99 1px solid;\r\n    border-bottom: #999999 1px solid;\r\n    border-radius: 2px;\r\n}\r\n\r\n.norma" +
                    "ltext\r\n{\r\n    text-decoration: none;\r\n}\r\n\r\n.boxc\r\n{\r\n    padding-right: 2px;\r\n    padding" +
                    "-left: 2px;\r\n    padding-bottom: 3px;\r\n    padding-top: 3px;\r\n    background-color: #edf2f" +
                    "5;\r\n    border-bottom: #7ba9c9 1px solid;\r\n    border-top: #7ba9c9 1px solid;\r\n    color: #" +
                    "0066CC;\r\n    text-decoration: underline;\r\n}\r\n\r\n\r\n.bigt\r\n{\r\n    font-size: 12px;\r\n    co" +
                    "lor: #333333;\r\n    font-weight: bold;\r\n    font-family: Geneva, Arial, Helvetica, sans-seri" +
                    "f;\r\n}\r\n.grr\r\n{\r\n    font-size: 12px;\r\n    color: #333333;\r\n    font-weight: bold;\r\n    f" +
                    "ont-style: italic;\r\n    font-family: Geneva, Arial, Helvetica, sans-serif;\r\n    padding-lef" +
                    "t: 4px;\r\n}\r\n\r\n\r\n\r\n/* Links */\r\n\r\nA:link\r\n{\r\n    color: #0084B4;\r\n    text-decoration: " +
                    "none;\r\n}\r\n\r\nA:active\r\n{\r\n    color: #0084B4;\r\n    text-decoration: none;\r\n}\r\nA:visi" +
                    "ted\r\n{\r\n    color: #0084B4;\r\n    text-decoration: none;\r\n}\r\nA:hover\r\n{\r\n    color: #FF66" +
                    "00;\r\n    text-decoration: underline;\r\n}\r\n\r\nA.seltext\r\n{\r\n    color: #FF6600;\r\n}\r\n\r\nA.pi" +
                    "clink\r\n{\r\n    border-style: none;\r\n}\r\nA.piclink:hover\r\n{\r\n    border-style: none;\r\n}" +
                    "\r\nA.piclink:active\r\n{\r\n    border-style: none;\r\n}\r\nA.piclink:visited\r\n{\r\n    border-s" +
                    "tyle: none;\r\n}\r\n\r\nA.clicklink\r\n{\r\n    color: #333333;\r\n    text-decoration: none;\r\n}" +
                    "\r\nA.clicklink:hover\r\n{\r\n    text-decoration: underline;\r\n\tcolor: #FF6600;\r\n}\r\n\r\n\r\nA.c" +
                    "omphover\r\n{\r\n    color: #003399;\r\n    text-decoration: none;\r\n}\r\nA.comphover:hover" +
                    "\r\n{\r\n    text-decoration: underline;\r\n}\r\n\r\n\r\nA.redlink\r\n{\r\n    color: #FF0000;\r\n}\r\nA.r" +
                    "edlink:hover\r\n{\r\n    color: #FF0000;\r\n}\r\nA.redlink:active\r\n{\r\n    color: #FF0000;\r\n}" +
                    "\r\nA.redlink:visited\r\n{\r\n    color: #FF0000;\r\n}\r\n\r\nA.normaltextor\r\n{\r\n    color: #CCCCC" +
                    "C;\r\n}\r\nA.normaltextor:hover\r\n{\r\n    color: #FF3300;\r\n    text-decoration: underline;\r" +
                    "\n}\r\nA.normaltextor:visited\r\n{\r\n    color: #CCCCCC;\r\n}\r\n\r\n\r\n/*AutoComplete flyout */\r\n" +
                    "\r\n.autocomplete_completionListElement\r\n{\r\n    visibility: hidden;\r\n    margin: 0px;\r\n   " +
                    " background-color: #FFFFFF;\r\n    color: #333333;\r\n    border: #000000;\r\n    border-width:" +
                    " 1px;\r\n    border-style: solid;\r\n    cursor: default;\r\n    overflow: auto;\r\n    padding" +
                    ": 0px;\r\n    height: auto;\r\n    text-align: left;\r\n    list-style-type: none;\r\n}\r\n/* AutoCo" +
                    "mplete highlighted item */\r\n\r\n.autocomplete_highlightedListItem\r\n{\r\n    background-color:" +
                    " #5EAEFF;\r\n    font-size: 12px;\r\n    font-family: Arial, sans-serif;\r\n    color: #FFFFFF;" +
                    "\r\n    padding: 2px;\r\n    border-bottom: #CCCCCC 1px solid;\r\n    height: 34px;\r\n}\r\n/* Auto" +
                    "Complete item */\r\n\r\n.autocomplete_listItem\r\n{\r\n    font-size: 12px;\r\n    font-family: Ari" +
                    "al, sans-serif;\r\n    background-color: #FFFFFF;\r\n    color: #000000;\r\n    padding: 2px;\r\n " +
                    "   border-bottom: #CCCCCC 1px solid;\r\n    height: 34px;\r\n}\r\n\r\n/* Sortable tables */\r\ntabl" +
                    "e.sortable thead\r\n{\r\n    cursor: pointer;\r\n}\r\n.sortable\r\n{\r\n    font-size: 12px;\r\n}" +
                    "\r\n\r\n.sorttable_sorted\r\n{\r\n    color: #0000FF;\r\n}\r\n.sorttable_sorted_reverse\r\n{\r\n    color" +
                    ": #0000FF;\r\n}\r\n\r\n.sorttable_nosort\r\n{\r\n   border-left:0px  !important; \r\n}\r\n\r\n/* Forms " +
                    "*/\r\n\r\nFORM\r\n{\r\n    padding-right: 0px;\r\n    padding-left: 0px;\r\n    padding-bottom: 0px" +
                    ";\r\n    margin: 0px;\r\n    padding-top: 0px;\r\n}\r\n\r\n\r\n.ing\r\n{\r\n    background-color: #FFF" +
                    "FFF;\r\n    border-right: #CCCCCC 1px solid;\r\n    border-top: #CCCCCC 1px solid;\r\n    border" +
                    "-left: #CCCCCC 1px solid;\r\n    border-bottom: #CCCCCC 1px solid;\r\n    color: #333333;\r\n   " +
                    " width: 360px;\r\n    height: 190px;\r\n}\r\n\r\n.ing2\r\n{\r\n    background-color: #FFFFFF;\r\n    " +
                    "border-right: #CCCCCC 1px solid;\r\n    border-top: #CCCCCC 1px solid;\r\n    border-left: #CC" +
                    "CCCC 1px solid;\r\n    border-bottom: #CCCCCC 1px solid;\r\n    color: #333333;\r\n    width: 3" +
                    "60px;\r\n    height: 190px;\r\n}\r\n\r\n\r\n.searchback\r\n{\r\n    border-right: 0px hidden;\r\n    bo" +
                    "rder-top: 0px hidden;\r\n    border-left: 0px hidden;\r\n    border-bottom: 0px hidden;\r\n    w" +
                    "idth: 300px;\r\n    height: 18px;\r\n    padding-left: 4px;\r\n    color: #333333;\r\n    font-f" +
                    "amily: arial, sans-serif;\r\n}\r\n\r\n\r\n.mybutton\r\n{\r\n    color: #000033;\r\n    font-family:" +
                    " tahoma, verdana, Helvetica, sans-serif;\r\n    text-align: center;\r\n    font-size: 10px;\r\n" +
                    "    font-weight: normal;\r\n    border: 1px double #cccccc;\r\n    width: auto;\r\n    backgro" +
                    "und: url(../images/button_bg.png) repeat-x;\r\n    padding: 0px 5px;\r\n    line-height: 18p" +
                    "x;\r\n    line-height: 16px;\r\n    height: 22px;\r\n    margin: 1px;\r\n}\r\n\r\n.scanbutton\r\n{\r\n" +
                    "    color: #000033;\r\n    font-family: arial,tahoma verdana, Helvetica, sans-serif;\r\n    tex" +
                    "t-align: center;\r\n    font-size: 10px;\r\n    font-weight: normal;\r\n    border: 1px doubl" +
                    "e #cccccc;\r\n    width: auto;\r\n    background: url(../images/button_bg.png) repeat-x;\r\n    h" +
                    "eight: 16px;\r\n    margin: 0px;\r\n}\r\n\r\n.mybuttondel\r\n{\r\n    color: #000033;\r\n    font-famil" +
                    "y: tahoma, verdana, Helvetica, sans-serif;\r\n    text-align: center;\r\n    font-size: 10p" +
                    "x;\r\n    font-weight: normal;\r\n    color: #FF0000;\r\n    border: 1px double #FF0000;\r\n    w" +
                    "idth: auto;\r\n    background: url(../images/button_bg.png) repeat-x;\r\n    padding: 0px 5px;" +
                    "\r\n    line-height: 18px;\r\n    line-height: 16px;\r\n    height: 22px;\r\n    margin: 1px;\r\n" +
                    "}\r\n\r\n.mhead\r\n{\r\n    background-image: url(../images/header.png);\r\n    color: #333333;\r\n" +
                    "    font-weight: bold;\r\n    font-family: Geneva, Arial, Helvetica, sans-serif;\r\n    padding" +
                    "-left: 6px;\r\n    height: 23px;\r\n}\r\n.compback\r\n{\r\n    background-image: url(../images/gr" +
                    "b.jpg);\r\n    background-repeat: repeat-x;\r\n}\r\n.mcontent0\r\n{\r\n    background-color: #FFFFFF" +
                    ";\r\n    padding: 0px;\r\n}\r\n\r\n.mcontent\r\n{\r\n    background-color: #FFFFFF;\r\n    padding: 1" +
                    "px;\r\n}\r\n.mcontentpc\r\n{\r\n    background-color: #FFFFFF;\r\n    padding: 2px;\r\n}\r\n.Footer A" +
                    "\r\n{\r\n    color: #e5ebf0;\r\n}\r\n\r\n.compmenu\r\n{\r\n    padding-left: 2px;\r\n    height: 23px;" +
                    "\r\n    background-image: url(../images/bgtop.png);\r\n}\r\n\r\n.compmenu2\r\n{\r\n    vertical-ali" +
                    "gn: top;\r\n    padding-left: 2px;\r\n    height: 23px;\r\n    background-image: url(../images/" +
                    "bgtop.png);\r\n    background-position: bottom;\r\n}\r\n\r\n.softmenu\r\n{\r\n    padding-left: 2px;" +
                    "\r\n    height: 23px;\r\n    background-image: url(../images/bgtop.png);\r\n}\r\n\r\n\r\n/* calendar ico" +
                    "n */\r\nimg.tcalIcon\r\n{\r\n    cursor: pointer;\r\n    margin-left: 1px;\r\n    vertical-align: mi" +
                    "ddle;\r\n}\r\n/* calendar container element */\r\ndiv#tcal\r\n{\r\n    position: absolute;\r\n    visi" +
                    "bility: hidden;\r\n    z-index: 100;\r\n    width: 158px;\r\n    padding: 2px 0 0 0;\r\n}\r\n/* all " +
                    "tables in calendar */\r\ndiv#tcal table\r\n{\r\n    width: 100%;\r\n    border: 1px solid silver;" +
                    "\r\n    border-collapse: collapse;\r\n    background-color: white;\r\n}\r\n/* navigation table */" +
                    "\r\ndiv#tcal table.ctrl\r\n{\r\n    border-bottom: 0;\r\n}\r\n/* navigation buttons */\r\ndiv#tcal table" +
                    ".ctrl td\r\n{\r\n    width: 15px;\r\n    height: 20px;\r\n}\r\n/* month year header */\r\ndiv#tcal table" +
                    ".ctrl th\r\n{\r\n    background-color: white;\r\n    color: black;\r\n    border: 0;\r\n}\r\n/* week day" +
                    "s header */\r\ndiv#tcal th\r\n{\r\n    border: 1px solid silver;\r\n    border-collapse: collapse;" +
                    "\r\n    text-align: center;\r\n    padding: 3px 0;\r\n    font-family: tahoma, verdana, arial;\r" +
                    "\n    background-color: gray;\r\n    color: white;\r\n}\r\n/* date cells */\r\ndiv#tcal td\r\n{\r\n    " +
                    "border: 0;\r\n    border-collapse: collapse;\r\n    text-align: center;\r\n    padding: 2px 0;" +
                    "\r\n    font-family: tahoma, verdana, arial;\r\n    width: 22px;\r\n    cursor: pointer;\r\n}" +
                    "\r\n/* date highlight\r\n   in case of conflicting settings order here determines the priorit" +
                    "y from least to most important */\r\ndiv#tcal td.othermonth\r\n{\r\n    color: silver;\r\n}\r\ndiv" +
                    "#tcal td.weekend\r\n{\r\n    background-color: #ACD6F5;\r\n}\r\ndiv#tcal td.today\r\n{\r\n    border" +
                    ": 1px solid red;\r\n}\r\ndiv#tcal td.selected\r\n{\r\n    background-color: #FFB3BE;\r\n}\r\n/* iframe" +
                    " element used to suppress windowed controls in IE5/6 */\r\niframe#tcalIF\r\n{\r\n    position: ab" +
                    "solute;\r\n    visibility: hidden;\r\n    z-index: 98;\r\n    border: 0;\r\n}\r\n/* transparent s" +
                    "hadow */\r\ndiv#tcalShade\r\n{\r\n    position: absolute;\r\n    visibility: hidden;\r\n    z-inde" +
                    "x: 99;\r\n}\r\ndiv#tcalShade table\r\n{\r\n    border: 0;\r\n    border-collapse: collapse;\r\n    " +
                    "width: 100%;\r\n}\r\ndiv#tcalShade table td\r\n{\r\n    border: 0;\r\n    border-collapse: collapse" +
                    ";\r\n    padding: 0;\r\n}\r\n\r\n/*\r\nthe parent element of an autosuggest input should have a relative" +
                    " position\r\n*/\r\n.asholder\r\n{\r\n    position: relative;\r\n}\r\n\r\ndiv.ajlist\r\n{\r\n    z-index" +
                    ": 9999;\r\n    position: fixed;\r\n    padding: 0 0 0 0;\r\n    background-color: #ffffff;\r\n " +
                    "   width: 340px;\r\n    ");
            // Modernized UI only: the autosuggest container gets 6px rounded corners. In the
            // legacy UI nothing is added, the corners stay square, and the next write closes the
            // rule either way.
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled()) {
                // The leading CR LF and indentation only lay out the text; CSS ignores the
                // whitespace.
                __w.Write("\r\n        border-radius: 6px;\r\n    ");
            }
            // Closes div.ajlist, then opens 'div.ajlist ul' and leaves it open after its 340px
            // width. That width matches the container, so the list fills it exactly.
            __w.Write("\r\n}\r\n\r\n\r\ndiv.ajlist ul\r\n{\r\n    list-style: none;\r\n    margin: 0 0 0px 0;\r\n    padding" +
                    ": 0;\r\n    overflow: hidden;\r\n    background-color: #ffffff;\r\n    border: solid 1px #ccc;" +
                    "\r\n    width: 340px;\r\n    ");
            // Modernized list: a border coloured from --global-neutral-30, a wide soft shadow and
            // 6px corners. These come after the legacy 'border: solid 1px #ccc' in the same rule,
            // so they override it by source order. If a var() custom property is undeclared and
            // has no fallback, the property falls back to its inherited or initial value, not to
            // the earlier #ccc declaration.
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled()) {
                // The 100px shadow blur with a 4px drop spreads a faint halo well beyond the 340px
                // box.
                __w.Write("\r\n        border: 1px solid var(--global-neutral-30);\r\n        box-shadow: 0px 4px 100px" +
                        " rgba(176, 178, 181, 0.5);\r\n        border-radius: 6px;\r\n    ");
            }
            // Closes the ul rule and opens 'div.ajlist ul li', leaving it open after text-align.
            // The bottom border is left to the branch below, and because exactly one of its two
            // arms writes a border-bottom, every list item always gets one.
            __w.Write("\r\n}\r\n\r\ndiv.ajlist ul li\r\n{\r\n    color: #000000;\r\n    padding: 0;\r\n    text-align: le" +
                    "ft;\r\n    ");
            // Modernized items are separated by a neutral custom-property line.
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled()) {
                // Same caveat as the list border: the value comes only from --global-neutral-30.
                __w.Write("\r\n        border-bottom: 1px solid var(--global-neutral-30);\r\n    ");
            }
            else {
                // Legacy items are separated by a fixed light-blue 1px line.
                __w.Write("\r\n        border-bottom: 1px solid #A6C2FF;\r\n    ");
            }
            // Closes the li rule and opens the rule for the link inside it. 'display: block' makes
            // the whole row clickable, and 'position: relative' gives absolutely positioned
            // children a reference box.
            __w.Write("\r\n}\r\n\r\ndiv.ajlist ul li a\r\n{\r\n    color: #ff0000;\r\n    display: block;\r\n    text-decora" +
                    "tion: none;\r\n    background-color: transparent;\r\n    position: relative;\r\n    ");
            // Modernized links get 6px vertical and 24px horizontal padding. Inside the 340px list
            // that leaves 340 - 2 × 24 = 292px for the text.
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled()) {
                // The vertical 6px padding sets the row height together with the line height.
                __w.Write("\r\n        padding: 6px 24px;\r\n    ");
            }
            else {
                // Legacy links get 1px padding and width 100%. Under the default content-box
                // sizing the link is 2px wider than its item, and the ul's overflow:hidden clips
                // that extra width.
                __w.Write("\r\n        padding: 1px;\r\n        width: 100%;\r\n    ");
            }
            // Closes the link rule. The next text is a hover rule wrapped in a CSS comment, so
            // browsers ignore it. It then opens 'div.ajlist table' with the legacy font and colour
            // and leaves it open.
            __w.Write("\r\n}\r\n\r\n/* This is for inactive item kept under cursor and moving the selection\r\nu" +
                    "sing arrow keys \r\ndiv.ajlist ul li a:hover\r\n{\r\n\tcolor: white;\r\n\tbackground-color: #999" +
                    "999;\r\n}*/\r\n/* specify the font and default color of list item */\r\ndiv.ajlist table\r\n{\r" +
                    "\n    color: #333333;\r\n    font-family: Arial, sans-serif;\r\n    ");
            // Modernized tables get a second font-family and colour written after the legacy ones
            // in the same rule, so these win by source order. The Inter font applies only if the
            // browser can find or load it; otherwise the browser falls back to its default font.
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled()) {
                // font-weight 400 and normal style override any bold or italic the table would
                // otherwise inherit.
                __w.Write("\r\n        font-family: \'Inter\';\r\n        font-style: normal;\r\n        font-weight: 400" +
                        ";\r\n        color: var(--global-neutral-100);\r\n    ");
            }
            // Closes the table rule. The highlight for the selected item comes only from the
            // branch that follows; no rule is open at this point.
            __w.Write("\r\n}\r\n\r\n/* This is the class to highlight the selected item */\r\n\r\n");
            // Modernized: the highlight is a background on the li itself. A div nested in an item
            // is cut off with an ellipsis at 270px, which needs overflow:hidden together with
            // text-overflow to take effect.
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled()) {
                // The 270px cap is less than the 292px text width that the 24px link padding
                // leaves, so truncated text stops 22px short of the right padding.
                __w.Write("\r\n    div.ajlist ul li.as_highlight\r\n    {\r\n        background-color: var(--global-neu" +
                        "tral-20);\r\n    }\r\n    div.ajlist ul li div\r\n    {\r\n        text-overflow: ellipsis;" +
                        "\r\n        overflow: hidden;\r\n        max-width: 270px;\r\n    }\r\n");
            }
            else {
                // Legacy: the highlight is applied to the table inside the highlighted li, with
                // white text on mid grey, rather than to the li.
                __w.Write("\r\n    div.ajlist ul li.as_highlight table\r\n    {\r\n        color: white;\r\n        backgro" +
                        "und-color: #999999;\r\n    }\r\n");
            }
            // Shared rules: matched text (em) is bold and underlined, then the #load popup, #ac
            // and the arrow tooltip family. Each arrow class draws two zero-size pseudo-element
            // triangles. ::before has an 8px border in the outline grey and ::after a 7px border
            // in white, and each is pulled back by its own width through a negative margin so both
            // centre on one point. The grey triangle, 1px larger, shows as the outline. The chunk
            // ends fully closed after the .bluebtn hover rule.
            __w.Write("\r\n\r\n/* This is the class to specify the highlight of selection */\r\ndiv.ajlist table" +
                    " tr td em\r\n{\r\n    font-weight: bold;\r\n    text-decoration: underline;\r\n    color: #0000" +
                    "00;\r\n    font-style: normal;\r\n}\r\n\r\ndiv.ajlist table tr td small\r\n{\r\n    font-size: 11px;" +
                    "\r\n}\r\n\r\na.darkBlueText {\r\n    color: #003399;\r\n}\r\n\r\nA.popup\r\n{\r\n    color: #003399" +
                    ";\r\n    text-decoration: none;\r\n}\r\n\r\nA.popup:hover\r\n{\r\n    text-decoration: underline" +
                    ";\r\n}\r\n\r\n#load\r\n{\r\n    border:1px solid #ccc;\r\n\toverflow:visible;\r\n\twidth:420px;\r\n\tp" +
                    "osition:fixed;\r\n\tdisplay:none;\r\n\tz-index: 99999;\r\n\tpadding:0px;\r\n    position: fixed;\r\n" +
                    "    background: #FFFFFF;\r\n    box-shadow: 0px 4px 16px rgba(0, 0, 0, 0.2);\r\n    border-radius: 4px;\r\n}\r\n\r" +
                    "\n\r\n#ac\r\n{\r\n    padding: 0px;\r\n}\r\n\r\n.topLeftArrow {\r\n\tposition: relative;\r\n\tbackground: #f" +
                    "fffff;\r\n\tborder: 1px solid #ADADAD;\r\n}\r\n\r\n.topLeftArrow:after, .topLeftArrow:before {\r\n\tb" +
                    "ottom: 100%;\r\n\tleft: 35px;\r\n\tborder: solid transparent;\r\n\tcontent: \" \";\r\n\theight: 0;\r\n\twi" +
                    "dth: 0;\r\n\tposition: absolute;\r\n\tpointer-events: none;\r\n}\r\n\r\n.topLeftArrow:after {\r\n\tborde" +
                    "r-color: rgba(255, 255, 255, 0);\r\n\tborder-bottom-color: #ffffff;\r\n\tborder-width: 7px;\r\n\t" +
                    "margin-left: -7px;\r\n}\r\n\r\n.topLeftArrow:before {\r\n\tborder-color: rgba(0, 0, 0, 0);\r\n\tborde" +
                    "r-bottom-color: #ADADAD;\r\n\tborder-width: 8px;\r\n\tmargin-left: -8px;\r\n}\r\n\r\n.rightTopArrow {\r" +
                    "\n\tposition: relative;\r\n\tbackground: #ffffff;\r\n\tborder: 1px solid #ADADAD;\r\n}\r\n.rightTopAr" +
                    "row:after, .rightTopArrow:before {\r\n\tleft: 100%;\r\n\ttop: 29px;\r\n\tborder: solid transparen" +
                    "t;\r\n\tcontent: \" \";\r\n\theight: 0;\r\n\twidth: 0;\r\n\tposition: absolute;\r\n\tpointer-events: none" +
                    ";\r\n}\r\n\r\n.rightTopArrow:after {\r\n\tborder-color: rgba(255, 255, 255, 0);\r\n\tborder-left-colo" +
                    "r: #FFFFFF;\r\n\tborder-width: 7px;\r\n\tmargin-top: -7px;\r\n}\r\n.rightTopArrow:before {\r\n\tborder" +
                    "-color: rgba(0, 0, 0, 0);\r\n\tborder-left-color: #ADADAD;\r\n\tborder-width: 8px;\r\n\tmargin-top" +
                    ": -8px;\r\n}\r\n\r\n.bottomLeftArrow {\r\n\tposition: relative;\r\n\tbackground: #ffffff;\r\n\tborder:" +
                    " 1px solid #ADADAD\r\n}\r\n.bottomLeftArrow:after, .botttomLeftArrow:before {\r\n\ttop: 100%;\r\n\tl" +
                    "eft: 35px;\r\n\tborder: solid transparent;\r\n\tcontent: \" \";\r\n\theight: 0;\r\n\twidth: 0;\r\n\tposit" +
                    "ion: absolute;\r\n\tpointer-events: none;\r\n}\r\n\r\n.bottomLeftArrow:after {\r\n\tborder-color: rgb" +
                    "a(255, 255, 255, 0);\r\n\tborder-top-color: #ffffff;\r\n\tborder-width: 7px;\r\n\tmargin-left: -7px" +
                    ";\r\n}\r\n.bottomLeftArrow:before {\r\n\tborder-color: rgba(0, 0, 0, 0);\r\n\tborder-top-color: #A" +
                    "DADAD;\r\n\tborder-width: 8px;\r\n\tmargin-left: -8px;\r\n}\r\n\r\n.leftTopArrow {\r\n\tposition: relati" +
                    "ve;\r\n\tbackground: #ffffff;\r\n\tborder: 1px solid #ADADAD;\r\n}\r\n.leftTopArrow:after, .leftTo" +
                    "pArrow:before {\r\n\tright: 100%;\r\n\ttop: 29px;\r\n\tborder: solid transparent;\r\n\tcontent: \" \";\r" +
                    "\n\theight: 0;\r\n\twidth: 0;\r\n\tposition: absolute;\r\n\tpointer-events: none;\r\n}\r\n\r\n.leftTopAr" +
                    "row:after {\r\n\tborder-color: rgba(255, 255, 255, 0);\r\n\tborder-right-color: #ffffff;\r\n\tbord" +
                    "er-width: 7px;\r\n\tmargin-top: -7px;\r\n}\r\n.leftTopArrow:before {\r\n\tborder-color: rgba(0, 0, 0" +
                    ", 0);\r\n\tborder-right-color: #ADADAD;\r\n\tborder-width: 8px;\r\n\tmargin-top: -8px;\r\n}\r\n\r\n\r" +
                    "\n\r\n\r\n.topRightArrow {\r\n\tposition: relative;\r\n\tbackground: #ffffff;\r\n\tborder: 1px solid " +
                    "#ADADAD;\r\n}\r\n\r\n.topRightArrow:after, .topRightArrow:before {\r\n\tbottom: 100%;\r\n\tleft: 3" +
                    "50px;\r\n\tborder: solid transparent;\r\n\tcontent: \" \";\r\n\theight: 0;\r\n\twidth: 0;\r\n\tposition:" +
                    " absolute;\r\n\tpointer-events: none;\r\n}\r\n\r\n.topRightArrow:after {\r\n\tborder-color: rgba(25" +
                    "5, 255, 255, 0);\r\n\tborder-bottom-color: #ffffff;\r\n\tborder-width: 7px;\r\n\tmargin-left: -7px" +
                    ";\r\n}\r\n\r\n.topRightArrow:before {\r\n\tborder-color: rgba(0, 0, 0, 0);\r\n\tborder-bottom-color:" +
                    " #ADADAD;\r\n\tborder-width: 8px;\r\n\tmargin-left: -8px;\r\n}\r\n\r\n.topRightArrow:after, .topRigh" +
                    "tArrow:before {\r\n\tbottom: 100%;\r\n\tleft: 350px;\r\n\tborder: solid transparent;\r\n\tcontent: " +
                    "\" \";\r\n\theight: 0;\r\n\twidth: 0;\r\n\tposition: absolute;\r\n\tpointer-events: none;\r\n}\r\n\r\n.topRig" +
                    "htArrow:after {\r\n\tborder-color: rgba(255, 255, 255, 0);\r\n\tborder-bottom-color: #ffffff;\r\n\t" +
                    "border-width: 7px;\r\n\tmargin-left: -7px;\r\n}\r\n\r\n.topRightArrow:before {\r\n\tborder-color: rg" +
                    "ba(0, 0, 0, 0);\r\n\tborder-bottom-color: #ADADAD;\r\n\tborder-width: 8px;\r\n\tmargin-left: -8px;\r" +
                    "\n}\r\n\r\n.topMiddleArrow {\r\n\tposition: relative;\r\n\tbackground: #ffffff;\r\n\tborder: 1px solid #A" +
                    "DADAD;\r\n}\r\n\r\n.topMiddleArrow:after, .topMiddleArrow:before {\r\n\tbottom: 100%;\r\n\tleft: 219p" +
                    "x;\r\n\tborder: solid transparent;\r\n\tcontent: \" \";\r\n\theight: 0;\r\n\twidth: 0;\r\n\tposition: ab" +
                    "solute;\r\n\tpointer-events: none;\r\n}\r\n\r\n.topMiddleArrow:after {\r\n\tborder-color: rgba(255, 2" +
                    "55, 255, 0);\r\n\tborder-bottom-color: #ffffff;\r\n\tborder-width: 7px;\r\n\tmargin-left: -7px;\r\n" +
                    "}\r\n\r\n.topMiddleArrow:before {\r\n\tborder-color: rgba(0, 0, 0, 0);\r\n\tborder-bottom-color: #AD" +
                    "ADAD;\r\n\tborder-width: 8px;\r\n\tmargin-left: -8px;\r\n}\r\n\r\n.rightBottomArrow {\r\n\tposition: re" +
                    "lative;\r\n\tbackground: #ffffff;\r\n\tborder: 1px solid #ADADAD;\r\n}\r\n.rightBottomArrow:after," +
                    " .rightBottomArrow:before {\r\n\tleft: 100%;\r\n\ttop: 142px;\r\n\tborder: solid transparent;\r\n\t" +
                    "content: \" \";\r\n\theight: 0;\r\n\twidth: 0;\r\n\tposition: absolute;\r\n\tpointer-events: none;\r\n}" +
                    "\r\n\r\n.rightBottomArrow:after {\r\n\tborder-color: rgba(255, 255, 255, 0);\r\n\tborder-left-color" +
                    ": #FFFFFF;\r\n\tborder-width: 7px;\r\n\tmargin-top: -7px;\r\n}\r\n.rightBottomArrow:before {\r\n\tbo" +
                    "rder-color: rgba(0, 0, 0, 0);\r\n\tborder-left-color: #ADADAD;\r\n\tborder-width: 8px;\r\n\tmargin" +
                    "-top: -8px;\r\n}\r\n\r\n.botttomRightArrow {\r\n\tposition: relative;\r\n\tbackground: #ffffff;\r\n\tbo" +
                    "rder: 1px solid #ADADAD\r\n}\r\n.botttomRightArrow:after, .botttomRightArrow:before {\r\n\ttop: 1" +
                    "00%;\r\n\tleft: 350px;\r\n\tborder: solid transparent;\r\n\tcontent: \" \";\r\n\theight: 0;\r\n\twidth: 0" +
                    ";\r\n\tposition: absolute;\r\n\tpointer-events: none;\r\n}\r\n\r\n.botttomRightArrow:after {\r\n\tbord" +
                    "er-color: rgba(255, 255, 255, 0);\r\n\tborder-top-color: #ffffff;\r\n\tborder-width: 7px;\r\n\tmar" +
                    "gin-left: -7px;\r\n}\r\n.botttomRightArrow:before {\r\n\tborder-color: rgba(0, 0, 0, 0);\r\n\tborder" +
                    "-top-color: #ADADAD;\r\n\tborder-width: 8px;\r\n\tmargin-left: -8px;\r\n}\r\n\r\n.leftBottomArrow {\r" +
                    "\n\tposition: relative;\r\n\tbackground: #ffffff;\r\n\tborder: 1px solid #ADADAD;\r\n}\r\n.leftBotto" +
                    "mArrow:after, .leftBottomArrow:before {\r\n\tright: 100%;\r\n\ttop: 94%;\r\n\tborder: solid trans" +
                    "parent;\r\n\tcontent: \" \";\r\n\theight: 0;\r\n\twidth: 0;\r\n\tposition: absolute;\r\n\tpointer-events:" +
                    " none;\r\n}\r\n\r\n.leftBottomArrow:after {\r\n\tborder-color: rgba(255, 255, 255, 0);\r\n\tborder-ri" +
                    "ght-color: #ffffff;\r\n\tborder-width: 7px;\r\n\tmargin-top: -7px;\r\n}\r\n.leftBottomArrow:before" +
                    " {\r\n\tborder-color: rgba(0, 0, 0, 0);\r\n\tborder-right-color: #ADADAD;\r\n\tborder-width: 8px;" +
                    "\r\n\tmargin-top: -8px;\r\n}\r\n\r\n.rbblue\r\n{\r\n    left: 420px;\r\n    bottom: 15px;\r\n    backgr" +
                    "ound: url(../images/rarrowblue.png);\r\n}\r\n\r\n.pageHeader\r\n{\r\n    margin-left: auto;\r\n   " +
                    " margin-right: auto;\r\n    width: 100%;\r\n}\r\n\r\n.editpanel\r\n{\r\n    padding-bottom: 4px;\r" +
                    "\n    margin-bottom: 2px;\r\n    border-width: 1px;\r\n    border-bottom-color: #C0C0C0;\r\n    bo" +
                    "rder-bottom-style: dotted;\r\n}\r\n\r\n\r\n.column\r\n{\r\n    margin: 0px;\r\n    padding: 0px;\r\n   " +
                    " border: 0px;\r\n    min-height: 200px;\r\n}\r\n\r\n.shad\r\n{\r\n    background: url(\"../images/shad" +
                    "ow2.png\") no-repeat scroll left bottom transparent;\r\n    border: 0 none;\r\n    width: 100%" +
                    ";\r\n    height: 7px;\r\n    overflow: hidden;\r\n}\r\n.shad2\r\n{\r\n    background: url(\"../image" +
                    "s/shadow2.png\") no-repeat scroll right bottom transparent;\r\n    border: 0 none;\r\n    width" +
                    ": 100%;\r\n    height: 7px;\r\n    overflow: hidden;\r\n}\r\n\r\n.column .dragbox\r\n{\r\n    padding" +
                    ": 6px 4px 0px 4px;\r\n    margin: 0px;\r\n}\r\n\r\n.dragbox-content\r\n{\r\n    background: #fff;\r\n " +
                    "   min-height: 20px;\r\n    margin: 0px;\r\n    padding: 4px;\r\n    font-size: 12px;\r\n    lin" +
                    "e-height: 1.5em;\r\n}\r\n.column div.placeholder\r\n{\r\n    background: #f0f0f0;\r\n    border: 3p" +
                    "x dashed #2175bc;\r\n    min-height: 100px;\r\n    list-style-type: none;\r\n}\r\n\r\n.portlet-header" +
                    "\r\n{\r\n    margin: 0.2em;\r\n    padding-bottom: 4px;\r\n    padding-left: 0.2em;\r\n}\r\n.portlet-he" +
                    "ader .ui-icon\r\n{\r\n    float: right;\r\n}\r\n.ui-sortable-placeholder\r\n{\r\n    border: 1px dotte" +
                    "d black;\r\n    visibility: visible !important;\r\n    height: 50px !important;\r\n}\r\n.ui-sortab" +
                    "le-placeholder *\r\n{\r\n    visibility: hidden;\r\n}\r\n\r\n.hide\r\n{\r\n    display: none;\r\n}\r\n#but" +
                    "ton\r\n{\r\n    width: 10em;\r\n    border-right: 1px solid #000;\r\n    padding: 0 0 1em 0;\r\n    " +
                    "margin-bottom: 1em;\r\n    font-family: \'Trebuchet MS\' , \'Lucida Grande\' , Verdana, Arial, sans" +
                    "-serif;\r\n    background-color: #90bade;\r\n    color: #333;\r\n}\r\n\r\n#button ul\r\n{\r\n    list-s" +
                    "tyle: none;\r\n    margin: 0;\r\n    padding: 0;\r\n    border: none;\r\n}\r\n\r\n#button li\r\n{\r\n    b" +
                    "order-bottom: 1px solid #90bade;\r\n    margin: 0;\r\n    list-style: none;\r\n    list-style-i" +
                    "mage: none;\r\n}\r\n\r\n#button li a\r\n{\r\n    display: block;\r\n    padding: 5px 5px 5px 0.5em;" +
                    "\r\n    border-left: 10px solid #1958b7;\r\n    border-right: 10px solid #508fc4;\r\n    backgr" +
                    "ound-color: #2175bc;\r\n    color: #fff;\r\n    text-decoration: none;\r\n    width: 100%;\r\n   " +
                    " cursor: move;\r\n}\r\n\r\nhtml > body #button li a\r\n{\r\n    width: auto;\r\n}\r\n#button li a:h" +
                    "over\r\n{\r\n    border-left: 10px solid #1c64d1;\r\n    border-right: 10px solid #5ba3e0;\r\n  " +
                    "  background-color: #2586d7;\r\n    color: #fff;\r\n}\r\n#button li a.selected\r\n{\r\n    border-" +
                    "left: 10px solid #1c64d1;\r\n    border-right: 10px solid #5ba3e0;\r\n    background-color: #2" +
                    "586d7;\r\n    color: #fff;\r\n}\r\n.ui-icon-arrow-4\r\n{\r\n    cursor: move;\r\n}\r\n.ui-icon-minust" +
                    "hick, .ui-icon-close, .ui-icon-pencil\r\n{\r\n    cursor: pointer;\r\n}\r\n\r\n.button\r\n{\r\n    m" +
                    "argin: 0;\r\n    list-style: none;\r\n    list-style-image: none;\r\n    min-height: 10px;\r\n}\r" +
                    "\n\r\n.button a\r\n{\r\n    display: block;\r\n    padding: 5px 5px 5px 0.5em;\r\n    border-left: 1" +
                    "0px solid #1958b7;\r\n    border-right: 10px solid #508fc4;\r\n    background-color: #2175bc;" +
                    "\r\n    color: #fff;\r\n    text-decoration: none;\r\n    width: 100px;\r\n    cursor: move;\r\n   " +
                    " min-height: 10px;\r\n}\r\n.column .placeholder .button\r\n{\r\n    height: 100px;\r\n}\r\n.clear" +
                    "\r\n{\r\n    clear: both;\r\n}\r\n\r\n.bluebtn {\r\n  background: -moz-linear-gradient(center top , #" +
                    "73AEC9 0pt, #73AEC9 1px, #338AB0 1px, #0571A6 100%) repeat scroll 0 0 transparent;\r\n  border-" +
                    "color: #045A8B;\r\n  color: #FFFFFF !important;\r\n  border-radius: 3px 3px 3px 3px;\r\n  border" +
                    "-style: solid;\r\n  border-width: 1px;\r\n  cursor: pointer;\r\n  font-size: 12px;\r\n  line-hei" +
                    "ght: 1.35;\r\n  margin: 0;\r\n  overflow: visible;\r\n  padding: 3px 10px 2px;\r\n  vertical-ali" +
                    "gn: top;\r\n  width: auto;\r\n}\r\n\r\na.bluebtn:hover {\r\n  text-decoration:none;\r\n}\r\n\r\n.bluebtn:hov" +
                    "er {\r\n    background: -moz-linear-gradient(center top , #69A0B6 0pt, #69A0B6 1px, #277696 1p" +
                    "x, #04608E 100%) repeat scroll 0 0 transparent;\r\n    border-color: #004A73;\r\n}\r\n\r\n");
            // Legacy UI only: .navmenu, .maindropdown, .menubox and .menutopbox get their rules
            // here. In the modernized UI this sheet gives those classes no styles at all.
            if (!LS.Utility.ApplicationProperties.IsUiModernizationEnabled()) {
                // The drop-down .menubox is fixed-position and hidden (display:none) at z-index
                // 2000, above the z-index 1000 of its .maindropdown trigger. It stays hidden until
                // something else changes its display.
                __w.Write("\r\n    .navmenu\r\n    {\r\n\t    list-style-type: none;\r\n\t    width:100%;\r\n\t    display: " +
                        "block;\r\n\t    outline: 0 none;\r\n\t    padding: 0;\r\n\t    margin-top: 0px;\r\n\t    positio" +
                        "n:relative;\r\n    }\r\n\r\n    .maindropdown\r\n    {\r\n\t    line-height: 32px;\r\n\t    floa" +
                        "t: left;\r\n\t    margin: 0px;\r\n\t    display: block;\r\n\t    padding-left:0px;\r\n\t    padd" +
                        "ing-right:0px;\r\n\t    position:relative;\r\n\t    z-index:1000;\r\n    }\r\n\r\n    .maindrop" +
                        "down .wspan\r\n    {\r\n        color:#CCC;\r\n        padding-left:10px;\r\n\t    padding-r" +
                        "ight:10px;\r\n    }\r\n\r\n    .maindropdown .wspan:hover\r\n    {\r\n        text-decoration: " +
                        "underline;\r\n        color:#FFF;\r\n    }\r\n\r\n    .menubox\r\n    {\r\n\t    line-height: 1" +
                        "6px;\r\n\t    display: none;\r\n\t    position: fixed;\r\n\t    z-index:2000;\r\n        backgr" +
                        "ound: url(\"../images/transparantgr.png\") repeat scroll left top transparent;\r\n        b" +
                        "order: 0 none;\r\n        border-radius: 0px 0px 5px 5px;\r\n        outline: 0 none;\r\n     " +
                        "   padding: 8px;\r\n        overflow: hidden;\r\n        top: 0;\r\n    }\r\n\r\n    .menutopbox\r" +
                        "\n    {\r\n        padding-left: 6px;\r\n        height: 20px;\r\n        background-image: ur" +
                        "l(../images/bgtop.png);\r\n\t    border-bottom:1px solid #CCCCCC;\r\n\t    vertical-align:mid" +
                        "dle;\r\n\t    line-height:20px;\r\n    }\r\n");
            }
            // Unconditional again: asset-group and attachment chips, the .btn family (gradient at
            // rest, darker on hover, an inset shadow when active, 65% opacity when disabled),
            // configuration index and credential tables, and explanation boxes. The chunk stops
            // inside 'form.frmConfigPopup input[type="text"] {', and the next write finishes that
            // rule.
            __w.Write("\r\n\r\n.assetgroup\r\n{   background-color: #EDF2F5;\r\n    border: 1px solid #7BA9C9;\r\n    " +
                    "font-size: 12px;\r\n    padding: 2px 6px 2px 4px;\r\n\tborder-radius: 3px 3px 3px 3px;\r\n\tmargin" +
                    "-left:6px;\r\n\tmargin-top:4px;\r\n\tmargin-bottom:4px;\r\n}\r\n\r\n.attach\r\n{   background-color" +
                    ": #EDF2F5;\r\n    border: 1px solid #B1C6F5;\r\n    font-size: 12px;\r\n    padding: 2px 4px 0px " +
                    "3px;\r\n\tborder-radius: 3px 3px 3px 3px;\r\n\tmargin-left:6px;\r\n\tmargin-top:4px;\r\n\tmargin-bo" +
                    "ttom:4px;\r\n\theight: 20px; \r\n\tfloat: left;\r\n\tcolor: #000000;\t\r\n\tfont-family:Arial, Helv" +
                    "etica, sans-serif;\r\n}\r\n.attach a\r\n{\r\n   color: #000000;\t\r\n\r\n}\r\n\r\n.adgroup \r\n        {" +
                    "\r\n            background-color: #EAEAEA;\r\n            border: 1px solid #CCCCCC;\r\n          " +
                    "  border-radius: 3px 3px 3px 3px;\r\n            font-size: 12px;\r\n            margin-bottom:" +
                    " 4px;\r\n            margin-left: 6px;\r\n            margin-top: 4px;\r\n            padding: 2px " +
                    "6px 2px 4px;   \r\n        }\r\n\r\n.btn:focus {\r\n    outline: medium none !important;\r\n}\r\n\r\n.btn" +
                    " {\r\n    -moz-border-bottom-colors: none;\r\n    -moz-border-image: none;\r\n    -moz-border-left" +
                    "-colors: none;\r\n    -moz-border-right-colors: none;\r\n    -moz-border-top-colors: none;\r\n    " +
                    "background-color: #F5F5F5;\r\n    background-image: -moz-linear-gradient(center top , #FFFFFF" +
                    ", #E6E6E6);\r\n    background-repeat: repeat-x;\r\n    border-color: #CCCCCC #CCCCCC #BBBBBB;" +
                    "\r\n    border-radius: 4px 4px 4px 4px;\r\n    border-style: solid;\r\n    border-width: 1px;" +
                    "\r\n    box-shadow: 0 1px 0 rgba(255, 255, 255, 0.2) inset, 0 1px 2px rgba(0, 0, 0, 0.05);\r" +
                    "\n    color: #333333;\r\n    cursor: pointer;\r\n    display: inline-block;\r\n    font-size: 12p" +
                    "x;\r\n    line-height: 14px;\r\n    margin-bottom: 0;\r\n    outline: medium none !important;\r\n  " +
                    "  padding: 4px 8px;\r\n    position: relative;\r\n    text-align: center;\r\n    text-shadow: 0" +
                    " 1px 1px rgba(255, 255, 255, 0.75);\r\n    vertical-align: middle;\r\n    user-select: none;    " +
                    "\r\n}\r\n\r\n.scanbtn\r\n{\r\n\tfloat: left;\r\n    font-size: 11px;\r\n    height: 10px;\r\n    line-heig" +
                    "ht: 11px;\r\n    white-space: nowrap;\r\n}\r\n\r\n.btnsave\r\n{\r\n\tbackground: url(\"../images/plus" +
                    ".png\") no-repeat scroll left center transparent;\r\n    padding-left: 16px;\r\n}\r\n\r\n.showdetails" +
                    ":focus {\r\n    outline: medium none !important;\r\n}\r\n\r\n.showdetails\r\n{\r\n\t    -moz-border-" +
                    "bottom-colors: none;\r\n    -moz-border-image: none;\r\n    -moz-border-left-colors: none;\r\n  " +
                    "  -moz-border-right-colors: none;\r\n    -moz-border-top-colors: none;\r\n    background-color" +
                    ": #F5F5F5;\r\n    background-image: -moz-linear-gradient(center top , #FFFFFF, #E6E6E6);\r\n    " +
                    "background-repeat: repeat-x;\r\n    border-color: #CCCCCC #CCCCCC #BBBBBB;\r\n    border-radius: " +
                    "2px 2px 2px 2px;\r\n    border-style: solid;\r\n    border-width: 1px;\r\n    box-shadow: 0 1px 0" +
                    " rgba(255, 255, 255, 0.2) inset, 0 1px 2px rgba(0, 0, 0, 0.05);\r\n    color: #333333;\r\n    c" +
                    "ursor: pointer;\r\n    display: inline-block;\r\n    font-size: 11px;\r\n    line-height: 13px;" +
                    "\r\n    margin-bottom: 0;\r\n    outline: medium none !important;\r\n    padding: 2px 4px;\r\n    p" +
                    "osition: relative;\r\n    text-align: center;\r\n    text-shadow: 0 1px 1px rgba(255, 255, 255, 0" +
                    ".75);\r\n    vertical-align: middle;\r\n\ttext-decoration:none;\r\n}\r\n\r\n.showdetails:hover\r\n{\r" +
                    "\n\ttext-decoration:none;\r\n}\r\n\r\n.smaller{\r\n\tfont-size: 12px;\r\n\tborder-radius: 2px 2px 2px" +
                    " 2px;\r\n    line-height: 12px;\r\n\tpadding: 3px 4px;\r\n}\r\n\r\n.btn:hover, .btn:active, .btn.acti" +
                    "ve, .btn.disabled, .btn[disabled] {\r\n    background-color: #E6E6E6;\r\n}\r\n.btn:active, .btn.act" +
                    "ive {\r\n}\r\n.btn:first-child {\r\n}\r\n.btn:hover {\r\n    -moz-transition: background-position 0.1s" +
                    " linear 0s;\r\n    background-color: #E6E6E6;\r\n    background-position: 0 -15px;\r\n    color: #" +
                    "333333;\r\n    text-decoration: none;\r\n}\r\n.btn:focus {\r\n    outline: thin dotted #333333;\r\n    " +
                    "outline-offset: -2px;\r\n}\r\n.btn.active, .btn:active {\r\n    background-color: #E6E6E6;\r\n    " +
                    "background-image: none;\r\n    box-shadow: 0 2px 4px rgba(0, 0, 0, 0.15) inset, 0 1px 2px rgb" +
                    "a(0, 0, 0, 0.05);\r\n    outline: 0 none;\r\n}\r\n.btn.disabled, .btn[disabled] {\r\n    backgrou" +
                    "nd-color: #E6E6E6;\r\n    background-image: none;\r\n    box-shadow: none;\r\n    cursor: default;" +
                    "\r\n    opacity: 0.65;\r\n}\r\n\r\n.even {\r\n    background: none repeat scroll 0 0 #F0F0F0;\r\n}\r\n" +
                    "\r\n.onlinehelp\r\n{   background-color: #EDF2F5;\r\n    border: 1px solid #0084B4;\r\n\tbackground" +
                    "-image: -moz-linear-gradient(center top , #ffffff, #e6e6e6);\r\n    font-size: 9px;\r\n    font-" +
                    "weight:normal;\r\n    padding: 2px 3px 1px 3px;\r\n\tborder-radius: 4px;\r\n\tmargin-left:4px;\r\n\t" +
                    "margin-top:3px;\r\n\tmargin-bottom:2px;\r\n}\r\n\r\n/*BEGIN MIRA*/\r\n\r\n/*Configuration window i" +
                    "ndex table*/\r\n#configtable{ /*Main table*/\r\n\tfont-family:inherit;\r\n\twidth:inherit;\r\n\tborde" +
                    "r-collapse:collapse;\r\n}\r\n\r\n#configtable td{ /*All cells within table*/\r\n\tfont-size:12px;" +
                    "\r\n\ttext-align:left;\r\n}\r\n\r\n#configtable td.configcategory{ /*Only cells containing categ" +
                    "ory items*/\r\n\tbackground-image:url(../images/topbar.png);\r\n    background-repeat:repeat-x;" +
                    "\r\n\tpadding:6px;\r\n\tfont-weight:bold;\r\n}\r\n\r\n#configtable td.configtopcategory{ /*Only the" +
                    " cell containing the top category*/\r\n\tbackground-image:url(../images/topbar.png);\r\n    ba" +
                    "ckground-repeat:repeat-x;\r\n\tborder-bottom:1px solid #b6b6b6;\r\n\tborder-top:0px solid #DFDFD" +
                    "F;\r\n\tpadding:6px;\r\n\tfont-weight:bold;\r\n}\r\n\r\n#configtable a:link{ /*Change behavior of con" +
                    "fig links*/\r\n\tcolor: #0084B4;\r\n    text-decoration: none;\r\n}\r\n\r\n#configtable a:visited{\r" +
                    "\n\tcolor: #0084B4;\r\n    text-decoration: none;\r\n}\r\n\r\n#configtable a:hover:not(.btn) {\r\n\tcol" +
                    "or: #FF6600;\r\n    text-decoration: underline;\r\n}\r\n\r\n#configtable a:active{\r\n\tcolor: #0084B" +
                    "4;\r\n    text-decoration: none;\r\n}\r\n\r\n/*Configuration window content window*/\r\n\r\ntd#configco" +
                    "ntenttable{ /*Configuration window content cell*/\r\n\tfont-family:inherit;\r\n\tborder-collapse" +
                    ":collapse;\r\n\tfont-size:12px;\r\n\ttext-align:left;\r\n\tborder-width:0px 0px 0px 0px;\r\n\tborder-" +
                    "style:solid;\r\n\tborder-color:#b6b6b6;\r\n\tborder-top-color:#DFDFDF;\r\n\tmargin-left:5px;\r\n\tp" +
                    "adding:0px;\r\n}\r\n\r\n#withscroll div { /*Add scrollbar to configuration window content cell*/" +
                    "\r\n\theight:547px;\r\n\toverflow-y:scroll;\r\n}\r\n\r\ntd.configheader{ /*Header at top of configurat" +
                    "ion content*/\r\n\tbackground-image:url(../images/topbar.png);\r\n    background-repeat:repeat-" +
                    "x;\r\n\theight:25px;\r\n\tfont-size:12px;\r\n\tfont-weight:bold;\r\n\ttext-align:left;\r\n\tcolor:#33333" +
                    "3;\r\n\tpadding-left:5px;\r\n\tborder-bottom:1px solid #b6b6b6;\r\n}\r\n\r\np.configsmallheader{ /*Sma" +
                    "ller headers for subcategories within configuration content*/\r\n\tbackground-color:#33a7d3;" +
                    "\r\n\tfont-size:12px;\r\n\tfont-weight:bold;\r\n\ttext-align:left;\r\n\tcolor:#FFFFFF;\r\n\tpadding:5px" +
                    ";\r\n\tmargin-bottom:0px;\r\n}\r\n\r\n\r\n\r\n/*Scanning Credentials page within configuration*/\r\n.sca" +
                    "nningcredentialstable{ /*Credentials table*/\r\n\tfont-family:inherit;\r\n\tborder-collapse:coll" +
                    "apse;\r\n\tborder:1px solid #d6d6d4;\r\n\tmargin-left:35px;\r\n\tmargin-top:10px;\r\n}\r\n\r\n.scanning" +
                    "credentialstable td{ /*All cells within table*/\r\n\tfont-size:12px;\r\n\ttext-align:left;\r\n\tbo" +
                    "rder:0px;\r\n\tpadding:2px 10px;\r\n\theight:35px;\r\n\tcolor:#000000;\r\n}\r\n\r\n.scanningcredentialst" +
                    "able tr.problemrow td{ /*Rows with warnings/error messages*/\r\n\tbackground-color:#FFD5D5;\r\n}" +
                    "\r\n\r\n.scanningcredentialstable th{ /*Only headers within table*/\r\n\tbackground-color:#e1e2dc" +
                    ";\r\n\tfont-size:11px;\r\n\ttext-align:left;\r\n\ttext-transform:uppercase;\r\n\tborder:1px solid #d6" +
                    "d6d4;\r\n\tpadding:2px 10px;\r\n\theight:30px;\r\n\tcolor:#000000;\r\n\tfont-weight:bold;\r\n}\r\n\r\n.scanni" +
                    "ngcredentialstable a:link{ /*Change behavior of \"CHANGE\" links in scanning credentials table" +
                    "*/\r\n\tcolor: #0084B4;\r\n    text-decoration: none;\r\n}\r\n\r\n.scanningcredentialstable a:visited{\r" +
                    "\n\tcolor: #0084B4;\r\n    text-decoration: none;\r\n}\r\n\r\n.scanningcredentialstable a:hover{\r\n\tcol" +
                    "or: #FF6600;\r\n    text-decoration: underline;\r\n}\r\n\r\n.scanningcredentialstable a:active{\r\n\tcol" +
                    "or: #0084B4;\r\n    text-decoration: none;\r\n}\r\n\r\n.addnewcred{ /*Add new credential*/\r\n\tfont-fam" +
                    "ily:inherit;\r\n\tborder-collapse:collapse;\r\n\tborder-top:0px;\r\n\tborder-bottom:1px solid #c2c2" +
                    "c2;\r\n\tborder-left:1px solid #c2c2c2;\r\n\tborder-right:1px solid #c2c2c2;\r\n\tmargin-left:599px;" +
                    "\r\n\tmargin-top:0px;\r\n}\r\n\r\n.addnewcred td{ /*All cells within add new credential table*/\r\n\tbac" +
                    "kground-color:#e1e2dc;\r\n\tfont-size:12px;\r\n\ttext-align:center;\r\n\tpadding:2px 10px;\r\n\tborder:" +
                    "0px;\r\n\twidth:65px;\r\n\theight:35px;\r\n}\r\n\r\n/*Configuration content explanation snippets*/\r\n.con" +
                    "figexpl{ /*Table housing icon + text*/\r\n\tfont-family:inherit;\r\n\twidth:797px;\r\n\tborder-spa" +
                    "cing:0px;\r\n\tmargin:10px;\r\n\tmargin-top:12px;\r\n}\r\n\r\n.configexpl td.explicon{ /*The icon acco" +
                    "mpanying the explanation*/\r\n\twidth:50px;\r\n\tbackground-color:#E4E4E4;\r\n\tpadding:10px 0px 10" +
                    "px 12px;\r\n\tborder-radius:10px 0px 0px 10px;\r\n}\r\n\r\n.configexpl td.expltext{ /*The explanatio" +
                    "n text*/\r\n\tbackground-color:#E4E4E4;\r\n\tfont-size:12px;\r\n\ttext-align:left;\r\n\tcolor:#444444;\r" +
                    "\n\tpadding:10px 10px 10px 0px;\r\n\tborder-radius:0px 10px 10px 0px;\r\n\tline-height:20px;\r\n}\r\n\r\n" +
                    ".configexpl1{ /*Explanation text without icon*/\r\n\tfont-family:inherit;\r\n\twidth:797px;\r\n\t" +
                    "margin:10px;\r\n\tmargin-top:12px;\r\n\tbackground-color:#E4E4E4;\r\n\tfont-size:1" +
                    "2px;\r\n\ttext-align:left;\r\n\tcolor:#444444;\r\n\tpadding:10px;\r\n\tborder-radius:10px;\r\n\tline-h" +
                    "eight:20px;\r\n}\r\n\r\n/*EINDE MIRA*/\r\n\r\n  /*/////////////////////////////////////\r\n ///   " +
                    "         Global Form          ///\r\n/////////////////////////////////////*/\r\n\r\ninput:fo" +
                    "cus {\r\n    box-shadow: 0 0 1px 1px #2390FC;\r\n    -webkit-box-shadow: none;  No glow effect" +
                    " on chrome*/\r\n}\r\nselect:focus {\r\n    box-shadow: 0 0 1px 1px #2390FC;\r\n    -webkit-box-sha" +
                    "dow: none; /* No glow effect on chrome*/\r\n}\r\n\r\n.ui-dialog-content  {\r\n    max-height: 50" +
                    "0px; /* Firstrun wizard fix */\r\n}\r\n.dummy {\r\n    display: none;\r\n    visibility: hidden;\r" +
                    "\n}\r\ntable input {\r\n    padding: 0;\r\n}\r\n\r\n\r\n  /*/////////////////////////////////////\r\n ///  " +
                    "     Start CONFIGURATION       ///\r\n/////////////////////////////////////*/\r\n\r\n\r\n  /* St" +
                    "andard Form Popup  */\r\n.loading {\r\n    background: url(../images/loading.gif) center no-r" +
                    "epeat;\r\n    position:fixed;\r\n    top: 500px;\r\n    left: 500px;\r\n    width: 300px;\r\n   " +
                    " height: 300px;\r\n    z-index: 999999;\r\n}\r\n\r\nform.frmConfigPopup input[type=\"text\"] {\r\n   ");
            // Continues the open frmConfigPopup text-input rule directly. The split into two
            // writes does not show in the output, but the calls must stay adjacent. The chunk ends
            // inside 'background: url("' of the Windows credential type, so the next call can
            // insert the path prefix.
            __w.Write(" float: left;\r\n    margin-bottom: 5px;\r\n     width: 160px;\r\n}\r\nform.frmConfigPopup" +
                    " input[type=\"password\"] {\r\n    float: left;\r\n    margin-bottom: 5px;\r\n     width: 160p" +
                    "x;\r\n}\r\nform.frmConfigPopup select {\r\n    float: left;\r\n    margin-bottom: 1px;\r\n    width" +
                    ": 160px;\r\n}\r\nform.frmConfigPopup input[type=\"checkbox\"] {\r\n    float: left;\r\n    text-ali" +
                    "gn: left;\r\n    }\r\nform.frmConfigPopup label {\r\n    float: left;\r\n}\r\n\r\n.scanblockcontent {" +
                    "\r\n    float: left;\r\n}\r\n\r\n/* Validation Form */\r\nspan.error {\r\n    display: block;\r\n    w" +
                    "idth: auto;\r\n    margin-top: 10px;\r\n    border: none;\r\n    background: none;\r\n    color:" +
                    " red;\r\n}\r\nlabel.verror {\r\n    background: none;\r\n    color: red;\r\n    border: none;\r\n}\r\ni" +
                    "nput.verror, textarea.verror {\r\n    color: red !important;\r\n    box-shadow: 0 0 1px 1px" +
                    " red !important;\r\n}\r\n\r\n.ui-dialog-buttonpane .verror {\r\n    max-width: 480px;\r\n    word" +
                    "-wrap: break-word;\r\n}\r\n\r\n#dialog2text {\r\n    max-width: 800px;\r\n    display: inline-blo" +
                    "ck;\r\n    white-space: pre-wrap !important;\r\n    word-wrap: break-word;\r\n}\r\n\r\n\r\n/* Standard" +
                    " config table */\r\n.configtable .lock {\r\n    cursor: default;\r\n}\r\n.configtable select {\r" +
                    "\n    width: 150px;\r\n}\r\n.configtable{ \r\n\tfont-family:inherit;\r\n\tborder-collapse:collapse;" +
                    "    \t\r\n    float: left;\r\n    text-overflow: ellipsis;\r\n    white-space: nowrap;\r\n\tbox-sh" +
                    "adow: 0 1px 2px #888888;\r\n}\r\n\r\n.configtable td{ /*All cells within table*/\r\n\tfont-size:" +
                    "12px;\r\n\ttext-align:left;\r\n\tborder:0px;\r\n    padding: 2px;\r\n\theight:18px;\r\n\tborder: 1p" +
                    "x solid #b6b6b6;\r\n\r\n}\r\n.configtable tr td form input[type=\'text\'] {\r\n   \r\n    border: " +
                    "none;\t  \r\n\r\n\r\n}\r\n.dataTable tr td form input{ \r\n    border: none;\r\n}\r\n\r\n.configtable ." +
                    "odd{ /*All uneven rows within table*/\r\n\t\r\n\t\r\n}\r\n\r\n.configtable .even{ /*All even rows" +
                    " within table*/\r\n\t\r\n}\r\n\r\n.configtable tr.problemrow td{ /*Rows with warnings/error mess" +
                    "ages*/\r\n\tbackground-color:#FFD5D5;\r\n}\r\n\r\n.configtable th{ /*Only headers within table*/" +
                    "\r\nbackground-image:url(../images/topbar.png);\r\n    background-size:600px 23px; /* FIX UPD" +
                    "ATE FF */\r\n    height: 18px;\r\n\t\r\n\tbackground-position:0 0;\r\n\tborder-bottom:1px solid #b" +
                    "6b6b6;\r\n\tfont-size:12px;\r\n\ttext-align:left;\r\n\tcolor:#000000;\r\n    padding: 2px;\r\n    bor" +
                    "der: 1px solid #b6b6b6;\r\n}\r\n\r\n.configtable a:link{ /*Change behavior of \"CHANGE\" links in " +
                    "scanning credentials table*/\r\n\tcolor: #0084B4;\r\n    text-decoration: none;\r\n}\r\n\r\n.config" +
                    "table a:visited{\r\n\tcolor: #0084B4;\r\n    text-decoration: none;\r\n}\r\n\r\n.configtable a:hover{" +
                    "\r\n\tcolor: #FF6600;\r\n    text-decoration: underline;\r\n}\r\n\r\n.configtable a:active{\r\n\tcolor" +
                    ": #0084B4;\r\n    text-decoration: none;\r\n}\r\n.configtable tr td input{\r\n    display:block; m" +
                    "argin: 0 auto;\r\n}\r\n.configtable tr td img{\r\n   display:block; \r\n}\r\n\r\n\r\n/* Schedule part " +
                    "*/\r\n.ShowSchedule fieldset{\r\n    width: 150px;\r\n    float: left;\r\n    border: none;\r\n}\r" +
                    "\n.ShowSchedule input{\r\n    float: left; \r\n    margin: 5px; \r\n}\r\n.ShowSchedule label{\r\n  " +
                    "  float: left;  \r\n    margin: 2px;\r\n}\r\n\r\n.ShowSchedule select\r\n{\r\n    float: right;\r\n  " +
                    "  width: 60px;\r\n    margin: 2px;\r\n}\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n/*Forms content explan" +
                    "ation snippets*/\r\n\r\n        form#formAddNewRow input[type=\"text\"] {\r\n            fl" +
                    "oat: left;\r\n            margin-bottom: 5px;\r\n            width: 70%;\r\n        }\r\n        f" +
                    "orm#formAddNewRow select {\r\n            float: left;\r\n            margin-bottom: 5px;\r\n    " +
                    "        width: 70%;\r\n        }\r\n        form#formAddNewRow input[type=\"checkbox\"] {\r\n     " +
                    "       float: left;\r\n            text-align: left;\r\n            \r\n        }\r\n        for" +
                    "m#formAddNewRow label {\r\n            float: left;\r\n            width: 25%;\r\n        }\r\n     " +
                    "   .add_row {\r\n            float: right;\r\n            height: 30px;\r\n        }\r\n\r\n.addInput " +
                    "input {\r\n    background-color: transparent;\r\n    border: none;\r\n    margin: 0;\r\n    paddin" +
                    "g: 0;\r\n}\r\n.addInput  select{\r\n    background-color: transparent;\r\n    border: none;\r\n    mar" +
                    "gin: 0;\r\n    padding: 0;\r\n}\r\n\r\n\r\n/*Configuration Master */\r\n\r\n.configexpl{ /*Table housing " +
                    "icon + text*/\r\n\tmargin-top:12px;\r\n    float: left;\r\n    background-color:#E4E4E4;\r\n\tpadding" +
                    ":2px 2px 2px 2px;\r\n\tborder-radius:10px 10px 10px 10px;\r\n}\r\n.configexplLink {\r\n    float: lef" +
                    "t;\r\n    width: 36px;\r\n    height: 100%;\r\n    margin: 20px;\r\n    margin-left: 2px;\r\n}\r\n.confi" +
                    "gexpl p{ /*The explanation text*/\r\n\tfont-size:12px;\r\n\ttext-align:left;\r\n\tcolor:#4F4F4F;\r\n" +
                    "\tline-height:20px;\r\n}\r\n.configexpl img {\r\n    float: left;\r\n   \r\n}\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n/*" +
                    " ScanningCredentials.aspx */\r\n\r\n.addnewcred{ /*Add new credential*/\r\n\tborder-bottom:1px sol" +
                    "id #c2c2c2;\r\n\tborder-left:1px solid #c2c2c2;\r\n\tborder-right:1px solid #c2c2c2;\r\n\tmargin-top" +
                    ":0px;\r\n    margin-right: 14px;\r\n    float: left;\r\n    display: block;\r\n    width:65px;\r\n\the" +
                    "ight:25px;\r\n    background-color: #e1e2dc;\r\n    text-align: center;\r\n    padding: 10px 10px" +
                    " 0px 10px;\r\n\r\n}\r\n\r\n.credentialType {text-indent: -16000px;}\r\n.credentialType[title=\"Windo" +
                    "ws\"]{background: url(\"");
            // Writes PathPrefix()'s result directly before 'images/Windows16.png' with no
            // separator added here, so the icon URL is that string followed by images/... . The
            // ../images paths elsewhere are instead resolved by the browser against this
            // stylesheet's own URL.
            __w.Write(global::LS.General.PathPrefix());
            // Closes the Windows url and rule, then opens the SNMP rule up to its url(" so the
            // next call can insert the prefix again. The same pattern repeats for SSH, VMware and
            // SSHCertificate. Each selector matches the element's title attribute, and the
            // text-indent of -16000px on .credentialType pushes its text off-screen so only the
            // centred icon shows.
            __w.Write("images/Windows16.png\") no-repeat center;}\r\n.credentialType[title=\"SNMP\"]{background: ur" +
                    "l(\"");
            // Same prefix for the SNMP icon; each credential type needs its own call because the
            // url text is split around it.
            __w.Write(global::LS.General.PathPrefix());
            // Closes the SNMP rule and opens the SSH one up to its url(".
            __w.Write("images/SNMP16.png\") no-repeat center;}\r\n.credentialType[title=\"SSH\"]{background: url(\"" +
                    "");
            // Prefix for the SSH icon.
            __w.Write(global::LS.General.PathPrefix());
            // Closes SSH and opens the VMware rule up to its url(".
            __w.Write("images/SSH16.png\") no-repeat center;}\r\n.credentialType[title=\"VMware\"]{background: url(" +
                    "\"");
            // Prefix for the VMware icon.
            __w.Write(global::LS.General.PathPrefix());
            // Closes VMware and opens the SSHCertificate rule up to its url(". A title attribute
            // matches only its exact value, so "SSHCertificate" and "SSH" select different
            // elements.
            __w.Write("images/VMware16.png\") no-repeat center;}\r\n.credentialType[title=\"SSHCertificate\"]{backgr" +
                    "ound: url(\"");
            // Last of the five credential-icon prefixes.
            __w.Write(global::LS.General.PathPrefix());
            // Closes the last credential icon, then writes layout for credential tables and
            // sortable lists, the select popup, server tabs, widget boxes, config tables, the top
            // bar and the left menu. It ends inside '#userdetailsdiv {' after 'height: 125px;', so
            // the panel's padding, border and shadow come from the branch below.
            __w.Write("images/SSHCertificate16.png\") no-repeat center;}\r\n\r\n.configTableWrap {\r\n    float: lef" +
                    "t;\r\n    width: 100%;\r\n    padding-top: 20px;\r\n}\r\n#CredentialsTable_info {\r\n    visibil" +
                    "ity: hidden;\r\n}\r\n\r\n\r\n\r\n/* CREDENTIALS SORTABLE*/\r\n\r\n.CredentialBlock {\r\n    width: 160" +
                    "px;\r\n    display: inline-block;\r\n    vertical-align: top;   \r\n    border-collapse: collap" +
                    "se;\r\n    margin: 0px;\r\n   \r\n\r\n}\r\n/*credentials widget*/ \r\n.litypeimg {\r\n    float: left;" +
                    "\r\n    margin-top: 2px;\r\n}\r\n.CredentialBlock .liText\r\n{\r\n    float: left;\r\n    padding: 0px" +
                    ";\r\n    margin: 0px;\r\n    width:200px;  \r\n    overflow: hidden;\r\n    white-space: nowrap;\r" +
                    "\n    text-overflow: ellipsis;\r\n    font-size: 11px;\r\n    padding-left: 5px;\r\n    padding" +
                    "-top: 2px; \r\n    font-size: 11px;\r\n    height: 12px;\r\n    padding: 1px;\r\n    display: i" +
                    "nline;\r\n    \r\n    \r\n}\r\n\r\nli.ui-state-disabled {\r\n    width: 96%;\r\n}\r\n.addCredential" +
                    " {\r\n    float: right;\r\n}\r\n.SortCredentialList li {\r\n    opacity: 1;\r\n    border: none;\r" +
                    "\n}\r\n.SortCredentialList { list-style-type: none; margin: 0; padding: 0; }\r\n.SortCredentialLi" +
                    "st li {  height: 10px; }\r\n.SortCredentialList li span { position: absolute; margin-left:" +
                    " -12px; }\r\n.SortCredentialList li:not(.ui-state-disabled):hover \r\n{\r\n   background-color:" +
                    " #FBEC88; \r\n    \r\n}\r\n.SortCredentialList li:not(.ui-state-disabled) {\r\n    cursor: move;" +
                    "\r\n}\r\n.liDelete {\r\n    float: right;\r\n    margin-left: 10px;\r\n}\r\n.CredentialBlock img\r\n{\r" +
                    "\n    float: left;\r\n    display:block;\r\n}\r\n.liDelete {\r\n    float: right;\r\n    margin-left" +
                    ": 10px;\r\n}\r\n.CredentialBlock ul li\r\n{\r\n    height: 10px;    \r\n    padding: 3px;\r\n  \r\n   \r\n" +
                    "}\r\n.CredentialBlock h5 {\r\n    text-align: center;\r\n    text-transform: uppercase;\r\n    paddi" +
                    "ng-top: 2px;\r\n    padding-right: 10px;\r\n    padding-bottom: 2px;\r\n    padding-left: 10px;" +
                    "\r\n    margin: 0px;        \r\n    background-image: url(\"../images/bgtop.png\");\r\n    bord" +
                    "er-bottom: 1px solid #CCCCCC;   \r\n    border-top: 0 none;\r\n    font-size: 10px;\r\n    font-w" +
                    "eight: bold;\r\n}\r\n.removeIpRange {\r\n    float: right;\r\n}.removeDomain {\r\n     float: right;" +
                    "\r\n }\r\n.moveDown {\r\n    float: right;\r\n}\r\n.moveUp {\r\n    float: right;\r\n}\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r" +
                    "\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n/* SELECT Table popup */\r\n.selecttable {\r\n    cellspacing: 0" +
                    ";\r\n    cellpadding: 0;\r\n    border: none;\r\n    padding: 0;   \r\n\tborder-spacing: 0;" +
                    "\r\n    width: 100%;\r\n}\r\n.selecttable tr {\r\n    cursor: pointer;\r\n    height: 12px;   \r\n" +
                    "}\r\n\r\n.selecttable tr.selected {\r\n    background: Highlight;\r\n    color: HighlightText;" +
                    "\r\n}\r\n\r\n\r\n\r\n\r\n\r\n\r\n  /*/////////////////////////////////////\r\n ///      Config/Scan" +
                    "Server.aspx     ///\r\n/////////////////////////////////////*/\r\n\r\n\r\n\r\n.selectedServertab" +
                    " {\r\n    color: red;\r\n}\r\n.selectedServertab a\r\n{\r\n    color: red;\r\n}\r\n\r\n\r\n\r\n#configt" +
                    "able td.active{\r\n\tbackground-color:#e1f3f8;\r\n}\r\n#configtable td.active a{\r\n\tcolor: #FF66" +
                    "00;\r\n    text-decoration: underline;\r\n}\r\n\r\n\r\n\r\n        .dataTables_info {\r\n           " +
                    " visibility: hidden;\r\n            display: none;\r\n        }\r\n        .scanningcredentialst" +
                    "able {\r\n            min-width: 200px;\r\n        }\r\n\r\n        #frmServerOptions fieldset {" +
                    "           \r\n            float: left;\r\n        }\r\n         .scanningblock {\r\n           " +
                    "  float: left;\r\n             padding-right: 25px;\r\n            \r\n         }\r\n         " +
                    "\r\n         \r\n         \r\n         \r\n         \r\n         \r\n.ui-dialog {\r\n    border-t" +
                    "op: none;\r\n    padding: 0px;\r\n}\r\n#SelectServerTab {\r\n    margin-top: 5px;\r\n    float: lef" +
                    "t;\r\n    border-bottom: 1px solid #CCCCCC;\r\n    height: 21px;\r\n    \r\n}\r\n\r\n\r\n/* DIALOG CUSTOM" +
                    "ALERT */\r\n#DialogLoader2 span {\r\n    white-space: nowrap;\r\n}\r\n\r\n\r\n\r\n/* Default.aspx */\r\n\r\n" +
                    "\r\n        /* IE7 widget top fix !!! */\r\n        .box_top\r\n{\r\n    height: 26px;\r\n    lin" +
                    "e-height: 26px;\r\n    border-left: 1px solid #D4D2D2;\r\n    border-right: 1px solid #D4D2D2;" +
                    "\r\n    background: url(../images/boxb.png) repeat-x;\r\n    overflow: hidden;\r\n}\r\n.box_top d" +
                    "iv {\r\n    float: left;\r\n    width: 20px;\r\n    height: 20px;\r\n    margin-top: 5px;\r\n}\r\n.b" +
                    "ox_top span {\r\n    float: left;\r\n    max-width: 66%;\r\n    max-height: 30px;\r\n     overfl" +
                    "ow: hidden;\r\n     white-space: nowrap;\r\n    text-overflow: ellipsis;\r\n}\r\n.box_top span img" +
                    "\r\n{\r\n    margin-top: 5px;\r\n    margin-right: 5px;\r\n}\r\n.box_top img\r\n{\r\n    top: 0px;    " +
                    "\r\n}       \r\n        #body\r\n        {\r\n            background: #333333;\r\n            w" +
                    "idth: 100%;\r\n        }\r\n        .main\r\n        {\r\n            float: left;\r\n            " +
                    "width: 100%;\r\n        }\r\n        .drop\r\n        {\r\n            border: 1px dotted black;" +
                    "\r\n            margin: 7px 0px;\r\n            width: 100%;\r\n        }\r\n        .widgets\r\n " +
                    "       {\r\n            float: left;\r\n            margin: 11px 0px;\r\n            width: 120px;" +
                    "\r\n        }\r\n        #listDiv\r\n        {\r\n            margin-top: -15px;\r\n            wi" +
                    "dth: 600px;\r\n        }\r\n        #navlist li\r\n        {\r\n            display: inline;\r\n    " +
                    "        list-style-type: none;\r\n            padding-right: 20px;\r\n        } \r\n        .d" +
                    "rag a, .drag img {\r\n            /*cursor: url(../images/openhand.cur) , move !important;*/" +
                    "\r\n            cursor: url(../images/openhand.cur), move !important;\r\n        }\r\n        .ui" +
                    "-draggable-dragging a, .ui-draggable-dragging img {\r\n            cursor: url(../images/clo" +
                    "sedhand.cur), move !important;\r\n        }\r\n        .drag a:active {\r\n             cursor:" +
                    " url(../images/closedhand.cur), move !important;\r\n        }\r\n        \r\n        \r\n.widgets" +
                    "savebutton {\r\n    background: url(../images/save11.gif) no-repeat left;  \r\n    background-c" +
                    "olor: #F5F5F5;\r\n    background-image: -moz-linear-gradient(center top , #FFFFFF, #E6E6E6)," +
                    " url(../images/save11.gif) no-repeat left;\r\n    background-repeat: no-repeat;\r\n    backgrou" +
                    "nd-position: 5px 7px;\r\n    border-color: #CCCCCC #CCCCCC #BBBBBB;\r\n    border-radius: 4px 4" +
                    "px 4px 4px;\r\n    border-style: solid;\r\n    border-width: 1px;\r\n    box-shadow: 0 1px 0 rgba" +
                    "(255, 255, 255, 0.2) inset, 0 1px 2px rgba(0, 0, 0, 0.05);\r\n    cursor: pointer;\r\n    display" +
                    ": inline-block;\r\n    font-size: 12px;\r\n    line-height: 14px;\r\n    margin-bottom: 0;\r\n    o" +
                    "utline: medium none !important;\r\n    padding: 4px 8px 4px 20px;\r\n    position: relative;\r\n   " +
                    " text-align: center;\r\n    text-shadow: 0 1px 1px rgba(255, 255, 255, 0.75);\r\n    vertical-ali" +
                    "gn: middle;\r\n    color: #0084B4;\r\n}\r\n        \r\n        \r\n.widgetssavebutton:hover {\r\n\r\n " +
                    "   color: black;\r\n}\r\n\r\n/* EVENTHEADER OVERFLOW */\r\n.eventheader {\r\n    white-space: now" +
                    "rap;\r\n    text-overflow: ellipsis;\r\n    overflow: hidden;\r\n}\r\n\r\n\r\n        .sml {\r\n        " +
                    "    white-space: nowrap;\r\n        }\r\n        a {\r\n            white-space: nowrap;\r\n  " +
                    "      }\r\n        #minwidth {\r\n\tmin-width: 1000px;\r\n    width: 100%;\r\n    float: left;" +
                    "\r\n    \r\n}\r\n#MenuLeftBuffer {\r\n\twidth: 130px;\r\n\theight: 500px;\r\n\tfloat: left;\r\n}\r\n\r\n\r" +
                    "\n\r\n/* Configmaster */\r\n\r\n\r\n\r\n        .configtable {\r\n            background-color: white;\r\n" +
                    "        }\r\n\r\n        .configtable td {\r\n            cursor: default;\r\n        }\r\n    " +
                    "    .configtable td[title=\"Click to edit\"]:hover {\r\n            color: #FF6600;\r\n       " +
                    "     cursor: text;\r\n        }     \r\n        \r\n      \r\n        \r\n        .configtable sele" +
                    "ct {\r\n            width:100px;font-size:10px;\r\n        }\r\n        \r\n        .configtable" +
                    " label.verror {\r\n            position: absolute;\r\n            border: 1px dashed red;\r\n    " +
                    "        background-color: white;\r\n            margin-top: 5px;\r\n            padding: 3px;\r" +
                    "\n            z-index: 800;\r\n        }\r\n        .configtable form\r\n        {\r\n            " +
                    "margin: 0px;\r\n            padding: 0px;\r\n            border: 0px;\r\n            top: 0px;   " +
                    "        \r\n            float: left;\r\n            width: 100%;\r\n            height: 100%;\r\n " +
                    "           \r\n                              \r\n        }\r\n        .configtable label.tooltip " +
                    "{\r\n            position: absolute;     \r\n            \r\n            border: 1px dashed grey;" +
                    "\r\n            background-color: yellow;\r\n            color: black;           \r\n           " +
                    "\r\n             margin-top: 5px;\r\n         \r\n            padding: 3px;\r\n            z-index:" +
                    " 799;            \r\n            opacity: 0.8;\r\n            \r\n            \r\n        }\r\n\r\n " +
                    "       \r\n        \r\n        \r\n        \r\n        .configtable .sorting {\r\n            curs" +
                    "or: pointer;           \r\n            -webkit-touch-callout: none;\r\n        -webkit-user-s" +
                    "elect: none;\r\n        -khtml-user-select: none;\r\n        -moz-user-select: none;\r\n        " +
                    "-ms-user-select: none;\r\n        user-select: none;\r\n\r\n        }\r\n        .configtable .sort" +
                    "ing_asc {\r\n                       cursor: pointer;           \r\n            -webkit-touch-calle" +
                    "out: none;\r\n        -webkit-user-select: none;\r\n        -khtml-user-select: none;\r\n        " +
                    "-moz-user-select: none;\r\n        -ms-user-select: none;\r\n        user-select: none; \r\n   " +
                    "     }\r\n          .configtable .sorting_desc {\r\n                        cursor: pointer;     " +
                    "      \r\n            -webkit-touch-callout: none;\r\n        -webkit-user-select: none;\r\n     " +
                    "   -khtml-user-select: none;\r\n        -moz-user-select: none;\r\n        -ms-user-select: non" +
                    "e;\r\n        user-select: none;\r\n        }\r\n\r\n        \r\n\r\n\r\n        /* TOP BAR */\r\n\r\n       " +
                    " #navigationTop {\r\n            position: fixed;\r\n            top: 0px;\r\n            left: 0px" +
                    ";\r\n            background-image: url(\"../images/topbar.png\");\r\n            background-repe" +
                    "at: repeat-x;\r\n            height: 40px;\r\n            width: 100%;\r\n            z-index: 900;" +
                    "\r\n            \r\n        }\r\n        #navigationTopContent {\r\n            height: 30px;\r\n" +
                    "            width: 100%;\r\n            position: fixed;\r\n            top: 0px;\r\n            " +
                    "left: 0px;\r\n        }\r\n\r\n.tabheader {\r\n   \r\n   \r\n    background-color: white;\r\n    border" +
                    ": 1px solid #B6B6B6;\r\n    border-top: none;\r\n    z-index: 300; \r\n    font-size:12px;\r\n    f" +
                    "ont-weight:bold;\r\n    text-align:left;\r\n    padding:6px 5px;\t\r\n    width: 100%;\r\n\tdisplay:" +
                    "table-cell;\r\n    left: 0px;\r\n    position: static;\r\n    border-right: none;\r\n    height: " +
                    "16px;\r\n    top: 0px;\r\n    background-image:url(../images/topbar.png);\r\n    background-r" +
                    "epeat:repeat-x;\r\n\t\r\n}\r\n\r\n.configheader {\r\n   \r\n    position: fixed;\r\n    top: 37px;\r\n   " +
                    " left: 150px;\r\n    background-color: white;\r\n    border: 1px solid #B6B6B6;\r\n    border-to" +
                    "p: none;\r\n    z-index: 300; \r\n    height:17px;\r\n    font-size:12px;\r\n    font-weight:bold;" +
                    "\r\n    text-align:left;\r\n\r\n    padding:5px 5px;\t\r\n    width: 100%;\r\n    display: none;\r\n}" +
                    "\r\n\r\n\r\n/* MAIN */\r\n    .grtop {\r\n\twidth: 100%;\r\n\tposition:absolute;\r\n\tposition: fixed;" +
                    "\r\n    top: 0;\r\n\tz-index:98;\r\n\tmin-width: 950px;\r\n\tpadding: 0px;\r\n\t  margin: 0px;\r\n    }\r\n   " +
                    " \r\n        /* MENU LEFT*/\r\n    #navLeft {\r\n\twidth: inherit;\r\n\tposition: fixed;\r\n\t\tleft: 0" +
                    "px;\r\n\tbackground-color:  #F6F6F6;\r\n\tz-index:900;\r\n\twidth: 130px;\r\n    }\r\n\r\n    #userdetails" +
                    "div {\r\n        background: none repeat scroll 0 0 #FFFFFF;\r\n        position: absolute;\r" +
                    "\n        text-align: left;\r\n        z-index: 1002;\r\n        width: 350px;\r\n        heigh" +
                    "t: 125px;\r\n        ");
            // Modernized user panel: 16px padding on the top and sides but none at the bottom,
            // Inter font, neutral border, a wide soft shadow and 6px corners. Vertical overflow
            // scrolls while horizontal overflow is hidden, so content taller than the fixed 125px
            // height scrolls inside the panel.
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled()) {
                // The 6px radius and 0.2-alpha shadow match the other modernized panels in this
                // sheet.
                __w.Write("\r\n            padding: 16px 16px 0px 16px;\r\n            font-family: \'Inter\';\r\n      " +
                        "      font-style: normal;\r\n            font-weight: 400;\r\n            color: var(--glo" +
                        "bal-neutral-100);\r\n            border: 1px solid var(--global-neutral-30);\r\n            " +
                        "box-shadow: 0px 10px 30px rgba(176, 178, 181, 0.2);\r\n            border-radius: 6px;\r\n " +
                        "           overflow-x: hidden;\r\n            overflow-y: auto;\r\n        ");
            }
            else {
                // Legacy user panel: 10px padding all round, a grey 1px border and a tighter
                // shadow (2px down, 4px blur).
                __w.Write("\r\n            padding: 10px;\r\n            border: 1px solid #BEBEBE;\r\n            box" +
                        "-shadow: 0 2px 4px rgba(0, 0, 0, 0.2);\r\n        ");
            }
            // Closes #userdetailsdiv in both cases, so no rule is open for the next block.
            __w.Write("\r\n    }\r\n\r\n    ");
            // Modernized only: extra rules for the panel contents (divider, action strip, buttons,
            // logout link). The legacy UI gets no counterpart from this sheet.
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled()) {
                // The divider spans the panel's padded width: 350px content plus 16px padding on
                // each side gives 382px, and its -16px side margins pull it over that padding to
                // reach both borders. The action strip does the same on the left only: margin-left
                // -16px, padding-left 16px and width 366px give 366 + 16 = 382px.
                __w.Write("\r\n        #userdetailsdiv > form > * {\r\n            float: left;\r\n        }\r\n      " +
                        "  .userdetailsDivider {\r\n            height: 0px;\r\n            border-top: 1px solid v" +
                        "ar(--global-neutral-30);\r\n            margin: 12px -16px;\r\n            width: 382px;\r\n   " +
                        "         float: left;\r\n        }\r\n        #userdetailsdiv label {\r\n            margin-" +
                        "right: 20px;\r\n        }\r\n        .userdetailsActions {\r\n            margin: 14px 0px 0" +
                        "px -16px;\r\n            padding: 12px 0px 12px 16px;\r\n            background: var(--global" +
                        "-neutral-10);\r\n            width: 366px;\r\n        }\r\n        .userdetailsButton {\r\n   " +
                        "         padding: 5px 8px;\r\n            background: var(--global-neutral-10);\r\n           " +
                        " border: 1px solid var(--global-neutral-60);\r\n            border-radius: 4px;\r\n         " +
                        "   color: var(--global-neutral-80) !important;\r\n            float: left;\r\n            " +
                        "margin-right: 8px;\r\n            margin-bottom: 8px;\r\n        }\r\n        .userdetailsButt" +
                        "on:hover {\r\n            text-decoration: none;\r\n            background: var(--global-neu" +
                        "tral-30);\r\n            color: var(--global-neutral-80);\r\n        }\r\n        #custlogou" +
                        "t {\r\n            padding: 5px 8px;\r\n            background: var(--global-neutral-90);\r\n " +
                        "           border-radius: 4px;\r\n            color: var(--global-white-100);\r\n            " +
                        "float: left;\r\n        }\r\n        #custlogout:hover {\r\n            text-decoration: none" +
                        ";\r\n            background: var(--global-neutral-100);\r\n        }\r\n    ");
            }
            // Unconditional widget rules. Fixed table layout makes long IP, feed and link text
            // wrap or truncate instead of widening tables. The chunk also covers pager buttons,
            // the info balloon, margins for pasted Office paragraphs and multi-file upload labels,
            // and in WebKit browsers it moves .MultiFile-applied far off-screen. It ends with the
            // notification-link underline reset, which applies in both UIs.
            __w.Write("\r\n    \r\n    /* WIDGET IP LOCATION BUGFIX */\r\n         .iploctable td{  \r\n       white-" +
                    "space: normal;\r\n             vertical-align: top;\r\n    }\r\n    .iploctable{\r\n    table-" +
                    "layout:fixed;\r\n\tborder-collapse: collapse;\r\n    }\r\n        .iploctable td a{     \r\n   " +
                    " white-space: normal;\r\n      word-wrap: break-word;\r\n    }\r\n.iploctable td img\r\n{\r\n    ma" +
                    "rgin-top: 5px;\r\n  \r\n    }\r\n    \r\n    /* WIDGET SECURITY LAYOUT PERFORMANCE FIX*/\r\n      .sec" +
                    "rsstable td{  \r\n    overflow: hidden;\r\n    text-overflow: ellipsis;\r\n  \r\n    }\r\n    .secrss" +
                    "table{\r\n    table-layout:fixed;\r\n\tborder-collapse: collapse;\r\n    }\r\n    \r\n    .secfeeddate " +
                    "{\r\n        color: grey;\r\n        font-size: 10px;\r\n        float: right;\r\n    }\r\n    \r\n" +
                    "        /* WIDGET  widget2table BUGFIX */\r\n.widget2table td{  \r\n\r\n    white-space: normal" +
                    ";\r\n    vertical-align: top;\r\n}\r\n    \r\n    .widget2table td a{     \r\n    white-space: no" +
                    "rmal;\r\n        word-wrap: break-word;\r\n    }\r\n.widget2table td img\r\n{\r\n    margin-top: 5p" +
                    "x;\r\n  \r\n    }\r\n    .widget2table{\r\n    table-layout:fixed;\r\n\tborder-collapse: collapse;" +
                    "\r\n    }\r\n    \r\n    \r\n    .twitt a {\r\n       \r\n       \r\n   }\r\n   .twitat {\r\n       col" +
                    "or: #999999;\r\n   }\r\n   .twitat:hover\r\n   {\r\n       text-decoration: none;\r\n       color" +
                    ": #767676;\r\n   }\r\n\r\n   .twitt a:hover>.twitat {\r\n       color: #767676;\r\n        text-" +
                    "decoration: none;\r\n   }\r\n   .twitt {\r\n       border-bottom: 1px solid #cfcfcf;\r\n       min-" +
                    "height: 40px;\r\n       \r\n   }\r\n   a.twituser {\r\n          font-size: 14px;\r\n        line-" +
                    "height: 16px;\r\n       font-weight: bold;\r\n       color: black;\r\n   }\r\n\r\n    #reptablewra" +
                    "pper {\r\n        background-color: white;\r\n    }\r\n    \r\n    /* prevbtn & nextbtn */\r\n    \r" +
                    "\n    a.prevbtn, a.nextbtn, .paginate_button.previous, .paginate_button.next {\r\n        text" +
                    "-decoration: none;\r\n       -moz-border-bottom-colors: none;\r\n        -moz-border-left-co" +
                    "lors: none;\r\n        -moz-border-right-colors: none;\r\n        -moz-border-top-colors: none" +
                    ";\r\n        background-color: #F5F5F5;\r\n        background-image: -moz-linear-gradient(cente" +
                    "r top , #FFFFFF, #E6E6E6);\r\n        background-repeat: repeat-x;\r\n        border-color: #CCC" +
                    "CCC #CCCCCC #BBBBBB;\r\n        border-image: none;\r\n        border-radius: 4px 4px 4px 4px;\r" +
                    "\n        border-style: solid;\r\n        border-width: 1px;\r\n        box-shadow: 0 1px 0 r" +
                    "gba(255, 255, 255, 0.2) inset, 0 1px 2px rgba(0, 0, 0, 0.05);\r\n        cursor: pointer;\r\n  " +
                    "      display: inline-block;\r\n        font-size: 12px;\r\n        line-height: 12px;\r\n    " +
                    "    margin-bottom: 0;\r\n        outline: medium none !important;\r\n        padding: 4px 5px 3" +
                    "px 6px;\r\n        position: relative;\r\n        text-align: center;\r\n        text-shadow: 0 1" +
                    "px 1px rgba(255, 255, 255, 0.75);\r\n        vertical-align: middle;\r\n        white-space: nowr" +
                    "ap;\r\n        font-weight: bold;\r\n        margin-top: -4px;\r\n    }\r\n    \r\n    a.prevbtn img, a." +
                    "nextbtn img {\r\n        margin-top: -9px;\r\n    }\r\n    \r\n    @supports (-ms-ime-align:auto) {" +
                    "\r\n        a.prevbtn img, a.nextbtn img { margin-top: -2px; } /* Edge */\r\n    }\r\n    \r\n    " +
                    "a.prevbtn:hover, a.nextbtn:hover {\r\n        background-color: #E6E6E6;\r\n        -moz-transitio" +
                    "n: background-position 0.1s linear 0s;\r\n        background-color: #E6E6E6;\r\n        backgro" +
                    "und-position: 0 -15px;\r\n        color: #333333;\r\n        text-decoration: none;\r\n    }\r" +
                    "\n    \r\n    a.prevbtn.disabled, a.nextbtn.disabled {\r\n        background-color: #E6E6E6;\r\n" +
                    "        background-image: none;\r\n        box-shadow: none;\r\n        cursor: default;\r\n   " +
                    "     opacity: 0.65;\r\n        color: #808080;\r\n    }\r\n    \r\n    a.prevbtn.disabled:hover, a." +
                    "nextbtn.disabled:hover {\r\n        color: #555;\r\n        cursor: default;\r\n    }\r\n    \r\n    h" +
                    "tml.noscroll\r\n    {\r\n        position: fixed; \r\n        overflow-y: scroll;\r\n        width:" +
                    " 100%;\r\n    }\r\n    \r\n    .unicodefont {\r\n        font-family: Lucida Sans Unicode, Arial U" +
                    "nicode MS, Arial;\r\n    }\r\n    .unicodefont:not(#foo) {\r\n        font-family: Arial,sans-s" +
                    "erif;\r\n    }\r\n    \r\n    #infoBalloon ul{\r\n        margin-left: 20px;\r\n        padding: 0" +
                    "px;\r\n    }\r\n    #infoBalloon {\r\n        max-width: 300px; \r\n        position: fixed; \r\n  " +
                    "      z-index:1001; \r\n        background-color: white; \r\n        border: 1px solid #DFDFDF" +
                    ";\r\n        box-shadow: 2px 2px 6px #C2C2C2;\r\n        border-radius: 3px;\r\n    }\r\n\t\r\n\t p.Mso" +
                    "Normal, li.MsoNormal, div.MsoNormal\r\n\t{\r\n\t    margin:0cm;\r\n\t    margin-bottom:.0001pt;\r\n" +
                    "\t}\r\n\r\n    p.MsoListParagraph, li.MsoListParagraph, div.MsoListParagraph\r\n\t{\r\n\t    margin" +
                    "-top:0in;\r\n\t    margin-right:0in;\r\n\t    margin-bottom:0in;\r\n\t    margin-left:.5in;\r\n\t   " +
                    " margin-bottom:.0001pt;\r\n\t}\r\n\t\r\n\t.MultiFile-label a {\r\n\t    background: url(\"../images/" +
                    "delete16.png\") no-repeat;\r\n        text-indent: -9999px;\r\n\t    width: 16px;\r\n\t    height:" +
                    " 16px;\r\n\t    display: block;\r\n\t    overflow: hidden;\r\n\t    float: left;\r\n\t    margin-r" +
                    "ight: 5px;\r\n\t    margin-top: 5px;\r\n\t    margin-left: 5px;\r\n        opacity: 0.80;\r\n\t}" +
                    "\r\n    \r\n    .MultiFile-label a:hover {\r\n        opacity: 0.90;\r\n    }\r\n    \r\n    .MultiFi" +
                    "le-label span {\r\n        display: block;\r\n        background-color: #edf2f5;\r\n        bord" +
                    "er: 1px solid #b1c6f5;\r\n        border-radius: 3px;\r\n        color: #000000;\r\n        font" +
                    "-family: Arial,Helvetica,sans-serif;\r\n        font-size: 12px;\r\n        padding: 4px 5px 0 " +
                    "4px;\r\n        height: 20px;\r\n        max-width: 250px;\r\n        white-space: nowrap;\r\n   " +
                    "     text-overflow: ellipsis;\r\n        overflow: hidden;\r\n    }\r\n\r\n    .MultiFile-label {\r" +
                    "\n        margin-top: 5px;\r\n    }    \r\n\r\n    .MultiFile-label:last-child {\r\n        margin" +
                    "-bottom: 5px;\r\n    }\r\n    \r\n    .MultiFile-label span b {\r\n        font-weight: 100;\r\n  " +
                    "      overflow: hidden;\r\n        text-overflow: ellipsis;\r\n        max-width: 175px;\r\n    " +
                    "    white-space: nowrap;\r\n        margin-left: 3px;\r\n    }\r\n    \r\n    @media screen and (-" +
                    "webkit-min-device-pixel-ratio:0)\r\n    { \r\n        .MultiFile-applied {\r\n            positio" +
                    "n: absolute;\r\n            top: -10000000px;\r\n        }\r\n    }\r\n\r\n    /* helpdesk notific" +
                    "ations */\r\na.notifications, a.unassignedtickets, a.eventreminders, a.warningsFeaturesInfo, a" +
                    ".scanservernotifications\r\n    {\r\n        text-decoration: none;\r\n    }\r\n\r\n    ");
            // Legacy notification buttons: white text, a 5px radius, 200px width and a repeated
            // bar background. The background path begins with '/', so it resolves against the site
            // root, whereas the ../images paths resolve against this stylesheet's folder.
            if (!LS.Utility.ApplicationProperties.IsUiModernizationEnabled()) {
                __w.Write("\r\n        .notifications, .unassignedtickets, .eventreminders, .warningsFeaturesInfo, " +
                        ".scanservernotifications\r\n        {\r\n            color: #ffffff; \r\n            bord" +
                        "er-radius: 5px;  \r\n            border: 1px solid #333333;  \r\n            padding: 5px; w" +
                        "idth: 200px;  \r\n            background-image: url(/images/bar1.png); \r\n            backgr" +
                        "ound-repeat: repeat-x;  \r\n        }\r\n    ");
            }
            // Opens the shared rule for the count badge span inside each notification link. The
            // badge shape comes from the branch below and its colours from the text that follows
            // it.
            __w.Write("\r\n\r\n    .notifications > span, .unassignedtickets > span, .eventreminders > span, .war" +
                    "ningsFeaturesInfo > span, .scanservernotifications > span\r\n    {\r\n        \r\n        ");
            // Modernized badge: a pill shape, since a 100px radius on a small box rounds both ends
            // fully, with 10px text at weight 500. inline-block makes the vertical padding take up
            // space in the line.
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled()) {
                // line-height 10px equals the font size, so the pill's height is the text plus 3px
                // padding above and below.
                __w.Write("\r\n            padding: 3px 5px;\r\n            border-radius: 100px;\r\n       " +
                        "     margin: 0px 2px;\r\n            font-weight: 500;\r\n            font-size: 10px;\r\n  " +
                        "          display: inline-block;\r\n            line-height: 10px;\r\n        ");
            }
            else {
                // Legacy badge: a circle from the 50% radius, 11px bold text and a drop shadow.
                // right -7px and top -9px move the span only when it is positioned, and this rule
                // does not set position.
                __w.Write("\r\n            padding: 2px 4px 2px 4px;\r\n            border-radius: 50%;\r\n      " +
                        "      font-weight: bold;\r\n            font-size: 11px;\r\n            box-shadow: 0 1p" +
                        "x 3px #333333;\r\n            right: -7px;\r\n            top: -9px;\r\n        ");
            }
            // Written after the branch and shared by both badges: orange-red background and white
            // text, which override any colour a branch sets. It then positions the notification
            // containers and opens the shared drop-down panel rule (390px to 450px wide), left
            // open for placement and decoration.
            __w.Write("\r\n        background-color: #FF5F3D;\r\n        color: #ffffff;\r\n    }\r\n\r\n    #notifica" +
                    "tions, #unassignedtickets, #eventreminders,  #scanservernotifications, #licensewarnings\r" +
                    "\n    {\r\n        z-index: 1001;   \r\n        position: relative;\r\n        vertical-align:" +
                    " top;\r\n        width: auto;\r\n    }\r\n\r\n    #notifications table, #unassignedtickets table" +
                    ", table, #eventreminders table, #scanservernotifications table, #licensewarnings table\r\n " +
                    "   {\r\n        border-collapse: collapse;\r\n    }\r\n\r\n    #notificationsdiv, #unassignedtic" +
                    "ketsdiv, #eventremindersdiv, #scanservernotificationsdiv, #licensewarningsdiv\r\n    {\r\n  " +
                    "      list-style: none;\r\n        min-width: 390px;\r\n        max-width: 450px;        \r\n " +
                    "       ");
            // The panel's top offset depends only on the modernization flag: 55px modernized, 43px
            // legacy, 12px apart. The decoration branch below also needs the notifications toggle,
            // so modernization on with the toggle off gives top 55px with the legacy border and
            // shadow.
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled()) {
                // 55px places the panel below the taller modernized header.
                __w.Write("\r\n            top: 55px;\r\n        ");
            }
            else {
                // 43px places the panel below the legacy header.
                __w.Write("\r\n            top: 43px;\r\n        ");
            }
            // Both flags on: neutral border, a wide soft shadow, 6px corners, a light neutral
            // panel background, Inter font and z-index 100. user-select none stops text selection
            // inside the panel.
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled() && Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled) {
                // z-index 100 here replaces nothing from the shared rule, which sets none, so it
                // decides the panel's stacking within its stacking context.
                __w.Write("\r\n            border: 1px solid var(--global-neutral-30);\r\n            box-shadow: " +
                        "0px 10px 30px rgba(176, 178, 181, 0.2);\r\n            border-radius: 6px;\r\n        " +
                        "    background-color: var(--global-neutral-20);\r\n            font-family: \'Inter\';\r\n  " +
                        "          font-style: normal;\r\n            font-weight: 400;\r\n            color: var(-" +
                        "-global-neutral-100);\r\n            user-select: none;\r\n            z-index: 100;\r\n      " +
                        "  ");
            }
            else {
                // Any other flag combination gets the legacy look: a grey shadow, solid border,
                // white background and 2px padding. Of the four on/off states of the two flags,
                // three land here; only the state with both on takes the branch above.
                __w.Write("\r\n            box-shadow: 0 4px 8px #888888;\r\n            border: solid 1px #b6b6b6;" +
                        "\r\n            background-color: white;\r\n            padding: 2px;\r\n        ");
            }
            // Shared tail of the panel rule: fixed to the viewport 10px from the right, with
            // vertical scrolling and hidden horizontal overflow. It then sizes the event-reminder
            // panel (438px, min 420px), caps the unassigned-tickets list at 430px and opens the
            // panel header paragraph rule, left open after its 5px padding.
            __w.Write("\r\n        right: 10px;\r\n        overflow-y: auto;\r\n        overflow-x: hidden;\r\n" +
                    "        position: fixed;\r\n    }\r\n\r\n    #eventremindersdiv {\r\n        min-width: 420px;\r\n " +
                    "       width: 438px;\r\n    }\r\n    \r\n    #unassignedticketsdiv > div\r\n    {\r\n        max-" +
                    "height: 430px;\r\n    }\r\n        \r\n    #notificationsdiv > div, #unassignedticketsdiv > div" +
                    ", .widgettasksdiv > div\r\n    {\r\n        overflow-y: auto;\r\n        overflow-x: hidden;\r\n" +
                    "    }\r\n\r\n    #notificationsdiv > p, #unassignedticketsdiv > p, #eventremindersdiv p, .widg" +
                    "ettasksdiv p, #licensewarningsdiv p\r\n    {\r\n        margin: 0;\r\n        padding: 5px;\r\n " +
                    "       ");
            // Both flags on: headers get a neutral bottom line and keep the inherited font size.
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled() && Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled) {
                // The line colour comes from the same custom property as the panel border.
                __w.Write("\r\n            border-bottom: 1px solid var(--global-neutral-30);\r\n        ");
            }
            else {
                // Otherwise headers use 13px text over a light grey line.
                __w.Write("\r\n            font-size: 13px;\r\n            border-bottom: 1px solid #D3D3D3;\r\n       " +
                        " ");
            }
            // Closes the header rule with bold weight in every flag state.
            __w.Write("\r\n        font-weight: bold;\r\n    }\r\n\r\n    ");
            // Both flags on: panel headers other than .rightmenuitemarrow items become white bars
            // with rounded top corners. margin-top -1px shifts each header up one pixel onto the
            // panel's 1px top border.
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled() && Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled) {
                // The 6px top radius matches the panel's 6px corners, so the header's rounding
                // follows the panel outline.
                __w.Write("\r\n        #notificationsdiv > p:not(.rightmenuitemarrow), #unassignedticketsdiv > p:no" +
                        "t(.rightmenuitemarrow), #eventremindersdiv p:not(.rightmenuitemarrow), #licensewarningsdi" +
                        "v p:not(.rightmenuitemarrow), #scanservernotificationsdiv p:not(.rightmenuitemarrow) {\r\n" +
                        "            padding: 10px 16px;\r\n            background: var(--global-white-100);\r\n   " +
                        "         font-size: 12px;\r\n            font-weight: 600;\r\n            border-top-left-r" +
                        "adius: 6px;\r\n            border-top-right-radius: 6px;\r\n            margin-top: -1px;" +
                        "\r\n            color: var(--global-neutral-90);\r\n            margin-bottom: 0px;\r\n      " +
                        "  }\r\n    ");
            }
            // Both flags on: rows become separate white cards. 'border-collapse: separate' with
            // 2px vertical spacing leaves gaps between rows, and the first and last cells carry
            // the rounded corners because borders and backgrounds belong to each cell. It also
            // styles snooze and dismiss controls, empty-state rows, coloured dots, and severity
            // cells with a 4px left stripe coloured from a custom property. This condition and the
            // one just after are exact complements, so exactly one of the two blocks is written.
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled() && Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled) {
                // Every cell gets a white background here, so the 2px gaps between rows show the
                // panel background and read as separators.
                __w.Write("\r\n        #notificationsdiv tr td, #unassignedticketsdiv tr td, #eventremindersdiv tr td" +
                        ", #scanservernotificationsdiv tr td, #licensewarningsdiv tr td {\r\n            background:" +
                        " var(--global-white-100);\r\n        }\r\n        #notificationsdiv > div > table, #unassig" +
                        "nedticketsdiv > div > table, #eventremindersdiv > div > table, #scanservernotificationsd" +
                        "iv table, #licensewarningsdiv > div table {\r\n            border-collapse: separate; \r\n " +
                        "           border-spacing: 0 2px;\r\n            padding: 8px;\r\n        }\r\n        #notif" +
                        "icationsdiv td:first-child, #unassignedticketsdiv td:first-child, #eventremindersdiv td:" +
                        "first-child, #scanservernotificationsdiv td:first-child, #licensewarningsdiv td:first-ch" +
                        "ild {\r\n            border-top-left-radius: 4px;\r\n            border-bottom-left-radius: " +
                        "4px;\r\n            padding-left: 12px;\r\n            padding-right: 10px;\r\n        }\r\n   " +
                        "     #notificationsdiv td:last-child, #unassignedticketsdiv td:last-child, #eventremindersd" +
                        "iv td:last-child, #scanservernotificationsdiv td:last-child, #licensewarningsdiv td:last" +
                        "-child {\r\n            border-top-right-radius: 4px;\r\n            border-bottom-right-rad" +
                        "ius: 4px;\r\n            padding-right: 12px;\r\n        }\r\n        #notificationsdiv td, #" +
                        "unassignedticketsdiv td, #eventremindersdiv td, #scanservernotificationsdiv td, #licensew" +
                        "arningsdiv td {\r\n            padding-top: 12px;\r\n            padding-bottom: 12px;\r\n     " +
                        "   }\r\n        #notificationsdiv table *, #unassignedticketsdiv table *, #eventremindersd" +
                        "iv table *, #scanservernotificationsdiv table *, #licensewarningsdiv table * {\r\n         " +
                        "   color: var(--global-neutral-80);\r\n            font-weight: 400;\r\n        }\r\n        #" +
                        "notificationsdiv table b, #unassignedticketsdiv table b, #eventremindersdiv table b, #sc" +
                        "anservernotificationsdiv table b, #licensewarningsdiv table b {\r\n            color: var(-" +
                        "-global-neutral-100);\r\n            font-weight: 600;\r\n        }\r\n        #eventreminder" +
                        "sdiv .snoozeevent, #licensewarningsdiv a, #scanservernotificationsdiv a {\r\n            " +
                        "padding: 5px 8px;\r\n            background: var(--global-neutral-10);\r\n            bor" +
                        "der: 1px solid var(--global-neutral-60);\r\n            border-radius: 4px;\r\n            " +
                        "color: var(--global-neutral-80) !important;\r\n            float: left;\r\n            margi" +
                        "n-right: 8px;\r\n        }\r\n        #eventremindersdiv .snoozeevent:hover, #licensewarnings" +
                        "div a:hover, #scanservernotificationsdiv a:hover {\r\n            text-decoration: none;\r" +
                        "\n            background: var(--global-neutral-30);\r\n            color: var(--global-neut" +
                        "ral-80);\r\n        }\r\n        #eventremindersdiv img.dismissevent, #eventremindersdiv img.c" +
                        "heckevent, #notificationsdiv img.notificationcheck, #licensewarningsdiv img.closeFeature" +
                        "Info, #licensewarningsdiv img.closeLocalInstallationNotification {\r\n            float: ri" +
                        "ght;\r\n            opacity: 0.9;\r\n            cursor: pointer;\r\n        }\r\n        #eve" +
                        "ntremindersdiv img.dismissevent:hover, #eventremindersdiv img.checkevent:hovert, #notifi" +
                        "cationsdiv img.notificationcheck:hover, #licensewarningsdiv img.closeFeatureInfo:hover, " +
                        "#licensewarningsdiv img.closeLocalInstallationNotification:hover {\r\n            opacity: " +
                        "0.7;\r\n        }\r\n        #eventremindersdiv .snoozeselect {\r\n            background: var" +
                        "(--global-white-100);\r\n            border: 1px solid var(--global-neutral-60);\r\n         " +
                        "   border-radius: 4px;\r\n            padding: 5px 8px;\r\n            height: 27px;\r\n      " +
                        "  }\r\n        #noEventsRow td, #noUnassignedTicketsRow td, #noNotificationsRow td, #noIn" +
                        "stallationStatusesTable td, #noInstallationStatusAlertsRow td {\r\n            background: " +
                        "transparent !important;\r\n            padding: 8px 16px 10px 16px;\r\n        }\r\n        #" +
                        "noEventsRow div, #noUnassignedTicketsRow div, #noNotificationsRow div, #noInstallationSt" +
                        "atusesTable div, #noInstallationStatusAlertsRow div {\r\n            text-align: center;" +
                        "\r\n            color: var(--global-neutral-80);\r\n        }\r\n        #noEventsRow div b" +
                        ", #noUnassignedTicketsRow b, #noNotificationsRow div b, #noInstallationStatusesTable div" +
                        " b, #noInstallationStatusAlertsRow div b {\r\n            color: var(--global-neutral-90" +
                        ");\r\n        }\r\n        #noEventsRow td img, #noUnassignedTicketsRow img, #noNotification" +
                        "sRow img, #noInstallationStatusesTable img, #noInstallationStatusAlertsRow img {\r\n     " +
                        "       margin-bottom: 8px;\r\n        }\r\n        .coloredDot {\r\n            font-size: 6p" +
                        "x;\r\n            width: 8px;\r\n            height: 8px;\r\n            border-radius: 5px" +
                        ";\r\n            display: inline-block;\r\n            margin: 4px 0px 0px 4px;\r\n        }" +
                        "\r\n\r\n        td.NotificationBorderWarning {\r\n            border: 0px solid var(--global-" +
                        "orange-50-base); \r\n            border-radius: 4px; \r\n            border-left-width: 4px" +
                        ";\r\n            padding-top: 6px;\r\n            background-color: white;\r\n        }\r\n   " +
                        "     td.NotificationBorderInfo {\r\n            border: 0px solid var(--global-cyan-50); " +
                        "\r\n            border-radius: 4px; \r\n            border-left-width: 4px;\r\n            pad" +
                        "ding-top: 6px;\r\n            background-color: white;\r\n        }\r\n        td.Notification" +
                        "BorderError {\r\n            border: 0px solid var(--global-red-50-base); \r\n            bor" +
                        "der-radius: 4px; \r\n            border-left-width: 4px;\r\n            padding-top: 6px;\r\n " +
                        "           background-color: white;\r\n        }\r\n    ");
            }
            // The complement of the previous condition by De Morgan: true unless both flags are
            // on. Legacy panels get a row hover highlight and a pointer cursor; the modernized
            // cards get neither from this sheet.
            if (!LS.Utility.ApplicationProperties.IsUiModernizationEnabled() || !Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled) {
                // Header paragraphs of the scan-server panel get the same 13px bold styling that
                // the legacy header rule gives the other panels.
                __w.Write("\r\n        #scanservernotificationsdiv p\r\n        {\r\n            font-size: 13px;\r\n    " +
                        "        font-weight: bold;\r\n            margin: 0;\r\n            padding: 5px;\r\n    " +
                        "    }\r\n\r\n        #notificationsdiv table tr:hover, #unassignedticketsdiv table tr:hov" +
                        "er, #eventremindersdiv table tr:hover, .widgettasksdiv table tr:hover\r\n        {\r\n    " +
                        "        cursor: pointer;\r\n            background-color: whitesmoke;\r\n        }\r\n    ");
            }
            // Only with both flags on does the following selector list start with the
            // notifications rows. The written text ends in ', ' so it joins the list that the next
            // write begins; in any other state the list starts at #unassignedticketsdiv and
            // notification rows get no separator from this rule.
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled() && Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled) {
                // The trailing comma and space are what make this text part of the next selector
                // list.
                __w.Write("#notificationsdiv table tr:not(:last-child) td, ");
            }
            // Separator for every row but the last in each list: a light grey bottom border with
            // top alignment.
            __w.Write("#unassignedticketsdiv table tr:not(:last-child) td, #eventremindersdiv table tr:not(" +
                    ":last-child) td, #scanservernotifications div table tr:not(:last-child) td, .widgettasksdiv t" +
                    "able tr:not(last-child) td, #licensewarnings div table tr:not(:last-child) td\r\n    {\r\n   " +
                    "     border-bottom: solid 1px lightgrey;\r\n        vertical-align: top;\r\n    }\r\n\r\n    ");
            // Same complement condition as before: legacy cells get 5px vertical and 1px
            // horizontal padding. With both flags on, cells take their 12px padding from the
            // modernized block instead.
            if (!LS.Utility.ApplicationProperties.IsUiModernizationEnabled() || !Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled) {
                // 'padding: 5px 1px' sets top and bottom to 5px and left and right to 1px.
                __w.Write("\r\n        #notificationsdiv table tr > td, #unassignedticketsdiv table tr > td, #eventr" +
                        "emindersdiv table tr > td, .widgettasksdiv tavle tr > td \r\n        {\r\n            pad" +
                        "ding: 5px 1px;\r\n        }\r\n    ");
            }
            // Unconditional: spacing inside notification rows, definition lists in license and
            // error details, and the snooze and dismiss controls. The chunk stops inside the url('
            // of the dismiss icon so the next call can insert the prefix.
            __w.Write("\r\n\r\n    #notificationsdiv table tr > td div\r\n    {\r\n        margin-bottom: 3px;\r\n      " +
                    "  width: 100%;\r\n    }\r\n\r\n    #licensewarnings dl , \r\n    #serverErrorDetails dl, \r\n    #cl" +
                    "oudConfigErrorDetails dl, \r\n    #aboveassetlimitdetails dl {\r\n        margin: 0px;\r\n    }" +
                    "\r\n    #licensewarnings dd , \r\n    #serverErrorDetails dd, \r\n    #cloudConfigErrorDetails " +
                    "dd, \r\n    #aboveassetlimitdetails dd> {\r\n        margin: 8px 0px 8px 5px;\r\n    }\r\n    #li" +
                    "censewarnings b, \r\n    #serverErrorLinks b, \r\n    #cloudConfigErrorLinks b {\r\n        col" +
                    "or: #000000;\r\n    }\r\n    \r\n    .snoozeselect \r\n    {\r\n        font-size: 12px;\r\n        " +
                    "height: 24px;\r\n        vertical-align: middle;\r\n    }\r\n    .snoozeselect, .snoozeevent, ." +
                    "dismissevent \r\n    {\r\n        display: inline-block;  \r\n    }\r\n    .dismissevent b\r\n   " +
                    " {\r\n        padding-left: 14px;\r\n        background: url(\'");
            // Same prefix scheme as the credential icons, here for the tick image.
            __w.Write(global::LS.General.PathPrefix());
            // The tick is scaled to 12px and the text starts at 14px, leaving a 2px gap after the
            // icon. The chunk closes the rule and opens the snooze rule up to its url('.
            __w.Write("images/tick.png\') no-repeat;\r\n        background-size: 12px; \r\n    }\r\n    .snoozeevent" +
                    " b\r\n    {\r\n        padding-left: 14px;\r\n        background: url(\'");
            // Prefix for the bell image.
            __w.Write(global::LS.General.PathPrefix());
            // The bell sits 1px lower (position 0px 1px), also scaled to 12px with the same 14px
            // indent. The chunk closes the rule and forces black text on .stoppropagation links.
            __w.Write("images/bell.png\') 0px 1px no-repeat;\r\n        background-size: 12px;  \r\n    }\r\n    .sto" +
                    "ppropagation {\r\n        color: #000000 !important;\r\n        white-space: normal;\r\n    }" +
                    "\r\n    .stoppropagation:hover{\r\n        color: #000000;\r\n        text-decoration: none;\r" +
                    "\n    }\r\n\r\n    ");
            // Modernized: the user-settings form switches to Inter at weight 400 with the neutral
            // text colour.
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled()) {
                // Colour comes from --global-neutral-100, as in the other modernized panels.
                __w.Write("\r\n        #frmusersettings\r\n        {\r\n            font-family: \'Inter\';\r\n       " +
                        "     font-style: normal;\r\n            font-weight: 400;\r\n            color: var(--globa" +
                        "l-neutral-100);\r\n        }\r\n    ");
            }
            else {
                // Legacy: labels in the user-settings form take 90% of the width, which pushes
                // each following field onto its own line.
                __w.Write("\r\n        #frmusersettings label {\r\n            width: 90%;\r\n        }\r\n    ");
            }
            // Unconditional general rules: textarea, deployment panels, schedules, day and time
            // pickers, security tables, ticket badges, dialogs, kb preview, info and license bars,
            // the Exchange widget. The h1 to h6 rules here (32, 18, 15, 13, 11, 9px bold) come
            // after the early reset to 100% normal and override it by source order. Each coloured
            // bar draws a hard 6px left stripe with a gradient whose colour changes at 6px, such
            // as #81ca1c to #eaeaea.
            __w.Write("\r\n    \r\n    /* DEPLOYMENT */\r\n    \r\n    /* GENERAL */\r\ntextarea\r\n{\r\n    resize: none;\r" +
                    "\n    font: -webkit-small-control;\r\n    font-family: Arial, sans-serif;\r\n    font-size: 12px" +
                    ";\r\n    color: #333333;\r\n    border: 2px rgb(238, 238, 238) inset;\r\n}\r\n\r\n.icon\r\n{\r\n    widt" +
                    "h: 10px;\r\n    height: 10px;\r\n    padding-top: 2px;\r\n    margin-right: 2px;\r\n}\r\n\r\n.icon2\r\n{\r" +
                    "\n    padding-top: 2px;\r\n    margin-right: 1px;\r\n}\r\n\r\n.configtable .noHover:hover {\r\n    te" +
                    "xt-decoration: none;\r\n}\r\n\r\n.infoIcon {\r\n    margin-left: 5px;\r\n    position: relative;\r" +
                    "\n    top: 6px;\r\n}\r\n\r\n.executeNow.disabledBtn:link {\r\n    color: rgb(167, 167, 167);\r\n}\r\n\r\n" +
                    ".executeNow.disabledBtn:visited {\r\n    color: rgb(167, 167, 167);\r\n}\r\n\r\n.executeNow.disabledB" +
                    "tn:hover {\r\n    color: rgb(167, 167, 167);\r\n    text-decoration: initial;\r\n    background: #E" +
                    "6E6E6;\r\n}\r\n\r\n.executeNow.disabledBtn:active {\r\n    box-shadow: none !important;\r\n}\r\n\r\n.execute" +
                    "Now.disabledBtn:hover {\r\n    background: #F5F5F5 !important;\r\n}\r\n\r\n\r\n.oddEvenTable tr:nth-chil" +
                    "d(even){\r\n    background: #F6F6F6\r\n}\r\n\r\n/* DEPLOYMENT */\r\n\r\n.topBar {\r\n    overflow: hidden" +
                    ";\r\n}\r\n\r\n.leftContent\r\n{\r\n    width: 392px;\r\n    float: left;\r\n    background-image: url(" +
                    "\"../images/arrowup.png\");\r\n    background-repeat: no-repeat;\r\n    margin-top: 15px;\r\n}\r\n\r" +
                    "\n.leftContent table\r\n{\r\n    border: none;\r\n    overflow: hidden;\r\n}\r\n.leftContent table th" +
                    "\r\n{\r\n    border-top: 0px;\r\n}\r\n\r\n.leftContent table td\r\n{\r\n    overflow: hidden;\r\n    text-" +
                    "overflow: ellipsis;\r\n    white-space: nowrap;\r\n}\r\n\r\n#rightContent\r\n{\r\n    padding: 6px 15p" +
                    "x 20px 15px;\r\n    border-bottom: 1px solid #B6B6B6;\r\n    border-left: 1px solid #B6B6B6;\r\n}" +
                    "\r\n\r\n#leftPanel\r\n{\r\n    width: 381px;\r\n}\r\n\r\n.topBar\r\n{\r\n    background-image: url(../ima" +
                    "ges/topbar.png);\r\n    background-repeat: repeat-x;\r\n    height: 20px;\r\n    font-size: 12px;" +
                    "\r\n    font-weight: bold;\r\n    text-align: left;\r\n    color: #333333;\r\n    padding-left: 6p" +
                    "x;\r\n    padding-top: 4px;\r\n    padding-bottom: 2px;\r\n    border-bottom: 1px solid #b6b6b6;" +
                    "\r\n    border-top: 1px solid #b6b6b6;\r\n}\r\n\r\n.contentTbl td\r\n{\r\n    padding-top: 10px;\r\n}" +
                    "\r\n\r\n.contentTbl td td\r\n{\r\n    padding-top: 0;\r\n}\r\n\r\n.contentTbl td:nth-child(1)\r\n{\r\n   " +
                    " vertical-align: top;\r\n    width: 100px;\r\n}\r\n\r\n.contentTbl td:nth-child(1):not([colspan=\"4" +
                    "\"])\r\n{\r\n    padding-right: 15px;\r\n}\r\n\r\n.contentTbl td td:nth-child(1)\r\n{\r\n    padding-ri" +
                    "ght: 2px !important;\r\n    vertical-align: middle;\r\n    width: inherit;\r\n}\r\n\r\n.contentTblD" +
                    "eployment td\r\n{\r\n    padding-top: 10px;\r\n}\r\n\r\n.contentTblDeployment td td\r\n{\r\n    padding-" +
                    "top: 0;\r\n}\r\n\r\n.contentTblDeployment td td:nth-child(1)\r\n{\r\n    padding-right: 2px !importan" +
                    "t;\r\n    vertical-align: middle;\r\n    width: inherit;\r\n}\r\n\r\n#packageTbl {\r\n    max-width:" +
                    " 390px;\r\n    width: 390px;\r\n    display: block;\r\n    table-layout: fixed;\r\n}\r\n\r\n#packageTb" +
                    "l td:nth-child(2){\r\n    max-width: 162px;\r\n}\r\n\r\n#packageTbl th {\r\n    border-top: 1px solid" +
                    " #B6B6B6;\r\n}\r\n\r\n.packageTblNoPaging {\r\n    margin-top: 15px;\r\n}\r\n\r\n#stepTbl {\r\n    width: 10" +
                    "0%;\r\n}\r\n\r\n#stepTbl td:nth-child(4){\r\n    width: 261px;\r\n    max-width: 261px;\r\n    text-ove" +
                    "rflow: ellipsis;\r\n    overflow: hidden;\r\n}\r\n\r\n#packageDetails\r\n{\r\n    margin-top: 39px;\r\n}" +
                    "\r\n\r\n.selectedrow\r\n{\r\n    background-color: HighLight;\r\n    color: HighLightText;\r\n}\r\n\r\n#s" +
                    "tepTypeSection\r\n{\r\n    margin-top: 20px;\r\n}\r\n\r\n.spinner\r\n{\r\n    width: 20px;\r\n}\r\n\r\n#pa" +
                    "ckageDescription\r\n{\r\n    height: 75px;\r\n    width: 96.5%;\r\n    white-space: pre-wrap;\r\n}\r\n" +
                    "\r\n.maxWidth {\r\n    width: 100%;\r\n}\r\n\r\n.dialogTxt, .dialogTxtarea {\r\n    width: 100%;\r\n " +
                    "   min-width: 373px;\r\n}\r\n\r\n#conditionTbl td.disabled { \r\n    background-color: silver;\r\n}\r\n\r" +
                    "\n#conditionTbl select{\r\n    width: 80px; \r\n}\r\n\r\n#conditionTd {\r\n    width: 600px;\r\n}\r\n\r\n.bigT" +
                    "d {\r\n    max-width: 300px;\r\n}\r\n\r\n.mediumTd {\r\n    max-width: 150px;\r\n}\r\n\r\n#softTable_wrap" +
                    "per {\r\n    width: 505px !important;\r\n    background: #E9E9E9;\r\n    box-shadow: 1px 1px 5px;" +
                    "\r\n}\r\n\r\n.dataTables_filter {\r\n    display: none;\r\n}\r\n\r\n.pName {\r\n    max-width: 200px;\r\n}\r" +
                    "\n/*Schedules */\r\n\r\n#scheduleTbl {\r\n    float: none;\r\n}\r\n\r\n#configTbl {\r\n    float: none;\r\n}" +
                    "\r\n\r\n#serverTabs {\r\n    border: none;\r\n}\r\n\r\n#serverTabs .ui-tabs {\r\n    border: none;\r\n    p" +
                    "adding: 0px;\r\n} \r\n\r\n#serverTabs .ui-tabs-panel {\r\n    padding: 6px;\r\n    overflow-y: aut" +
                    "o;\r\n    max-height: 400px;\r\n    border: none;\r\n    border-left: 1px solid #B6B6B6;\r\n    bor" +
                    "der-top: 1px solid #B6B6B6;\r\n    border-bottom: 1px solid #B6B6B6;\r\n    border-right: 1px so" +
                    "lid #B6B6B6;\r\n    border-bottom-right-radius: 0px;\r\n    border-bottom-left-radius: 0px;\r\n  " +
                    "  border-bottom-left-radius: 0px;\r\n    border-bottom-right-radius: 0px;\r\n}    \r\n#serverTabs" +
                    " .ui-widget-header \r\n{\r\n    background: none;\r\n    border: none;       \r\n}\r\n#serverTabs .ui" +
                    "-widget-header li{\r\n    height: 18px;\r\n    margin-left: -2px;\r\n}\r\n#serverTabs .ui-widget-he" +
                    "ader li a\r\n{\r\n    padding: 2px;\r\n    padding-left: 5px;\r\n    padding-right: 5px;\r\n    heig" +
                    "ht: 5px;\r\n    font-style: normal;\r\n    font-weight: normal;\r\n}    \r\n     \r\n.ui-tabs-nav li a\r" +
                    "\n{\r\noutline:none;\r\n} \r\n/* weekday picker */\r\n\r\n#weekdayPicker {\r\n    border: 1px solid #9999" +
                    "99;\r\n    border-radius: 3px;\r\n    padding: 10px;\r\n    width: 297px;  \r\n    box-shadow: 1px " +
                    "1px 3px;\r\n    background: rgb(243, 243, 243);\r\n}\r\n\r\n.day\r\n{\r\n    display: inline-block;" +
                    "\r\n    zoom: 1;\r\n    border: 1px solid #999999;\r\n    height: 27px;\r\n    width: 37px;\r\n   " +
                    " border-radius: 5px;\r\n    cursor: pointer;\r\n    background: linear-gradient(top, #ededed 0%,#" +
                    "ffffff 38%,#ffffff 38%,#ededed 100%);\r\n    user-select: none;\r\n}\r\n\r\n.selectedDay {    \r\n    " +
                    "background: -linear-gradient(top, #71b5e2 0%,#ffffff 38%,#ffffff 38%,#87bfe5 100%);\r\n}\r\n\r\n\r\n" +
                    "/* timepickers */\r\n\r\n#dayPicker {\r\n    border: 1px solid #999999;\r\n    border-radius: 3px;\r" +
                    "\n    padding: 10px;\r\n    width: 232px;\r\n    height: 171px;\r\n    background: rgb(243, 243, " +
                    "243);\r\n    box-shadow: 1px 1px 3px;\r\n}\r\n\r\n#dayPickerHeader \r\n{\r\n    text-align: center;\r" +
                    "\n    background: rgb(226, 226, 226);\r\n    border-radius: 3px;\r\n    margin-bottom: 10px;\r" +
                    "\n    border: 1px solid #c5dbec;\r\n    padding-top: 5px;\r\n    height: 20px;\r\n    font-weigh" +
                    "t: bold;\r\n    \r\n    background: #5c9ccc url(../css/ralvorix/images/ui-bg_gloss-wave_55_5" +
                    "c9ccc_500x100.png) 50% 50% repeat-x;\r\n    color: #ffffff;\r\n    \r\n\r\n}\r\n\r\n.ui-datepicker-cale" +
                    "ndar a{\r\n    outline: none; \r\n}\r\n\r\n#dayPicker .ui-datepicker-today a{\r\n    border: 1px soli" +
                    "d #c5dbec ;\r\n    background: #dfeffc;\r\n    font-weight: bold;\r\n    color: #2e6e9e;\r\n}\r\n\r\n#da" +
                    "yPicker .ui-datepicker-today a.ui-state-active  {\r\n    border: 1px solid #c5dbec ;\r\n    bac" +
                    "kground: #dfeffc;\r\n    font-weight: bold;\r\n    color: #2e6e9e;\r\n}\r\n\r\n#dayPicker a.ui-state-ac" +
                    "tive {\r\n    border: 1px solid #c5dbec ;\r\n    background  : #dfeffc;\r\n    font-weight: bol" +
                    "d;\r\n    color: #2e6e9e;\r\n}\r\n\r\n#dayPicker .ui-state-highlight {\r\n    border: none;\r\n    backg" +
                    "round: none;\r\n}\r\n\r\n#dayPicker .ui-datepicker-header {\r\n    display: none;\r\n}\r\n\r\n#dayPicker" +
                    " thead {\r\n    display: none;\r\n}\r\n\r\n#dayPicker .ui-datepicker-today.ui-state-highlight a {\r\n  " +
                    "  background: #54B4FF;\r\n    color: #FFFFFF;\r\n}\r\n\r\n#dayPicker .ui-state-highlight a {\r\n    ba" +
                    "ckground: #54B4FF;\r\n    color: #FFFFFF;\r\n}\r\n\r\n.timepicker a.ui-state-active {\r\n    backgroun" +
                    "d: #54B4FF;\r\n    color: #FFFFFF;\r\n}\r\n\r\n/* css for timepicker (Tomas) */\r\n.ui-timepicker-div " +
                    ".ui-widget-header { margin-bottom: 8px; }\r\n.ui-timepicker-div dl { text-align: left; }\r\n.ui-ti" +
                    "mepicker-div dl dt { height: 25px; margin-bottom: -25px; }\r\n.ui-timepicker-div dl dd { margi" +
                    "n: 0 10px 10px 65px; }\r\n.ui-timepicker-div td { font-size: 90%; }\r\n.ui-tpicker-grid-label { " +
                    "background: none; border: none; margin: 0; padding: 0; }\r\n\r\n.ui-timepicker-rtl{ direction: " +
                    "rtl; }\r\n.ui-timepicker-rtl dl { text-align: right; }\r\n\r\n/* END css for timepicker */\r\n\r\n\r\n.s" +
                    "oberList {\r\n    list-style-type: none;\r\n    padding: 0px;\r\n    margin: 0px;\r\n}\r\n\r\n\r\n/* Secu" +
                    "rity Options */\r\n\r\n#defaultShareTbl {\r\n    border: 1px solid gray;\r\n    border-radius: 3px;" +
                    "\r\n    width: 400px;\r\n}\r\n\r\n#defaultShareTbl td:first-child{\r\n    background: rgb(248, 248" +
                    ", 248);\r\n    border-right: 1px solid gray;\r\n    width: 150px;\r\n}\r\n\r\n#defaultShareTbl td{\r\n  " +
                    "  padding: 5px 10px;\r\n}\r\n\r\n#defaultShareTbl tr:first-child td:first-child{\r\n    border-to" +
                    "p-left-radius: 3px;\r\n}\r\n\r\n#defaultShareTbl tr:first-child td:last-child{\r\n    border-top-r" +
                    "ight-radius: 3px;\r\n}\r\n\r\n#defaultShareTbl tr:last-child td:first-child{\r\n    border-bottom-l" +
                    "eft-radius: 3px;\r\n}\r\n\r\n#defaultShareTbl tr:last-child td:last-child{\r\n    border-bottom-right" +
                    "-radius: 3px;\r\n}\r\n\r\nimg.avatar {\r\n-webkit-border-radius: 50% !important;\r\n-moz-border-radi" +
                    "us: 50% !important;\r\n-ms-border-radius: 50% !important;\r\n-o-border-radius: 50% !important;" +
                    "\r\nborder-radius: 50% !important;\r\n}\r\n\r\n.ticketstate, .ticketpriority {\r\n    padding: 3px " +
                    "6px;\r\n    color: white !important;\r\n    font-weight: bold;\r\n    border-radius: 3px !import" +
                    "ant;\r\n    margin-right: 6px;\r\n    text-decoration:none;\r\n    white-space: nowrap;\r\n    zoom" +
                    ": 1;\r\n    display: inline-block;\r\n    text-overflow: ellipsis;\r\n}\r\n.ticketpriority {\r\n    b" +
                    "order-radius: 3px !important;\r\n}\r\n\r\ntable.configtable th\r\n{\r\n    background-image:none;\r\n" +
                    "    border: none;\r\n    border-bottom: 1px solid lightgray;\r\n    background: linear-gradient" +
                    "(to bottom, rgba(248,248,248,1) 0%,rgba(233,233,233,1) 100%);\r\n}\r\n\r\ntable.configtable td" +
                    "\r\n{\r\n    border-top: none;\r\n    border-bottom: none;\r\n    border-right: none;\r\n    border-" +
                    "left: none;\r\n    height: 20px;\r\n}\r\n        \r\n\r\n        \r\n\r\n\r\n\r\ntable.configtable>tbody>tr>td" +
                    ":not(:last-child)\r\n{\r\n    border-right: 1px solid rgb(228, 228, 228)\r\n}\r\n        \r\n        " +
                    "\r\ntable.configtable\r\n{\r\n        border: 1px solid rgb(221, 221, 221);\r\n        border-sp" +
                    "acing: 0px;\r\n        border-collapse: inherit;\r\n        border-radius: 3px;\r\n        box-s" +
                    "hadow: 1px 1px 4px rgb(61, 61, 61);\r\n}\r\n \r\n \r\n        \r\n#DialogLoader input[type=\'text\']," +
                    " #DialogLoader input[type=\'number\'], #DialogLoader textarea , #DialogLoader input[type=\'pass" +
                    "word\']{\r\n    border: 1px solid rgb(175, 175, 175);\r\n    border-radius: 4px;\r\n    padding: " +
                    "2px 7px;\r\n    box-sizing: border-box;\r\n}\r\n\r\n.appendDialog input[type=\'text\'], #DialogLoader " +
                    "input[type=\'number\'], .appendDialog input[type=\'password\'] , .appendDialog textarea{\r\n    bor" +
                    "der: 1px solid rgb(175, 175, 175);\r\n    border-radius: 4px;\r\n    padding: 2px 7px;\r\n    box-s" +
                    "izing: border-box;\r\n}\r\n\r\n#DialogLoader select{\r\n    border: 1px solid rgb(175, 175, 175);\r\n" +
                    "    border-radius: 3px;\r\n    padding: 2px 3px;\r\n}\r\n\r\n.appendDialog select{\r\n    border: 1px s" +
                    "olid rgb(175, 175, 175);\r\n    border-radius: 3px;\r\n    padding: 2px 3px;\r\n}\r\n\r\n    \r\nh1 {\r\n    f" +
                    "ont-weight: bold;\r\n    font-size: 32px;\r\n    margin-top: 15px;\r\n    margin-bottom: 15px;\r" +
                    "\n}\r\nh2 {\r\n    font-weight: bold;\r\n    font-size: 18px;\r\n    margin-top: 15px;\r\n    margin-bot" +
                    "tom: 15px;\r\n}\r\nh3 {\r\n    font-weight: bold;\r\n    font-size: 15px;\r\n    margin-top: 15px;\r\n" +
                    "    margin-bottom: 15px;\r\n}\r\nh4 {\r\n    font-weight: bold;\r\n    font-size: 13px;\r\n    margi" +
                    "n-top: 15px;\r\n    margin-bottom: 15px;\r\n}\r\nh5 {\r\n    font-weight: bold;\r\n    font-size: 11px" +
                    ";\r\n    margin-top: 15px;\r\n    margin-bottom: 15px;\r\n}\r\nh6 {\r\n    font-weight: bold;\r\n    font-" +
                    "size: 9px;\r\n    margin-top: 15px;\r\n    margin-bottom: 15px;\r\n}\r\n\r\ninput::-ms-clear { displa" +
                    "y: none; width: 0px; height: 0px; }\r\n\r\n#DialogLoader form, #DialogLoader2 form, .appendDial" +
                    "og form {\r\n    max-height: 650px !important;\r\n}\r\n\r\n/* kb preview */\r\n\r\n#kbsearchpreviewleft" +
                    ", #kbsearchpreviewinmenu {\r\n    background-color: #ffffff;\r\n    left: 0;\r\n    position: fix" +
                    "ed;\r\n    top: 26;\r\n    z-index: 3;\r\n    box-shadow: 1px 2px 2px #555;\r\n    border: solid 1px" +
                    " #888;\r\n    margin-left: 1px;\r\n    border-radius: 3px;\r\n    width: 330px;\r\n}\r\n#kbsearchprevie" +
                    "wleft table, #kbsearchpreviewinmenu table {\r\n    padding: 0px;\r\n    margin: 0px;\r\n    table" +
                    "-layout: fixed;\r\n    width: 330px;\r\n}\r\n#kbsearchpreviewleft table tr, #kbsearchpreviewinmenu " +
                    "table tr {\r\n    color: #000000;\r\n}\r\n#kbsearchpreviewleft  table tr td, #kbsearchpreviewinme" +
                    "nu table tr td {\r\n    text-overflow: ellipsis;\r\n    overflow: hidden;\r\n    word-wrap: break-" +
                    "word; \r\n}\r\n#kbsearchpreviewleft table tr a, #kbsearchpreviewinmenu table tr a {\r\n    color: " +
                    "#000000 !important;\r\n    white-space: nowrap;\r\n    display: block;\r\n}\r\n#kbsearchpreviewleft " +
                    "table tr:nth-child(2n), #kbsearchpreviewinmenu table tr:nth-child(2n) {\r\n    background-colo" +
                    "r: #F0F0F0;\r\n}\r\n#kbsearchpreviewleft table tr:hover, #kbsearchpreviewinmenu table tr:hover {\r" +
                    "\n    background-color: #cccccc;\r\n}\r\n#kbsearchpreviewleft:hover, #kbsearchpreviewinmenu:hover" +
                    " {\r\n    z-index: 5;\r\n}\r\n\r\n#fileUploadContainer iframe {\r\n    border: none;\r\n    width: 100%" +
                    ";\r\n    height: 130px;\r\n    overflow: hidden;  \r\n    border:0;\r\n    width: 100%;\r\n    height: " +
                    "100%;\r\n}\r\n\r\n.MultiFile-title {\r\n  -webkit-touch-callout: none;\r\n  -webkit-user-select: no" +
                    "ne;\r\n  -khtml-user-select: none;\r\n  -moz-user-select: none;\r\n  -ms-user-select: none\r\n  use" +
                    "r-select: none;\r\n  cursor: default;\r\n}\r\n\r\n.center {\r\n    margin: auto;\r\n    display: bloc" +
                    "k;\r\n}\r\n\r\n/* timepicker, datetimepicker */\r\n.ui-datepicker-buttonpane .ui-priority-secondary{op" +
                    "acity:1 !important;filter:Alpha(Opacity=100) !important;font-weight:bold !important;}\r\n\r\n.inf" +
                    "oBlock {\r\n    background: linear-gradient(to right,  #81ca1c 6px,#81ca1c 6px,#eaeaea 6px,#ea" +
                    "eaea 100%);\r\n    font-size: 13px;\r\n    margin-top: 4px;\r\n    padding: 5px 10px;\r\n    z-inde" +
                    "x: 100000;\r\n    max-width: 600px;\r\n    box-sizing: border-box;\r\n    color: #656565;\r\n}\r\n\r\n." +
                    "infoBlock td:first-child {\r\n    vertical-align: top;\r\n}\r\n\r\n.infoBlock td:nth-child(2) {\r\n  " +
                    "  width: 100%;\r\n}\r\n\r\n.infoBlock td > img {\r\n    margin-right: 10px;\r\n    vertical-align: m" +
                    "iddle;\r\n    display: inline-block;\r\n}\r\n\r\n.infoBlock td:first-child > img {\r\n    width: 24px;" +
                    "\r\n}\r\n\r\n.infoBlock b {\r\n    color: #FF8A00;\r\n}\r\n\r\n.infoBlock a:not(.btn) {\r\n    color: #FF" +
                    "8A00;\r\n}\r\n\r\n.infoBlock a.btn {\r\n    margin-top: 5px;\r\n}\r\n\r\n.infoBlock ul {\r\n    margin: " +
                    "5px 0px;\r\n    padding: 0px 0px 0px 20px;\r\n}\r\n\r\n/* license warnings */\r\n.licenseWarning {\r\n " +
                    "   background: linear-gradient(to right,  #f88f00 6px,#f88f00 6px,#eaeaea 6px,#eaeaea 100%);\r" +
                    "\n    font-size: 13px;\r\n    margin-top: 4px;\r\n    padding: 5px 10px;\r\n    z-index: 100000;" +
                    "\r\n    max-width: 600px;\r\n\tbox-sizing: border-box;\r\n    color: #656565;\r\n}\r\n.licenseWarning " +
                    "img {\r\n    margin-right: 10px;\r\n} \r\n\r\n#licenseWarningBar {\r\n    width: 100%;\r\n    box-sizin" +
                    "g: border-box;\r\n    box-shadow: 0px 0px 12px #aaa;\r\n    height: 100px;\r\n    position: fixed" +
                    ";\r\n    bottom: 0px;\r\n    width: 100%;\r\n    max-width: 100%;\r\n}\r\n.licenseWarning #closeLicens" +
                    "eWarning {\r\n    cursor: pointer;\r\n    position: absolute;\r\n    right: 15px;\r\n    top: 40px;\r" +
                    "\n}\r\n.licenseWarning #closeLicenseWarning:hover {\r\n    text-decoration: underline;\r\n}\r\n.licen" +
                    "seWarning #closeLicenseWarning img {\r\n    margin: 0px;\r\n}\r\n\r\n#dismissNotification {\r\n    cur" +
                    "sor: pointer;\r\n    position: absolute;\r\n    right: 15px;\r\n    top: 12px;\r\n}\r\n\r\n#nextNotific" +
                    "ation {\r\n    cursor: pointer;\r\n    position: absolute;\r\n    right: 15px;\r\n    top: 60px;\r\n}" +
                    "\r\n\r\n.NotificationBar {\r\nz-index: 1000;\r\nwidth: 100%;\r\nbox-sizing: border-box;\r\nheight: 100" +
                    "px;\r\nposition: fixed;\r\nbottom: 0px;\r\nwidth: 100%;\r\nmax-width: 100%;\r\nbackground: #eaeaea" +
                    " 100%;\r\n}\r\n\r\n.upgradeLicenseButton {\r\n    color: #FFF !important;\r\n    border-radius: 4px;" +
                    "\r\n    text-align: center;\r\n    font-size: 14px;\r\n    font-weight: 500;\r\n    text-decoratio" +
                    "n: none;\r\n    background: #ff8900;\r\n    width: auto;\r\n    padding: 12px 20px;\r\n}\r\n.upgrade" +
                    "LicenseButton:hover {\r\n    background: #f1592a;\r\n    transition: all .5s;\r\n    text-decorati" +
                    "on: none;\r\n}\r\n\r\n.office365error {\r\n    background: linear-gradient(to right,  #e60000 6px, #e6" +
                    "0000 6px,#eaeaea 6px,#eaeaea 100%);\r\n    font-size: 13px;\r\n    z-index: 100000;\r\n    max-widt" +
                    "h: 600px;\r\n    color: #656565;\r\n}\r\n.office365error img {\r\n    float: left;\r\n    margin: 3px" +
                    " 10px 3px 10px;\r\n}\r\n.office365error span {\r\n    float: left;\r\n    padding-top: 4px;\r\n    width" +
                    ": 80%;\r\n    padding-bottom: 4px;\r\n}\r\n\r\n/* Exchange widget */\r\n.exchangewidgettable tbody tr:n" +
                    "th-child(2n) {\r\n    background-color: #F6F6F6;\r\n}\r\n.mainexchangecount {\r\n    font-size: 14px;" +
                    "\r\n    font-weight: bold;\r\n    padding: 0px 5px;\r\n}\r\n.subexchangecount {\r\n    font-weight: bo" +
                    "ld;\r\n    padding: 0px 3px;\r\n}\r\n.exchangecount {\r\n    text-align: center !important;\r\n}\r\n.exc" +
                    "hangewidget > table tr {\r\n    vertical-align: top;\r\n}\r\n.mainexchangetitle {\r\n    font-size: 14" +
                    "px;\r\n}\r\n\r\n.greyRelation * {\r\n    color: #777777 !important;\r\n}\r\n.greyRelation img {\r\n    opa" +
                    "city: 0.6;\r\n    filter: alpha(opacity=60);\r\n    -webkit-filter: grayscale(100%);\r\n    -moz-fil" +
                    "ter: grayscale(100%);\r\n    -o-filter: grayscale(100%);\r\n    -ms-filter: grayscale(100%);\r" +
                    "\n    filter: grayscale(100%);\r\n}\r\n.relationSelectionLink {\r\n    overflow: hidden;\r\n    text" +
                    "-overflow: ellipsis;\r\n    width: 150px;\r\n}\r\n\r\n.closeFeatureInfo , .closeAbove95Percent, .clo" +
                    "seNotification {\r\n    cursor: pointer;\r\n}\r\n.closeFeatureInfo:hover, .closeAbove95Percent:ho" +
                    "ver, .closeNotification:hover {\r\n    text-decoration: underline;\r\n}\r\n\r\n.closeinfoblock {\r\n " +
                    "   width: 30px;\r\n    cursor: pointer;\r\n}\r\n.closeinfoblock img {\r\n    width: 10px;\r\n    heig" +
                    "ht: 10px;\r\n    margin: 0px 0px 0px 10px;\r\n}\r\n.closeinfoblock:hover img {\r\n    width: 11px;\r\n " +
                    "   height: 11px;\r\n}\r\n\r\n");
            // Complement condition again: the legacy notification detail tables are written only
            // unless both flags are on. Cells are separated with 5px spacing, columns are fixed at
            // 50px, 300px and 30px, and severity cells get a 5px coloured left border. With both
            // flags on, the td.Notification* rules come from the modernized block instead.
            if (!LS.Utility.ApplicationProperties.IsUiModernizationEnabled() || !Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled) {
                // These long child-combinator chains match only the exact table nesting under each
                // id, so a changed table structure stops matching.
                __w.Write("\r\n    #newfeaturelinks > td > table > tbody > tr > td > table, \r\n    #gatedfeaturelin" +
                        "ks > td > table > tbody > tr > td > table,\r\n    #above95percentlinks > td > table > tb" +
                        "ody > tr > td > table,\r\n    #serverErrorLinks > td > table > tbody > tr > td > table,\r\n " +
                        "   #cloudConfigErrorLinks > td > table > tbody > tr > td > table,\r\n    #aboveassetlimitl" +
                        "inks > td > table > tbody > tr > td > table,\r\n    #notificationlinks > td > table > tbo" +
                        "dy > tr > td > table\r\n    {\r\n        background-color: white; \r\n        border-spaci" +
                        "ng: 5px; \r\n        border-collapse: separate;\r\n    } \r\n    #newfeaturelinks > td > ta" +
                        "ble > tbody > tr > td, \r\n    #gatedfeaturelinks > td > table > tbody > tr > td,\r\n    #" +
                        "above95percentlinks > td > table > tbody > tr > td,\r\n    #serverErrorLinks > td > table" +
                        " > tbody > tr > td,\r\n    #cloudConfigErrorLinks > td > table > tbody > tr > td,\r\n    #a" +
                        "boveassetlimitlinks > td > table > tbody > tr > ,\r\n    #notificationlinks > td > table >" +
                        " tbody > tr > td  {\r\n        width: 100; \r\n        text-align: center; \r\n        borde" +
                        "r-radius: 5px; \r\n        border-left-width: 5px; \r\n        background-color: white;\r\n " +
                        "   } \r\n    #newfeaturelinks > td > table, \r\n    #gatedfeaturelinks > td > table,\r\n    " +
                        "#above95percentlinks > td > table,\r\n    #serverErrorLinks > td > table,\r\n    #cloudCo" +
                        "nfigErrorLinks > td > table,\r\n    #aboveassetlimitlinks > td > table,\r\n    #notificat" +
                        "ionlinks > td > table {\r\n        width: 100%;\r\n        border-spacing: 5px; \r\n       " +
                        " border-collapse: separate\r\n    } \r\n    #newfeaturelinks > td, \r\n    #gatedfeaturelink" +
                        "s > td,\r\n    #above95percentlinks > td,\r\n    #serverErrorLinks > td,\r\n    #cloudConfigE" +
                        "rrorLinks > td,\r\n    #aboveassetlimitlinks > td,\r\n    #notificationlinks > td {\r\n    " +
                        "    text-align: center; \r\n    } \r\n    #newfeaturedetails > td:first-child,\r\n    #gatedf" +
                        "eaturedetails > td:first-child,\r\n    #above95percentdetails > td:first-child,\r\n    #s" +
                        "erverErrorDetails > td:first-child,\r\n    #cloudConfigErrorDetails > td:first-child,\r\n  " +
                        "  #aboveassetlimitdetails > td:first-child,\r\n    #notificationdetails > td:first-child " +
                        "{ \r\n        text-align: center; \r\n        table-layout: fixed; \r\n        width: 50px;\r" +
                        "\n    } \r\n    #newfeaturedetails > td:nth-child(2), \r\n    #gatedfeaturedetails > td:n" +
                        "th-child(2),\r\n    #above95percentdetails > td:nth-child(2),\r\n    #serverErrorDetails >" +
                        " td:nth-child(2),\r\n    #cloudConfigErrorDetails > td:nth-child(2),\r\n    #aboveassetlimit" +
                        "details > td:nth-child(2),\r\n    #notificationdetails > td:nth-child(2) {\r\n        text-" +
                        "align: left; \r\n        table-layout: fixed; \r\n        width: 300px; \r\n    }\r\n    .notif" +
                        "icationTitle,\r\n    .notificationDescription\r\n    {\r\n        margin: 10px;\r\n    }" +
                        "\r\n    #newfeaturedetails > td:last-child, \r\n    #gatedfeaturedetails > td:last-child,\r" +
                        "\n    #above95percentdetails > td:last-child,\r\n    #serverErrorDetails > td:last-child" +
                        ",\r\n    #cloudConfigErrorDetails > td:last-child,\r\n    #aboveassetlimitdetails > td:last" +
                        "-child,\r\n    #notificationdetails > td:last-child  {\r\n        text-align: center;  \r\n" +
                        "        background-color: white; \r\n        table-layout: fixed; \r\n        width: 30px" +
                        ";\r\n    }\r\n\r\n    td.NotificationBorderWarning {\r\n        width: 100;\r\n        border: 1px" +
                        " solid #FF8A00; \r\n        border-radius: 5px; \r\n        border-left-width: 5px;\r\n     " +
                        "   background-color: white;\r\n    }\r\n    td.NotificationBorderInfo {\r\n        width: 1" +
                        "00;\r\n        border: 1px solid #00ABFF; \r\n        border-radius: 5px; \r\n        borde" +
                        "r-left-width: 5px;\r\n        background-color: white;\r\n    }\r\n    td.NotificationBorder" +
                        "Error {\r\n        width: 100;\r\n        border: 1px solid #FF3E00; \r\n        border-radiu" +
                        "s: 5px; \r\n        border-left-width: 5px;\r\n        background-color: white;\r\n    }\r\n");
            }
            // Unconditional summary headers and scan-issue boxes, using the same 6px gradient
            // stripe in orange. .shortColumnText truncates at 300px with an ellipsis. The chunk
            // ends by opening an '@media print' block left open, so the branch below adds its
            // print rules before the shared ones close it.
            __w.Write("\r\n\r\n.summaryGroupHeader {\r\n    padding-top: 7px;\r\n    padding-bottom: 7px;\r\n    margin" +
                    "-left: 10px;\r\n    float: left;\r\n    width: 100%;\r\n    border-bottom: 1px solid #E1E1E1;" +
                    "\r\n    color: #111111;\r\n}\r\n\r\n/* ScanIssues */\r\n.scanIssues {\r\n    background: linear-gradie" +
                    "nt(to right, #f88f00 6px, #f88f00 6px, #eaeaea 6px, #eaeaea 100%);\r\n    font-size: 13px;\r\n  " +
                    "  margin: 10px;\r\n    padding: 10px;\r\n    max-width: 800px;\r\n\tbox-sizing: border-box;\r\n    " +
                    "color: #656565;\r\n}\r\n.scanIssuesPopup {\r\n    margin: 10px;\r\n    padding: 10px;\r\n    max-wid" +
                    "th: 420px;\r\n    position: relative;\r\n}\r\n.scanIssues ul, .scanIssuesPopup ul {\r\n    margin:" +
                    " 0px;\r\npadding-left: 15px;\r\n}\r\n.scanIssues a, .scanIssuesPopup a {\r\n    color: #f88f00;\r\n  " +
                    "  font-weight: bold;\r\n}\r\n.scanIssues td td, .scanIssuesPopup td td {\r\n    line-height:18px;" +
                    "\r\n    word-break: break-word;\r\n    width: 650px;\r\n}\r\n.scanIssuesPopup td td {\r\n    width: 3" +
                    "80px;\r\n}\r\n.scanIssueDateTag {\r\n    position: absolute;\r\n    top: 0px;\r\n    right: 0px;\r\n    " +
                    "color: #999999;\r\n}\r\n.warningTab {\r\n    border-left: #f88f00 1px solid;\r\n    border-right: #f" +
                    "88f00 1px solid;\r\n    background-color: #FFF0E6;\r\n}\r\n\r\n.shortColumnText {\r\n    white-space: " +
                    "nowrap;\r\n    max-width: 300px;\r\n    text-overflow: ellipsis;\r\n    overflow: hidden; \r\n    bo" +
                    "rder-left: #E1E1E1 1px dotted;\r\n    border-bottom: #E1E1E1 1px dotted;\r\n\tpadding-left:2px;" +
                    "\r\n\tpadding-right:4px;\r\n    cursor: pointer;\r\n}\r\n\r\n@media print {\r\n    ");
            // Print, modernized: the top bar is made position:relative so it prints in flow;
            // !important lets it win over the screen rule.
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled()) {
                // The rule sits inside the open print media block, so it applies only when
                // printing.
                __w.Write("\r\n        #TopBar {\r\n            position: relative !important;\r\n        }\r\n   " +
                        " ");
            }
            else {
                // Print, legacy: the fixed top bar .grtop becomes relative and the menu item texts
                // are hidden, both with !important.
                __w.Write("\r\n        .grtop {\r\n            position: relative !important;\r\n        }\r\n     " +
                        "   .menuitemstext {\r\n            display: none !important;\r\n        }\r\n    ");
            }
            // Shared print rules remove the content offsets and fix the left menus in flow, then
            // close the media block. Last come .ss-single-selected sizing and a .hidden utility
            // whose !important display and visibility win over ordinary rules.
            __w.Write("\r\n\r\n    #Maincontent {\r\n        margin-top: 0px !important;\r\n    }\r\n    #assetMenuL" +
                    "eft {\r\n        position: relative !important;\r\n    }\r\n    #navigationLeft {\r\n        p" +
                    "osition: relative !important;\r\n    }\r\n    #assetcontent {\r\n        padding-left: 0px !imp" +
                    "ortant;\r\n    }\r\n}\r\n\r\n.ss-single-selected {\r\n    max-height: 24px !important;\r\n    padding:" +
                    " 2px !important;\r\n}\r\n\r\n.hidden {\r\n    display: none !important;\r\n    visibility: hidden !i" +
                    "mportant;\r\n}\r\n");
        }
        
        /// <summary>
        /// Hidden from Just My Code stepping. The framework calls this before the page lifecycle,
        /// and the order inside matters.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void FrameworkInitialize() {
            // Base initialization runs first so the page's framework state exists before the tree
            // is built.
            base.FrameworkInitialize();
            // Builds the page settings and registers the render delegate; without this the page
            // would render no CSS.
            this.__BuildControlTree(this);
            // Attaches the dependency value computed once by the constructor, so the page's
            // compiled result is tied to its own .aspx file.
            this.AddWrappedFileDependencies(global::ASP.css_style_aspx.__fileDependencies);
        }
        
        /// <summary>
        /// Hidden from Just My Code stepping.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public override int GetTypeHashCode() {
            // Returns the same fixed integer for every instance. The framework reads it as this
            // page type's hash, so keeping it constant keeps the value stable across instances and
            // restarts.
            return -1095700991;
        }
        
        /// <summary>
        /// Request entry point from IHttpHandler, hidden from Just My Code stepping.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            // Only delegates to Page.ProcessRequest, which runs the lifecycle:
            // FrameworkInitialize, then rendering through the delegate that writes the CSS.
            base.ProcessRequest(context);
        }
    }
}
