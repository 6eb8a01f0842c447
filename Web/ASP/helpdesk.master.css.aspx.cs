/*
 * Serves the main help-desk stylesheet as a page response. Most of the CSS is fixed text, but the
 * offsets of the fixed header bars and the left menu are computed from LS.General.GetMenuHeight(),
 * and a few blocks are chosen per request. The static dependency fields, the constructor and
 * FrameworkInitialize work as in the design-tokens page: the source file is registered once, the
 * page options are set, and __Render__control1 becomes the render delegate that writes the
 * response. Two request values steer the output: "aa" switches the .menubar and .newmessagesdiv
 * blocks, and "agent" decides the custom-filter cursor and dropdown position.
 */
namespace ASP {
    #line 1 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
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
    
    #line 3 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
    
    #line default
    #line hidden
    
    #line 4 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
    
    #line default
    #line hidden
    
    /// <summary>
    /// Session access is read-only, which lets requests for this stylesheet avoid the exclusive
    /// session lock.
    /// </summary>
    public class css_helpdesk_master_css_aspx : global::System.Web.UI.Page, global::System.Web.SessionState.IReadOnlySessionState, global::System.Web.SessionState.IRequiresSessionState {
        
        private static bool @__initialized;
        
        private static object @__fileDependencies;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public css_helpdesk_master_css_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/css/helpdesk.master.css.aspx";
            // The check on the static flag builds the one-entry dependency list only once. Every
            // later instance reuses the stored object in FrameworkInitialize.
            if ((global::ASP.css_helpdesk_master_css_aspx.@__initialized == false)) {
                dependencies = new string[1];
                dependencies[0] = "~/css/helpdesk.master.css.aspx";
                global::ASP.css_helpdesk_master_css_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.css_helpdesk_master_css_aspx.@__initialized = true;
            }
        }
        
        /// <summary>
        /// Exposes the request's profile as DefaultProfile through an explicit cast, which throws
        /// InvalidCastException if the profile has another type.
        /// </summary>
        protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// False disables name-based wiring of page event handlers, so handlers such as Page_Load
        /// are not found by their names.
        /// </summary>
        protected override bool SupportAutoEvents {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// The explicit cast to global_asax throws InvalidCastException if the running application
        /// object is of another class.
        /// </summary>
        protected global_asax ApplicationInstance {
            get {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        #line 1 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.css_helpdesk_master_css_aspx @__ctrl) {
            
            #line 3 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
            @__ctrl.ResponseEncoding="utf-8";
            
            #line default
            #line hidden
            
            #line 5 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
            // The response contains no form, and with view state and event validation off, no
            // hidden fields or validation data are added to it.
            @__ctrl.EnableViewState=false;
            
            #line default
            #line hidden
            
            #line 6 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
            @__ctrl.EnableEventValidation=false;
            
            #line default
            #line hidden
            
            #line hidden
            // Culture is initialized before the render delegate is installed, so the delegate uses
            // the request's culture when it writes numbers.
            this.InitializeCulture();
            
            #line 1189 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
            // Installing the delegate makes __Render__control1 the source of all page output.
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.@__Render__control1));
            
            #line default
            #line hidden
        }
        #line 1 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
        private void @__Render__control1(System.Web.UI.HtmlTextWriter @__w, System.Web.UI.Control parameterContainer) {
            
            #line 1189 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
            // The Content-Type header tells the browser to apply the body as CSS rather than HTML.
            HttpContext.Current.Response.AddHeader("Content-Type", "text/css");
            // 60 * 24 * 7 = 10080 minutes, so the computed offsets and per-request blocks may stay
            // cached in the browser for seven days.
            Response.Expires = 60 * 24 * 7;
            
            #line default
            #line hidden
            
            #line hidden
            // The opening text ends at "margin-top: " so that the computed content offset is
            // written next.
            @__w.Write("\r\n\r\na {\r\n    border:none;\r\n    outline:none;\r\n}\r\n\r\n\r\n#hdcontent \r\n{\r\n    margin-top: ");
            
            #line 1198 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
            // Content starts 64px below the menu height M. For example, M = 40 gives margin-top
            // 104px. That clears the menubar (40 to 65) and the fast-actions bar (67 to 102 plus
            // its 1px bottom border). HtmlEncode leaves the digits of the integer unchanged.
            @__w.Write(System.Web.HttpUtility.HtmlEncode(( LS.General.GetMenuHeight() + 64 )));
            
            #line default
            #line hidden
            
            #line hidden
            // The left menu is 200px wide with a 1px right border, which is why #hdcontent uses
            // margin-left 201px, placing the content just past the border.
            @__w.Write("px;\r\n    height: 100%;\r\n    margin-left: 201px;\r\n    overflow: auto;\r\n}\r\n            \r\n#hdMenuLeft \r\n{\r\n    border-right: 1px solid #B6B6B6;\r\n    height: 100%;\r\n    left: 0;\r\n    position: fixed;\r\n    width: 200px;\r\n    background-color: #ffffff;\r\n    z-index: 80;\r\n    top: ");
            
            #line 1208 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
            // The left menu starts at M + 31, inside the fast-actions bar's band (M + 27 to M +
            // 62). The bar has z-index 90 and the menu 80, so the bar is drawn over the top of the
            // menu.
            @__w.Write(System.Web.HttpUtility.HtmlEncode(( LS.General.GetMenuHeight() + 31 )));
            
            #line default
            #line hidden
            
            #line hidden
            @__w.Write("px;\r\n}\r\n            \r\n#MainContent_hdmenubar\r\n{\r\n    top: ");
            
            #line 1213 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
            // The menubar sits exactly at M and is 25px tall, ending at M + 25. This leaves a 2px
            // gap before the fast-actions bar at M + 27.
            @__w.Write(System.Web.HttpUtility.HtmlEncode(( LS.General.GetMenuHeight() )));
            
            #line default
            #line hidden
            
            #line hidden
            // The text ends at "top: " so that the fast-actions bar offset is inserted next.
            @__w.Write("px;\r\n    height: 25px;\r\n}\r\n\r\n#fastactionsbar \r\n{\r\n    height: 35px; \r\n    width: 100%; \r\n    box-shadow: -1px 1px 2px 0 #CCCCCC;\r\n    position: fixed;\r\n    top: ");
            
            #line 1221 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
            // With M = 40, the bar is placed at 67px. Its 35px height and 1px bottom border end at
            // 103, just before the 104px content margin computed above.
            @__w.Write(System.Web.HttpUtility.HtmlEncode(( LS.General.GetMenuHeight() + 27 )));
            
            #line default
            #line hidden
            
            #line hidden
            // The text ends inside the .menubar rule so that the branch below can supply its
            // background, z-index and height.
            @__w.Write("px;\r\n    left: 0px;\r\n    z-index: 90;\r\n    background-color: #FFFFFF;\r\n    border-bottom: 1px solid #CCCCCC;\r\n}\r\n#underactionsbar \r\n{\r\n    height: 1px;\r\n    margin-bottom: 4px;\r\n    width: 100%;\r\n}\r\n#fastactionsbar a.prevbtn, #fastactionsbar a.nextbtn\r\n{\r\n    color: #080808;\r\n}\r\n            \r\n#kbcategoriesleft tr td div \r\n{\r\n    padding: 5px; \r\n}\r\n#ticketactions, #sortbtn, #ticketoptions\r\n{\r\n    cursor: pointer;   \r\n}\r\n#ticketactionslist, #sortlist, #ticketoptions ul, #pagealterfollowup ul\r\n{\r\n    display: none;  \r\n    list-style: none;\r\n    box-shadow: 0 4px 8px #888888;\r\n    background-color: white;\r\n    position: absolute;\r\n    top: 13px;\r\n    padding: 0;\r\n    border: solid 1px #b6b6b6; \r\n    border-top: none;\r\n}\r\n#ticketactionslist li ul\r\n{  \r\n    list-style: none;\r\n    box-shadow: 0 4px 8px #888888;\r\n    background-color: white;\r\n    position: absolute;\r\n    padding: 0;\r\n    border: solid 1px #b6b6b6; \r\n    border-top: none;\r\n}\r\n#ticketactionslist li, #ticketoptions ul li, #pagealterfollowup ul li\r\n{\r\n    padding: 8px 10px; \r\n    margin: 0px 2px;  \r\n    white-space: nowrap;\r\n    color: black;\r\n    text-align: left;\r\n    padding-right: 30px;\r\n}\r\n\r\n#stateMenu {\r\n    overflow-y: auto;\r\n    max-height: 500px;\r\n}\r\n\r\n#sortlist li \r\n{\r\n    padding: 8px 6px; \r\n    white-space: nowrap;\r\n    color: black;\r\n    text-align: left;\r\n}\r\n            \r\n#addfollowup ul li \r\n{\r\n    width: 160px;   \r\n}\r\n#ticketoptions ul li A:hover, #singlefollowup ul li:hover\r\n{\r\n    text-decoration: none;\r\n}\r\n#flagoptions li \r\n{\r\n    width: 80px;   \r\n}\r\n#ticketactionslist li img, #sortlist liimg, #ticketoptions ul li img, #pagealterfollowup ul li img\r\n{\r\n    margin-right: 5px;   \r\n}\r\n#ticketactionslist li img, #ticketactionslist li span, #sortlist li span, #sortlist li img, #ticketoptions ul li img, #ticketoptions ul li span, #pagealterfollowup ul li span, #pagealterfollowup ul li img\r\n{\r\n    max-width: 185px;\r\n    overflow: hidden;\r\n    text-overflow: ellipsis;\r\n}\r\n#ticketactionslist li:hover, #sortlist li:hover, #ticketoptions ul li:hover, #pagealterfollowup ul li:hover\r\n{\r\n        background-color: whitesmoke;   \r\n}\r\n#ticketactionslist li:active:not(.arrowmenu), #sortlist li:active, #ticketoptions ul li:active:not(.arrowmenu)\r\n{\r\n    color: black;\r\n    background-color: #aaa;   \r\n}\r\n.menubar {\r\n    position: fixed;\r\n    ");
            
            #line 1347 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
            // The Request indexer searches the query string, form, cookies and server variables.
            // When "aa" is absent it returns null, which, like any value other than exactly "1",
            // takes the else branch.
            if(Request["aa"] == "1") {
                
            #line default
            #line hidden
            
            #line hidden
            // With aa=1 the menubar gets a white background and a 41px height. These heights do
            // not feed the offsets above, which depend only on GetMenuHeight().
            @__w.Write("\r\n        background-color: #ffffff;\r\n        z-index: 90;\r\n        height: 41px;\r\n    ");
            
            #line 1351 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
            } else {
                
            #line default
            #line hidden
            
            #line hidden
            // In the default branch the menubar is 23px tall with no background image.
            @__w.Write("\r\n        z-index: 90;\r\n        background-image: none;\r\n        height: 23px;\r\n    ");
            
            #line 1355 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
            }
            
            #line default
            #line hidden
            
            #line hidden
            // The closing "left: 0px;" is written after either branch, so both variants of
            // .menubar get it.
            @__w.Write("\r\n\r\n    left: 0px;\r\n}\r\n                 \r\n.newmessagesdiv\r\n{\r\n    position: absolute;\r\n    ");
            
            #line 1360 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
            // "aa" is read again here instead of being stored, so it picks the badge offsets with
            // the same test as the menubar block.
            if(Request["aa"] == "1") {
                
            #line default
            #line hidden
            
            #line hidden
            // For aa=1 the new-messages badge sits 10px from the top and 8px past the right edge.
            @__w.Write("\r\n        right: -8px;\r\n        top: 10px;\r\n    ");
            
            #line 1363 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
            } else {
                
            #line default
            #line hidden
            
            #line hidden
            // By default the badge is 18px from the top and 5px past the right edge.
            @__w.Write("\r\n        right: -5px;\r\n        top: 18px;  \r\n    ");
            
            #line 1367 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
            }
            
            #line default
            #line hidden
            
            #line hidden
            // The text ends inside the background-image url so that the path prefix is inserted
            // between the quote and "images/".
            @__w.Write("\r\n}\r\n            \r\na.disabled {\r\n    color: grey;             \r\n}\r\na.disabled:hover {\r\n    color: grey;\r\n    text-decoration: none;\r\n    cursor: auto;\r\n}\r\n            \r\n#sortlist {\r\n    padding-left: 5px;    \r\n}\r\n            \r\n#sortlist li \r\n{\r\n    padding-left: 20px;\r\n}\r\n#sortlist li.active\r\n{\r\n    background-image:url(\'");
            
            #line 1391 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
            // The prefix is written raw with no separator. For example, "/desk/" gives
            // url('/desk/images/hand.png').
            __w.Write(LS.General.PathPrefix());
            
            #line default
            #line hidden
            
            #line hidden
            // The text ends inside the #selectcustomfilter span rule, whose only declaration comes
            // from the agent test below.
            @__w.Write("images/hand.png\');\r\n    background-repeat:no-repeat;\r\n    background-position:left center;\r\n}\r\n#configtable #kbsearchbtnleft:hover \r\n{\r\n    color: #333;\r\n    text-decoration: none;\r\n}\r\n.ui-timepicker-rtl dl dd { margin: 0 65px 10px 10px; }\r\n            \r\n#hdtitle:hover \r\n{\r\n    text-decoration: none;   \r\n}\r\n\r\n/* default left menu filters */\r\n            \r\n.filtercategory {\r\n    background: whitesmoke;\r\n    padding: 3px 7px;\r\n    border-radius: 3px;\r\n    margin: 3px 5px 5px 10px;\r\n    border: 1px solid rgb(213, 213, 213);\r\n}\r\n            \r\n#hdMenuLeft dt\r\n{\r\n    font-weight: bold;\r\n    cursor: pointer;\r\n}\r\n#hdMenuLeft dd\r\n{\r\n    margin-left: 5px;\r\n    margin-bottom: 15px;\r\n    -webkit-user-select: none; /* Chrome/Safari */        \r\n    -moz-user-select: none; /* Firefox */\r\n}\r\n#hdMenuLeft dd ul \r\n{\r\n    padding: 0px;\r\n    list-style: none;   \r\n}\r\n#ticketfilters dd ul\r\n{\r\n    margin: 0;\r\n}\r\n#ticketfilters dd ul#agentfilters, #ticketfilters dd ul#clientfilters \r\n{\r\n    margin-left: 2px;\r\n    margin-bottom: 5px;\r\n}\r\n#hdMenuLeft dd label {\r\n    display: block;\r\n    margin-bottom: 5px;\r\n    font-weight: bold;\r\n}\r\n#hdMenuLeft dd input {\r\n    vertical-align: bottom;\r\n    top: -1px;\r\n    overflow: hidden;\r\n}\r\n#ticketfilters input[type=\'text\'] {\r\n    font-size: 11px; \r\n}\r\n\r\n#selectcustomfilter span\r\n{\r\n\t");
            
            #line 1486 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
             // Only agent=1 adds cursor: pointer. For any other value, including a missing key,
             // the span rule is written with an empty body.
             if (Request["agent"] == "1") { 
            
            #line default
            #line hidden
            
            #line hidden
            @__w.Write("\r\n\t\tcursor: pointer;\r\n\t");
            
            #line 1488 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
             } 
            
            #line default
            #line hidden
            
            #line hidden
            // The dropdown rule first declares left: 291px. Any override has to follow it within
            // the same rule to take precedence.
            @__w.Write("\r\n}\r\n\r\n#selectcustomfilter > div\r\n{\r\n    position: absolute; \r\n    top: 26px; \r\n    left: 291px; \r\n    ");
            
            #line 1493 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
            // The inequality test is the exact opposite of the one above, so each request gets the
            // pointer cursor or the moved dropdown, never both.
            if (Request["agent"] != "1") { 
            
            #line default
            #line hidden
            
            #line hidden
            // No line break is written before or after this declaration. Because it comes after
            // left: 291px, the later declaration wins, so non-agent requests place the dropdown at
            // 164px.
            @__w.Write("left: 164px;");
            
            #line 1493 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
             } 
            
            #line default
            #line hidden
            
            #line hidden
            // The dropdown's shadow and rounded bottom corners are written for both agent and
            // non-agent requests.
            @__w.Write("\r\n    background-color: white; \r\n    padding: 5px;\r\n    border-radius: 0px 0px 5px 5px;\r\n    box-shadow: 0 4px 8px #888888;\r\n    border: solid 1px #b6b6b6; \r\n    border-top: none;\r\n}\r\n\r\n");
            
            #line 1501 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
             // The same agent test is repeated outside the rule to emit a separate block.
             if (Request["agent"] != "1") { 
            
            #line default
            #line hidden
            
            #line hidden
            // The separate rule repeats left: 164px with !important, so the non-agent position
            // also beats other #selectcustomfilter > div rules that are not marked important.
            @__w.Write("\r\n\t#selectcustomfilter > div\r\n\t{\r\n\t\tleft: 164px !important;\r\n\t}\r\n");
            
            #line 1506 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
            } 
            
            #line default
            #line hidden
            
            #line hidden
            // The remaining CSS is fixed text and is written the same way on every request.
            @__w.Write("\r\n            \r\n#selectcustomfilter > div ul li\r\n{\r\n    padding: 5px;\r\n    color: #000000;\r\n    cursor: pointer;\r\n    text-align: left;\r\n    word-wrap: normal;\r\n    white-space: nowrap;\r\n}\r\n            \r\n#selectcustomfilter > div ul li:hover\r\n{\r\n    background-color: whitesmoke;\r\n}\r\n\r\n#agentslist, #clientslist\r\n{\r\n    list-style: none;\r\n    font-size: 11px;\r\n    border: solid 1px lightgrey;\r\n    border-top: none;\r\n    width: 110px;\r\n    display: none;\r\n    position: absolute;\r\n    background-color: white;\r\n    overflow-y: auto;\r\n    z-index: 100;\r\n    left: 0px;\r\n    overflow: hidden;  \r\n}\r\n#agentslist li, #clientslist li\r\n{\r\n    margin-left: 3px;\r\n    cursor: pointer;\r\n    word-wrap: break-word;\r\n    display: none;\r\n    margin-top: 1px;\r\n}\r\n#statusfilters > li, #priorityfilters > li {\r\n    margin-bottom: 6px;\r\n}\r\n#statusfilters\r\n{\r\n    margin-top:10px;\r\n}\r\n#statusfilters tr\r\n{\r\n    height:26px;\r\n}\r\n#tickettabs \r\n{\r\n    float: left;\r\n    width: 9999px;\r\n    list-style: none;\r\n    margin: 0px;\r\n    padding: 0px;\r\n}\r\n#tickettabs li \r\n{\r\n    float: left;\r\n}\r\n            \r\n#tickettabs div.selectedtab a:hover\r\n{\r\n    text-decoration: none;   \r\n}\r\n#tickettabs li div.notselectedtab > a > img, a.selecttab > img {\r\n    padding-right: 3px;\r\n}\r\n            \r\n#relatedkb\r\n{\r\n    padding: 0px;\r\n    list-style: none;   \r\n    margin-top: 0px;\r\n    overflow-x: hidden;\r\n    overflow-y: auto;\r\n    height: 150px;\r\n    width: 151px;\r\n    margin-top: 10px;\r\n    margin-left: 0px;\r\n    margin-top: 164px;\r\n    position: fixed;\r\n    top: 0;\r\n    left: 0;\r\n}\r\n#relatedkb li\r\n{\r\n    border-bottom: solid 1px #ddd; \r\n    height: 28px;\r\n    padding: 5px;\r\n    width: 141px;\r\n    overflow: hidden;\r\n    text-overflow: ellipsis;\r\n    white-space: normal;\r\n    font-size: 11px;\r\n    cursor: pointer;\r\n    word-break: break-all;\r\n    word-break: break-word;\r\n    -webkit-hyphens: auto;\r\n    -moz-hyphens: auto;\r\n    hyphens: auto;  \r\n}\r\n#relatedkb li:hover\r\n{\r\n    background-color: #F5F5F5;\r\n}\r\n#relatedkb li a\r\n{\r\n    height: 28px;\r\n    width: 100px;\r\n    text-overflow: \"...\";\r\n    word-wrap: break-word;\r\n    white-space: pre;\r\n    float: left;\r\n}\r\n#relatedkb li div\r\n{\r\n    float: left;\r\n    width: 22px;\r\n}\r\n#relatedkb li a:hover\r\n{\r\n    color: black;\r\n}\r\n#relatedkb li span\r\n{\r\n    float: left;\r\n}\r\n            \r\na \r\n{\r\n    cursor: pointer;   \r\n}\r\n\r\n          \r\n#ticketoptions ul li a\r\n{\r\n    color: black;\r\n}\r\npre { overflow: auto; width: 850px; white-space: pre-wrap; }\r\n            \r\n#sendmessage:hover, #savenewticket:hover \r\n{\r\n    box-shadow: 0px 0px 1px #DEDEDE inset,1px 1px 3px rgb(116, 116, 116);  \r\n}\r\n#sendmessage:active, #savenewticket:active \r\n{\r\n    box-shadow: 1px 1px 1px #333 inset;   \r\n}\r\n            \r\n.menuleftevent\r\n{\r\n    word-wrap: break-word;\r\n    white-space: nowrap !important;\r\n    overflow: hidden;    \r\n}\r\n            \r\n.filterselectall \r\n{\r\n    float: right;\r\n    display: none;\r\n    margin-right: 3px;\r\n    font-size: 10px;\r\n}\r\n#selectcustomfilter ul li \r\n{\r\n    position: relative;   \r\n}\r\n#selectcustomfilter ul li a \r\n{\r\n    -moz-border-bottom-colors: none;\r\n    -moz-border-left-colors: none;\r\n    -moz-border-right-colors: none;\r\n    -moz-border-top-colors: none;\r\n    background-color: #f5f5f5;\r\n    background-image: -moz-linear-gradient(center top , #ffffff, #e6e6e6);\r\n    background-repeat: repeat-x;\r\n    border-color: #cccccc #cccccc #bbbbbb;\r\n    border-image: none;\r\n    border-radius: 4px;\r\n    border-style: solid;\r\n    border-width: 1px;\r\n    box-shadow: 0 1px 0 rgba(255, 255, 255, 0.2) inset, 0 1px 2px rgba(0, 0, 0, 0.05);\r\n    color: #333333;\r\n    display: inline-block;\r\n    font-size: 12px;\r\n    margin-bottom: 0;\r\n    outline: medium none !important;\r\n    text-align: center;\r\n    text-shadow: 0 1px 1px rgba(255, 255, 255, 0.75);\r\n    vertical-align: middle;\r\n    position: absolute;\r\n    right: 0px;\r\n    top: 2px;\r\n    line-height: 10px;\r\n    padding: 2px 5px 1px;\r\n}\r\n#selectcustomfilter ul li a:focus {\r\n    outline: medium none !important;\r\n    outline: thin dotted #333333;\r\n    outline-offset: -2px;\r\n}\r\n#selectcustomfilter ul li a:hover, #selectcustomfilter ul li a:active, #selectcustomfilter ul li a.active, #selectcustomfilter ul li a.disabled, #selectcustomfilter ul li a[disabled] {\r\n    -moz-transition: background-position 0.1s linear 0s;\r\n    background-color: #E6E6E6;\r\n    background-position: 0 -15px;\r\n    color: #333333;\r\n    text-decoration: none;\r\n}\r\n#selectcustomfilter ul li a.active, #selectcustomfilter ul li a:active {\r\n    background-color: #E6E6E6;\r\n    background-image: none;\r\n    box-shadow: 0 2px 4px rgba(0, 0, 0, 0.15) inset, 0 1px 2px rgba(0, 0, 0, 0.05);\r\n    outline: 0 none;\r\n}\r\n            \r\n.errTooltip {\r\n    color: tomato;\r\n    border: none;\r\n    font-size: 13px;\r\n    font-weight: bold;\r\n    box-shadow: 1px 1px 3px rgb(148, 148, 148);\r\n    border-radius: 3px;\r\n}\r\n            \r\n.filtercatfilled {\r\n    position: absolute;\r\n    left: -13px;\r\n    top: -13px;\r\n}\r\n#filtersdiv {\r\n    box-shadow: inset 0 20px 20px -25px #ccc;\r\n}\r\n#tickettabs.ui-sortable li.filtertab a:first-child img {\r\n    cursor: move;\r\n}\r\n            \r\n.multiselect\r\n{\r\n    border: 1px solid #CFCFCF;\r\n    border-radius: 3px;\r\n    width: 252px;\r\n    border-spacing: 0px;\r\n    display: inline-table;\r\n    box-shadow: 1px 1px 2px rgb(175, 175, 175);\r\n}\r\n            \r\n.multiselect td\r\n{\r\n    padding: 2px 3px;\r\n    cursor: pointer;\r\n}\r\n            \r\n.multiselect .checked\r\n{\r\n    background: #D5E4FF;\r\n}\r\n#hddashboardtabdiv {\r\n    z-index: 95;\r\n    border: 0 none;\r\n    border-radius: 5px;\r\n    line-height: 16px;\r\n    outline: 0 none;\r\n    overflow: hidden;\r\n    padding: 8px;\r\n    position: absolute;\r\n    top: 0px;\r\n    left: 0px;\r\n    background-color: #181818;\r\n}\r\n#hddashboardtabdiv > div:nth-child(1) {\r\n    zoom: 1;\r\n\tposition: absolute;\r\n\ttop: 0px;\r\n\tleft: 0px;\r\n\tz-index: 95;\r\n\tfilter: alpha(opacity=50);\r\n    opacity: 0.6;\r\n}\r\n#hddashboardtabdiv > div:nth-child(2) {\r\n    float: left;\r\n    z-index: 96;\r\n    position: relative;\r\n    background-color: white;\r\n}\r\n#tickettabs li > div {\r\n    float: left;\r\n}\r\n#tickettabs .selectedtab, #tickettabs .notselectedtab {\r\n    height:18px;\r\n}\r\n#hdMenuLeft > table > tbody > tr {\r\n    height: 29px;\r\n}\r\n.agentstatusicon {\r\n    position: absolute;\r\n    top: 24px;\r\n    left: 23px;\r\n    border: solid 1px #ffffff;\r\n    border-radius: 50px;\r\n    background-color: #ffffff;\r\n    border-radius: 20px;\r\n}\r\n.agentassignedcount {\r\n    background-color: #aaa;\r\n    position: absolute;\r\n    right: 7px;\r\n    top: 7px;\r\n    border-radius: 3px;\r\n    padding: 2px;\r\n    font-size: 12px;\r\n    color: white;\r\n    height: 14px;\r\n}\r\n.customfield .dropdown-menu li a {\r\n    max-width: 350px;\r\n    overflow: hidden;\r\n    text-overflow: ellipsis;\r\n}\r\n");
            
            #line default
            #line hidden
        }
        
        #line 1 "C:\RalvorixCore\helpdesk\css\helpdesk.master.css.aspx"
        /// <summary>
        /// The base class runs first, then the control tree sets the options and the render
        /// delegate, and finally the dependency built in the constructor is attached.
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
            return -1665821364;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            // Passes the request to the base page's processing unchanged.
            base.ProcessRequest(context);
        }
    }
}
