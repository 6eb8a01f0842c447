/*
 * Builds the master page: a head element holding a content-type meta tag, a metatags placeholder,
 * a block that writes the shared stylesheet and script tags, and the HeadContent slot, plus a
 * MainContent slot filled from the content page. __BuildControlmaster_Head adds the head children
 * in a fixed order, and __Rendermaster_Head renders them by index. It then writes an inline style
 * block and a script that puts per-user and per-installation values on window, followed by the
 * keyboard shortcut handlers. Much of the output depends on the current user's roles, two UI
 * flags, and helpdesk cache, settings and session data read during rendering, so all of these must
 * be available when the head renders.
 */
namespace ASP {
    using System;
    using System.Web;
    using System.Web.Caching;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Linq;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Data;
    
    using LS.Utility;
    using LS.Models.Helpdesk;
    
    
    public partial class main_master : global::main {
        private global::System.Web.UI.ITemplate __Template_HeadContent;
        
        private global::System.Web.UI.ITemplate __Template_MainContent;
        
        private static bool __initialized;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public main_master() {
            this.AppRelativeVirtualPath = "~/main.master";
            if ((global::ASP.main_master.__initialized == false)) {
                global::ASP.main_master.__initialized = true;
            }
            this.ContentPlaceHolders.Add("headcontent");
            this.ContentPlaceHolders.Add("maincontent");
        }
        
        /// <summary>
        /// Holds the content template for HeadContent. __BuildControlHeadContent uses a value set
        /// here only when ContentTemplates is null; otherwise it overwrites the field from
        /// ContentTemplates before instantiating it.
        /// </summary>
        [global::System.Web.UI.TemplateContainerAttribute(typeof(global::System.Web.UI.MasterPage))]
        [global::System.Web.UI.TemplateInstanceAttribute(global::System.Web.UI.TemplateInstance.Single)]
        public virtual global::System.Web.UI.ITemplate Template_HeadContent {
            get {
                return this.__Template_HeadContent;
            }
            set {
                this.__Template_HeadContent = value;
            }
        }
        
        /// <summary>
        /// Same arrangement as Template_HeadContent: __BuildControlMainContent replaces this value
        /// from ContentTemplates whenever that dictionary exists.
        /// </summary>
        [global::System.Web.UI.TemplateInstanceAttribute(global::System.Web.UI.TemplateInstance.Single)]
        [global::System.Web.UI.TemplateContainerAttribute(typeof(global::System.Web.UI.MasterPage))]
        public virtual global::System.Web.UI.ITemplate Template_MainContent {
            get {
                return this.__Template_MainContent;
            }
            set {
                this.__Template_MainContent = value;
            }
        }
        
        /// <summary>
        /// Creates the meta tag that declares the response as UTF-8 HTML. It is the first child
        /// added to the head, so __Rendermaster_Head renders it as Controls[0].
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlMeta __BuildControl__control2() {
            global::System.Web.UI.HtmlControls.HtmlMeta __ctrl;
            __ctrl = new global::System.Web.UI.HtmlControls.HtmlMeta();
            ((global::System.Web.UI.IAttributeAccessor)(__ctrl)).SetAttribute("http-equiv", "Content-Type");
            __ctrl.Content = "text/html; charset=utf-8";
            return __ctrl;
        }
        
        /// <summary>
        /// Creates the metatags placeholder and stores it in the metatags field so other members of
        /// the class can add controls to it. It is head child Controls[1] and renders nothing
        /// unless something is added.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder __BuildControlmetatags() {
            global::System.Web.UI.WebControls.PlaceHolder __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            this.metatags = __ctrl;
            __ctrl.ID = "metatags";
            return __ctrl;
        }
        
        /// <summary>
        /// Creates a placeholder without child controls. All of its output comes from
        /// __Render__control3 through the render delegate, and it is head child Controls[2].
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.PlaceHolder __BuildControl__control3() {
            global::System.Web.UI.WebControls.PlaceHolder __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.PlaceHolder();
            __ctrl.SetRenderMethodDelegate(new global::System.Web.UI.RenderMethod(this.__Render__control3));
            return __ctrl;
        }
        
        /// <summary>
        /// Writes every shared stylesheet and script tag, each path starting with
        /// General.PathPrefix(). Several URLs get a query string made of GetWebversion(false)
        /// followed directly by the two UI flags with no separator. For a version string v, with
        /// modernization on and notifications off, the style URL ends in style.aspx?vTrueFalse, so
        /// a version change or a flag change produces a new URL. Scripts run in the order written
        /// here, so a file that uses another must stay below it.
        /// </summary>
        private void __Render__control3(global::System.Web.UI.HtmlTextWriter __w, global::System.Web.UI.Control parameterContainer) {
            __w.Write("\r\n        <link rel=\"shortcut icon\" href=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("favicon.ico\" type=\"image/x-icon\" />\r\n        <link rel=\"stylesheet\" type=\"text/css\" href=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("css/style.aspx?");
            __w.Write(HttpUtility.HtmlEncode(global::LS.General.GetWebversion(false)));
            __w.Write(HttpUtility.HtmlEncode(global::LS.Utility.ApplicationProperties.IsUiModernizationEnabled()));
            __w.Write(HttpUtility.HtmlEncode(global::Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled));
            // window.dateFormat is set before any of the script files below load, so they can read
            // it while they load.
            __w.Write("\" />\r\n        <script type=\"text/javascript\">\r\n            window.dateFormat = \"");
            __w.Write(global::LS.User.Current().DateFormat);
            __w.Write("\";\r\n        </script>\r\n\r\n        <link rel=\"stylesheet\" type=\"text/css\" href=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("css/ralvorix/jquery-ui-1.13.2.custom.css\" />\r\n        <link href=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("cleditor/jquery.cleditor.css\" rel=\"stylesheet\" type=\"text/css\"/>\r\n\t\t<link href=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("css/tableMultiselect.css\" rel=\"stylesheet\" type=\"text/css\"/>\r\n\t\t<link href=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("css/jquery-ui-timepicker-addon-1.6.3.css\" rel=\"stylesheet\" type=\"text/css\"/>\r\n\t\t<link href=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("css/slimselect.min-1.27.1.css\" rel=\"stylesheet\" type=\"text/css\"/>\r\n        <script src=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("js/enums.js\" type=\"text/javascript\"></script>\r\n        <script src=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("js/jquery-3.6.0.min.js\" type=\"text/javascript\" language=\"javascript\"></script>\r\n        <script src=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("js/jquery.browser.min.js\" type=\"text/javascript\"></script> \r\n        <script type=\"" +
"text/javascript\" src=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("cleditor/jquery.cleditor.min.js.aspx?");
            __w.Write(HttpUtility.HtmlEncode(global::LS.General.GetWebversion(false)));
            __w.Write("\"></script>\r\n        <script src=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("js/DragUpload.js\" type=\"text/javascript\"></script>\r\n\t\t<script src=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("js/jquery.MultiFile.js.aspx?");
            __w.Write(HttpUtility.HtmlEncode(global::LS.General.GetWebversion(false)));
            __w.Write("\" type=\"text/javascript\"></script>\r\n        <script src=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("js/visibility.fallback.js\" type=\"text/javascript\"></script>\r\n        <script src=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("js/visibility.core.js\" type=\"text/javascript\"></script>\r\n        <script src=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("js/visibility.timers.js\" type=\"text/javascript\"></script>\r\n        \r\n        <s" +
"cript src=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("js/ralvorix.js.aspx?");
            __w.Write(HttpUtility.HtmlEncode(global::LS.General.GetWebversion(false)));
            __w.Write(HttpUtility.HtmlEncode(global::LS.Utility.ApplicationProperties.IsUiModernizationEnabled()));
            __w.Write(HttpUtility.HtmlEncode(global::Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled));
            __w.Write("&lang=");
            // This script URL also carries lang as the numeric value of the user's Lang and the
            // user's DateFormat, so users with a different language or date format request a
            // different URL.
            __w.Write(HttpUtility.HtmlEncode((int)global::LS.User.Current().Lang));
            __w.Write("&dateformat=");
            __w.Write(HttpUtility.HtmlEncode(global::LS.User.Current().DateFormat));
            __w.Write("\" type=\"text/javascript\" language=\"javascript\"></script>\r\n        <script src=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("js/jquery-ui-1.13.2.min.js?");
            __w.Write(HttpUtility.HtmlEncode(global::LS.General.GetWebversion(false)));
            __w.Write("\" type=\"text/javascript\" language=\"javascript\"></script>\r\n        <script src=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("js/dataTables-1.11.5.js?");
            __w.Write(HttpUtility.HtmlEncode(global::LS.General.GetWebversion(false)));
            __w.Write("\" type=\"text/javascript\" language=\"javascript\"></script>\r\n        <script src=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("js/jquery.validate-1.19.5.js.aspx?");
            __w.Write(HttpUtility.HtmlEncode(global::LS.General.GetWebversion(false)));
            __w.Write("\" type=\"text/javascript\" language=\"javascript\"></script>\r\n        <script src=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("js/jquery.form.min.js\" type=\"text/javascript\"></script>\r\n\t\t<script src=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("js/jquery-ui-timepicker-addon-1.6.3.js.aspx?");
            __w.Write(HttpUtility.HtmlEncode(global::LS.General.GetWebversion(false)));
            __w.Write("\" type=\"text/javascript\"></script>\r\n        <script src=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("js/jquery.numeric.js\" type=\"text/javascript\"></script>\r\n         <script src=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("js/TabsV.min.js\" type=\"text/javascript\"></script>\r\n         <script src=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("js/moment-2.29.4.min.js\" type=\"text/javascript\"></script>\r\n         <script src" +
"=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("js/dateFormat.js\" type=\"text/javascript\"></script>\r\n         <script src=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("js/jquery.dateFormat.js\" type=\"text/javascript\"></script>\r\n        <script type=\"" +
"text/javascript\" src=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("js/jquery.ui.datepicker-variable.js.aspx?");
            __w.Write(HttpUtility.HtmlEncode(global::LS.General.GetWebversion(false)));
            __w.Write("\"></script>\r\n        <script type=\"text/javascript\" src=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("js/slimselect.min-1.27.1.js\"></script>\r\n        <script src=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("js/Validate-additional-methods-v6.js?");
            __w.Write(HttpUtility.HtmlEncode(global::LS.General.GetWebversion(false)));
            __w.Write("\" type=\"text/javascript\"></script>\r\n" +
"        <script src=\"");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("js/constants.js?");
            __w.Write(HttpUtility.HtmlEncode(global::LS.General.GetWebversion(false)));
            __w.Write("\" type=\"text/javascript\"></script>\r\n        <link rel=\"stylesheet\" type=\"text/css\"" +
" href=\"");
            __w.Write(global::LS.General.PathPrefix());
            // Unlike the other versioned URLs, this one names its parameter webversion=, but the
            // two flags still follow the version with no separator.
            __w.Write("css/main.master.css.aspx?webversion=");
            __w.Write(HttpUtility.HtmlEncode(global::LS.General.GetWebversion(false)));
            __w.Write(HttpUtility.HtmlEncode(global::LS.Utility.ApplicationProperties.IsUiModernizationEnabled()));
            __w.Write(HttpUtility.HtmlEncode(global::Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled));
            __w.Write("\"/>\r\n        ");
            // The MenuNotifications script is loaded only when both UI flags are on. The exact
            // opposite condition guards the notification rows written into notificationsInit in
            // __Rendermaster_Head, so a page gets one mechanism or the other, never both.
            if (global::LS.Utility.ApplicationProperties.IsUiModernizationEnabled() && global::Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled) {
                __w.Write("\r\n            <script src=\"");
                __w.Write(global::LS.General.PathPrefix());
                __w.Write("js/MenuNotifications.js.aspx?");
                __w.Write(HttpUtility.HtmlEncode(global::LS.General.GetWebversion(false)));
                __w.Write("\" type=\"text/javascript\"></script>\r\n        ");
            }
        }
        
        /// <summary>
        /// Creates the HeadContent slot. It takes the content page's template from ContentTemplates
        /// when that dictionary exists and instantiates it into the slot; with no template the slot
        /// stays empty. It is the fourth head child, Controls[3].
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.ContentPlaceHolder __BuildControlHeadContent() {
            global::System.Web.UI.WebControls.ContentPlaceHolder __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ContentPlaceHolder();
            this.HeadContent = __ctrl;
            __ctrl.ID = "HeadContent";
            if ((this.ContentTemplates != null)) {
                this.__Template_HeadContent = ((global::System.Web.UI.ITemplate)(this.ContentTemplates["HeadContent"]));
            }
            if ((this.__Template_HeadContent != null)) {
                this.InstantiateInContentPlaceHolder(__ctrl, this.__Template_HeadContent);
            }
            return __ctrl;
        }
        
        /// <summary>
        /// Assembles the head element. Its four children are added through IParserAccessor in this
        /// order: meta tag, metatags, the link and script block, and HeadContent.
        /// __Rendermaster_Head depends on exactly that order because it renders Controls[0] through
        /// Controls[3], so inserting or reordering a child here shifts those indexes. Because the
        /// render delegate is set, the head's output comes from __Rendermaster_Head.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.HtmlControls.HtmlHead __BuildControlmaster_Head() {
            global::System.Web.UI.HtmlControls.HtmlHead __ctrl;
            __ctrl = new global::System.Web.UI.HtmlControls.HtmlHead("head");
            this.master_Head = __ctrl;
            __ctrl.ID = "master_Head";
            global::System.Web.UI.HtmlControls.HtmlMeta __ctrl1 = this.__BuildControl__control2();
            global::System.Web.UI.IParserAccessor __parser = ((global::System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(__ctrl1);
            global::System.Web.UI.WebControls.PlaceHolder __ctrl5 = this.__BuildControlmetatags();
            __parser.AddParsedSubObject(__ctrl5);
            global::System.Web.UI.WebControls.PlaceHolder __ctrl6 = this.__BuildControl__control3();
            __parser.AddParsedSubObject(__ctrl6);
            global::System.Web.UI.WebControls.ContentPlaceHolder __ctrl3 = this.__BuildControlHeadContent();
            __parser.AddParsedSubObject(__ctrl3);
            __ctrl.SetRenderMethodDelegate(new global::System.Web.UI.RenderMethod(this.__Rendermaster_Head));
            return __ctrl;
        }
        
        private void __Rendermaster_Head(global::System.Web.UI.HtmlTextWriter __w, global::System.Web.UI.Control parameterContainer) {
            // The content page's head markup in Controls[3] is written before the style block and
            // the window values below. An inline script in HeadContent that runs immediately
            // therefore cannot yet read window.pathPrefix or the other values set here, although
            // window.dateFormat from Controls[2] is already set.
            parameterContainer.Controls[0].RenderControl(__w);
            parameterContainer.Controls[1].RenderControl(__w);
            parameterContainer.Controls[2].RenderControl(__w);
            parameterContainer.Controls[3].RenderControl(__w);
            __w.Write("\r\n        <style type=\"text/css\">\r\n            ");
            // The #userdetails rules are written only when UI modernization is off; otherwise the
            // style element is emitted empty.
            if (!global::LS.Utility.ApplicationProperties.IsUiModernizationEnabled()) {
                __w.Write("\r\n                #userdetails \r\n                {\r\n                    margin-left: 5p" +
"x; \r\n                    margin-top: -5px; \r\n                    float: left; \r\n        " +
"            padding: 2px 7px; \r\n                    background: #535353;\r\n          " +
"          border-color: #333333;\r\n                    text-shadow: none;\r\n                " +
"} \r\n                #userdetails span \r\n                {\r\n                    color: " +
"#98BCDA;   \r\n                }\r\n                #userdetails:hover \r\n                {\r\n         " +
"           background: #575757;\r\n                }\r\n            ");
            }
            __w.Write("\r\n        </style>\r\n        <script type=\"text/javascript\">\r\n            //path pr" +
"efix set globally for use through entire website\r\n            window.pathPrefix = \'");
            __w.Write(global::LS.General.PathPrefix());
            __w.Write("\';\r\n\r\n            window.bannershown = \'");
            // This writes True only when the session has no bannershown entry and the application
            // banner text is not empty. C# prints a bool as True or False, so the comparison with
            // 'True' in the browser turns it into a JavaScript boolean. updatecheck, sendData and
            // showrolechanges below follow the same pattern.
            __w.Write(this.Session["bannershown"] == null && (string)this.Application["banner"] != "");
            __w.Write("\' === \'True\';\r\n            window.banner = \'");
            // The text is first escaped for a JavaScript string and then HTML-encoded.
            // window.banner therefore holds entity-encoded text: an ampersand arrives as &amp;.
            __w.Write(HttpUtility.HtmlEncode(HttpUtility.JavaScriptStringEncode(this.Application["banner"].ToString())));
            __w.Write("\';\r\n            window.updatecheck = \'");
            __w.Write(Updatecheck);
            __w.Write("\' === \'True\';\r\n            window.sendData = \'");
            __w.Write(sendData);
            __w.Write("\' === \'True\';\r\n            window.showrolechanges = \'");
            __w.Write(showrolechanges);
            __w.Write("\' === \'True\';\r\n            window.checkorder = \'");
            // JavaScriptStringEncode escapes quotes and backslashes, so the order reference cannot
            // end the single-quoted literal early.
            __w.Write(HttpUtility.JavaScriptStringEncode(license.UpdateCheckOrderReference));
            __w.Write("\';\r\n            window.assetstate = \'");
            __w.Write(HttpUtility.HtmlEncode(global::LS.User.Current().AssetState));
            __w.Write("\';\r\n            window.maxFileSize = \'");
            // Writes maxRequestLength from the httpRuntime section, which ASP.NET measures in
            // kilobytes. Any exception while reading the section is swallowed, which leaves
            // window.maxFileSize as an empty string.
            try {
                __w.Write((ConfigurationManager.GetSection("system.web/httpRuntime") as System.Web.Configuration.HttpRuntimeSection).MaxRequestLength);
            } catch {}
            __w.Write("\';\r\n            ");
            // Only users with the Connection permission get window.serviceversions. The serialized
            // JSON sits in a single-quoted string and is parsed in the browser only when
            // window.updatecheck is true; otherwise the value is an empty string. For all other
            // users it is never defined.
            if (global::LS.User.Current().IsInRole(global::LS.Enums.Permission.Connection)) {
                __w.Write("\r\n            window.serviceversions = !window.updatecheck ? \'\' : JSON.parse(\'");
                __w.Write(Newtonsoft.Json.JsonConvert.SerializeObject(serviceversions));
                __w.Write("\');\r\n            ");
            }
            __w.Write("\r\n            window.sqlv = \'");
            // This writes '0' when SQLServer is true and '1' when it is false; wserver maps
            // IISServer the same way.
            __w.Write(SQLServer ? "0" : "1");
            __w.Write("\';\r\n            window.wserver = \'");
            __w.Write(IISServer ? "0" : "1");
            __w.Write("\';\r\n            window.OS = \'");
            __w.Write(HttpUtility.JavaScriptStringEncode(OS));
            __w.Write("\';\r\n            window.DotNetVersion = \'");
            __w.Write(HttpUtility.JavaScriptStringEncode(DotNetVersion));
            __w.Write("\';\r\n            window.IsAutoUpdateEnabled = \'");
            // Writes 1 when at least one ScanServers row has IsAutoUpdateFetcher true, so an empty
            // table yields 0.
            __w.Write(HttpUtility.HtmlEncode(ScanServers.AsEnumerable().Any(x => x.Field<bool>("IsAutoUpdateFetcher")) ? "1" : "0"));
            __w.Write("\';\r\n            window.ShowCloudIntroduction = \'");
            __w.Write(HttpUtility.HtmlEncode(ShowCloudIntroduction ? 1 : 0));
            __w.Write("\';\r\n            window.LoginPopup = \'");
            // Empty when the user has no LoginPopup; otherwise it holds the popup's HTML-encoded
            // Title.
            __w.Write(HttpUtility.HtmlEncode(global::LS.User.Current().LoginPopup == null ? "" : global::LS.User.Current().LoginPopup.Title));
            __w.Write("\';\r\n        </script>\r\n        \r\n        <script type=\"text/javascript\" src=\"" +
"");
            __w.Write(global::LS.General.PathPrefix());
            // Passes per-user state to the script as query parameters. For example,
            // canconfigure=1&agent=0&uid=7&lang=2 means a non-agent user with the Connection
            // permission, user id 7 and Lang value 2. servers is the ScanServers row count, and
            // uimodernization is True or False.
            __w.Write("js/main.master.js.aspx?canconfigure=");
            __w.Write((global::LS.User.Current().IsInRole(global::LS.Enums.Permission.Connection))?"1":"0");
            __w.Write("&agent=");
            __w.Write((global::LS.User.Current().IsAgent())?"1":"0");
            __w.Write("&uid=");
            __w.Write((global::LS.User.Current().UserId));
            __w.Write("&lang=");
            __w.Write((int)global::LS.User.Current().Lang);
            __w.Write("&dt=");
            __w.Write(HttpUtility.UrlEncode(global::LS.User.Current().DateFormat));
            __w.Write("&servers=");
            __w.Write((ScanServers.Rows.Count));
            __w.Write("&langupdate=");
            __w.Write(this.Application["LanguageUpdate"].ToString());
            __w.Write("&webversion=");
            __w.Write(HttpUtility.HtmlEncode(webversion));
            __w.Write("&uimodernization=");
            __w.Write(HttpUtility.HtmlEncode(global::LS.Utility.ApplicationProperties.IsUiModernizationEnabled()));
            __w.Write("\"></script>\r\n        <script type=\"text/javascript\">\r\n\r\n            function noti" +
"ficationsInit() {\r\n                ");
            // The body of the JavaScript function notificationsInit is written from here down to
            // its closing brace after the tab counts. Notification rows go into it only when the
            // UI notification mechanism is off, the user is an agent, and the helpdesk cache holds
            // at least one notification.
            if (!global::LS.Utility.ApplicationProperties.IsUiModernizationEnabled() || !global::Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled) {
                if (global::LS.User.Current().IsAgent() && hdcache.Notifications.Count > 0) {
                    __w.Write("\r\n                var text;\r\n                ");
                    // added collects ticket ids that later notifications must skip. i counts
                    // emitted rows starting at 1, which caps the output at 200 rows; after that
                    // the loop still walks the remaining notifications but writes nothing.
                    List<int> added = new List<int>();
                    int i = 1;
                    // Notifications are taken newest first. When the current user's own
                    // notification for a ticket comes up, that ticket goes into added, so every
                    // older notification for it is skipped. Notifications by others are written
                    // without marking the ticket. Example: one ticket with entries at 10:00 by
                    // another agent, 9:00 by the current user and 8:00 by another agent yields
                    // only the 10:00 row.
                    foreach (LS.Models.Helpdesk.Notification noti in hdcache.Notifications.Values.ToList().OrderByDescending(x => x.Date).ToList())
                    {
                        if (i <= 200 && !added.Contains(noti.TicketID))
                        {
                            if (noti.UserID == global::LS.User.Current().UserId)
                                added.Add(noti.TicketID);
                            else
                            {
                                // The whole notification is serialized to JSON and escaped for a
                                // double-quoted JavaScript string, so JSON.parse rebuilds it as
                                // the noti object that makeTicketHistoryItem reads in the lines
                                // below.
                                __w.Write("\r\n                var noti = JSON.parse(\"");
                                __w.Write(HttpUtility.JavaScriptStringEncode(Newtonsoft.Json.JsonConvert.SerializeObject(noti)));
                                // Each row carries the ticket id twice: in rel as hdi|| followed
                                // by the id, and in data-tid. Closing tags are written as <\/ so
                                // the markup can sit in a JavaScript string inside a script
                                // element without ending that element.
                                __w.Write("\");\r\n                var tr = $(\'<tr class=\"popup\" rel=\"hdi||");
                                __w.Write(noti.TicketID);
                                __w.Write("\" data-tid=\"");
                                __w.Write(noti.TicketID);
                                __w.Write("\"><td valign=\"top\"><img alt=\"\" src=\"");
                                __w.Write(global::LS.General.PathPrefix());
                                __w.Write("images/notification.png\" align=\"top\" style=\"margin: 1px 7px 7px; visibility: hidden;" +
"\"\\/><br\\/><img title=\"clear\" alt=\"\" src=\"");
                                __w.Write(global::LS.General.PathPrefix());
                                __w.Write("images/tick.png\" class=\"notificationcheck btn\" align=\"top\" style=\"margin: 1px 7px 7px;" +
"\"\\/><\\/td><\\/tr>\');\r\n                text = \'<td width=\"100%\"><a class=\"stoppropagation\" style=\"di" +
"splay: block;\" href=\"");
                                __w.Write(global::LS.General.PathPrefix());
                                __w.Write("helpdesk/Ticket.aspx?tid=");
                                __w.Write(noti.TicketID);
                                __w.Write("\"><div><b class=\"notificationtitle\" style=\"margin-bottom: 4px;\">#");
                                __w.Write(noti.TicketID);
                                __w.Write(": ");
                                // The subject, and Name further on, are HTML-encoded first so they
                                // show as literal text in the row markup, then escaped for the
                                // single-quoted JavaScript string. This is the reverse of the
                                // order used for the banner.
                                __w.Write(HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(noti.Subject)));
                                __w.Write("<\\/b><\\/div><div>\';\r\n                text += makeTicketHistoryItem(noti.TypeID" +
", noti.Action, noti.ActionName, noti.Type, noti.IconColor, \'\', \'\', noti.RuleNam" +
"e);\r\n                text += \'<\\/div><div class=\"notificationhistoryid\">");
                                __w.Write(noti.HistoryID);
                                __w.Write("<\\/div>\';         \r\n                tr.append(text + \'<div>\' + ((");
                                __w.Write(noti.TypeID);
                                // The browser decides whether to show the name: it compares the
                                // written TypeID with historyType.DispatcherRuleApplied and leaves
                                // the name part out for dispatcher-rule entries.
                                __w.Write(@" == historyType.DispatcherRuleApplied ? '' : ' ' + htmlEncode('");
                                __w.Write(global::LS.Tr.Do("by", global::LS.Tr.TranslationEncoding.JavaScript));
                                __w.Write("') + ' <b>");
                                __w.Write(HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(noti.Name)));
                                __w.Write("<\\/b>\') + \'<\\/div><div style=\"font-size: 11px;\">@");
                                // The date is formatted with the user's DateTimeFormat pattern
                                // under the invariant culture, so month and day names come out in
                                // invariant form whatever the server culture is.
                                __w.Write(noti.Date.ToString(global::LS.User.Current().DateTimeFormat,System.Globalization.CultureInfo.InvariantCulture));
                                __w.Write("<\\/div><\\/a><\\/td>\') + \'<\\/div>\');\r\n                $(\'#notificationsdiv table tbody" +
"\').append(tr);\r\n                ");
                                i++;
                            }
                        }
                    }
                }
            }
            // For agents, and regardless of the UI flags, each TabTicketCount entry writes script
            // for the tab whose id is filtertab followed by the key, skipping tabs that are absent
            // or selected. If the tab has no count span yet, the script appends the count.
            // Otherwise it reads the shown count, removes the old change marker and appends the
            // difference. Example: a shown (3) and a new value of 5 give addage 2 and a +2 marker;
            // a value equal to the shown count adds no marker.
            if (global::LS.User.Current().IsAgent()) {
                foreach (KeyValuePair<string, int> kvp in hdcache.TabTicketCount) {
                    __w.Write("\r\n                if($(\'#filtertab");
                    __w.Write(kvp.Key);
                    __w.Write("\').length > 0) if(!$(\'#filtertab");
                    __w.Write(kvp.Key);
                    __w.Write("\').parent().hasClass(\'selectedtab\')) {\r\n                    if ($(\'#filtertab");
                    __w.Write(kvp.Key);
                    __w.Write(" .otherfilteramount\').length === 0) {\r\n                        $(\'#filtertab");
                    __w.Write(kvp.Key);
                    __w.Write("\').append(\'<span class=\"otherfilteramount\"> (");
                    __w.Write(kvp.Value);
                    __w.Write(")</span>\');\r\n                    }\r\n                    else {\r\n                        " +
"var total = parseInt($(\'#filtertab");
                    __w.Write(kvp.Key);
                    __w.Write(" .otherfilteramount\').html().replace(\'(\', \'\').replace(\')\', \'\'));\r\n             " +
"           $(\'#filtertab");
                    __w.Write(kvp.Key);
                    __w.Write(" .otherfilteramountchange\').remove();\r\n                        var addage = parseInt(\'");
                    __w.Write(kvp.Value);
                    __w.Write("\') - total;\r\n                        if (addage != 0) $(\'#filtertab");
                    __w.Write(kvp.Key);
                    __w.Write("\').append(\'<span class=\"otherfilteramountchange\"> \' + (addage > 0 ? \'+\' : \'\') + addage + \'</span>\');\r\n                    }\r\n                }\r\n                ");
                }
            }
            __w.Write("\r\n            }\r\n\r\n            ");
            // The shortcut handlers are written only when the helpdesk shortcuts setting is true
            // and, for agents, when the shortcuts column of the agentconfig row in session is also
            // true. bool.Parse throws for any text other than true or false (case-insensitive), so
            // both columns must hold one of those.
            if (bool.Parse(hdSettings.Rows[0]["shortcuts"].ToString())) {
                if (!global::LS.User.Current().IsAgent() || (global::LS.User.Current().IsAgent() && bool.Parse(((DataTable)this.Session["agentconfig"]).Rows[0]["shortcuts"].ToString()))) {
                    // Pressing a modifier key on keydown or keyup sets shorcutignore. A keyup acts
                    // only when no input, textarea or select has focus, no slim-select list is
                    // open and no #DialogLoader exists. The flag is cleared one second after each
                    // keyup, so a shortcut key released within that second after a modifier is
                    // ignored.
                    __w.Write("\r\n            $(document).on(\'keydown\', \'body\', function(e) {\r\n                if (e" +
".shiftKey || e.ctrlKey || e.altKey || e.metaKey || e.which == 16 || e.which " +
"== 17 || e.which == 18 || e.which == 91) shorcutignore = true;\r\n            });\r" +
"\n            $(document).on(\'keyup\', \'body\', function(e) {\r\n                if(e.shif" +
"tKey || e.ctrlKey || e.altKey || e.metaKey || e.which == 16 || e.which == 17" +
" || e.which == 18 || e.which == 91) shorcutignore = true;\r\n                if " +
"(!$(\"input,textarea,select\").is(\":focus\") && $(\'.ss-single-selected.ss-open-bel" +
"ow\').length == 0 && $(\'.ss-single-selected.ss-open-above\').length == 0 && $(" +
"\'#DialogLoader\').length == 0 && !shorcutignore) {\r\n                    ");
                    // Each configured shortcut becomes one test of e.which against its Code, and
                    // the loose == lets the numeric key code equal the quoted code. ShortcutID
                    // selects the action. An id outside 1 to 11, or case 3 or 4 when its
                    // permission check fails, leaves the test with an empty body.
                    foreach (HDShortcut sht in hdshortcuts.Values) {
                        __w.Write("\r\n                    if (e.which == \'");
                        __w.Write(HttpUtility.HtmlEncode(sht.Code));
                        __w.Write("\') {\r\n                        ");
                        switch (sht.ShortcutID) {
                        case 1:
                            __w.Write("window.location = \'");
                            __w.Write(global::LS.General.PathPrefix());
                            __w.Write("Default.aspx\';");
                            break;
                        case 2:
                            __w.Write("window.location = \'");
                            __w.Write(global::LS.General.PathPrefix());
                            __w.Write("helpdesk/Tickets.aspx?fid=");
                            // Opens the ticket list for the first element returned by GetPrevTabs.
                            __w.Write((global::LS.WS.HelpdeskActions2.GetPrevTabs()[0]));
                            __w.Write("\';");
                            break;
                        case 3:
                            if (global::LS.User.Current().IsAgent() && global::LS.User.Current().IsInRole(global::LS.Enums.Permission.Calendar))
                            {
                                __w.Write("\r\n                        window.location = \'");
                                __w.Write(global::LS.General.PathPrefix());
                                __w.Write("Calendar/Default.aspx\';\r\n                        ");
                            }
                            break;
                        case 4:
                            // The knowledge base shortcut requires kbenabled to be true and, when
                            // kbagentonly is true, an agent user.
                            if (bool.Parse(hdSettings.Rows[0]["kbenabled"].ToString())) if (!bool.Parse(hdSettings.Rows[0]["kbagentonly"].ToString()) || global::LS.User.Current().IsAgent())
                            {
                                __w.Write("\r\n                        window.location = \'");
                                __w.Write(global::LS.General.PathPrefix());
                                __w.Write("Knowledgebase/Default.aspx\';\r\n                        ");
                            }
                            break;
                        case 5:
                            __w.Write("window.location = \'");
                            __w.Write(global::LS.General.PathPrefix());
                            __w.Write("helpdesk/NewTicket.aspx?tid=");
                            // The ticket id comes from the newticket entry of the user's
                            // SessionObjects and is unboxed as int, so that entry must exist and
                            // hold an int whenever this shortcut renders.
                            __w.Write((int)((Dictionary<string, object>)global::LS.User.Current().SessionObjects)["newticket"]);
                            __w.Write("\';");
                            break;
                        case 6:
                            __w.Write("StandardDialog(\'");
                            __w.Write(global::LS.General.PathPrefix());
                            __w.Write("GlobalActions.aspx?action=shortcutinfo\', \'");
                            __w.Write(global::LS.Tr.Do("Helpdesk shortcuts info", global::LS.Tr.TranslationEncoding.JavaScript));
                            __w.Write("\');");
                            break;
                        case 7:
                            // Cases 7 and 8 move to the previous or next tab. With the Features
                            // permission the script steps from .selectedtab to its parent's
                            // sibling and checks for a .notselectedtab inside it. Otherwise it
                            // checks the direct sibling of .selectedtab for the notselectedtab
                            // class.
                            if (global::LS.User.Current().IsInRole(global::LS.Enums.Permission.Features))
                            {
                                __w.Write("if($(\'.selectedtab\').parent().prev().find(\'.notselectedtab\').length > 0) { " +
"window.location = $(\'.selectedtab\').parent().prev().find(\'a:first-child\').attr" +
"(\'href\'); } ");
                            }
                            else {
                                __w.Write("if($(\'.selectedtab\').prev().hasClass(\'notselectedtab\')) { window.location =" +
" $(\'.selectedtab\').prev().find(\'a:first-child\').attr(\'href\'); } ");
                            }
                            break;
                        case 8:
                            if (global::LS.User.Current().IsInRole(global::LS.Enums.Permission.Features))
                            {
                                __w.Write("if($(\'.selectedtab\').parent().next().find(\'.notselectedtab\').length > 0) { " +
"window.location = $(\'.selectedtab\').parent().next().find(\'a:first-child\').attr" +
"(\'href\'); } ");
                            }
                            else {
                                __w.Write("if($(\'.selectedtab\').next().hasClass(\'notselectedtab\')) { window.location " +
"= $(\'.selectedtab\').next().find(\'a:first-child\').attr(\'href\'); } ");
                            }
                            break;
                        case 9:
                            __w.Write("$(\'#closeticket2\').trigger(\'click\');");
                            break;
                        case 10:
                            __w.Write("$(\'#editticketdetails\').trigger(\'click\');");
                            break;
                        case 11:
                            // Opens a dialog asking for a ticket number. The callback parses the
                            // reply as JSON. When Error is false it navigates to ticket.aspx with
                            // Emsg as the ticket id. Otherwise it clears earlier .verror text,
                            // shows Emsg in the dialog's button pane by filling the existing
                            // message area or creating one, and returns false to the dialog.
                            __w.Write("\r\n                        StandardDialog(\'");
                            __w.Write(global::LS.General.PathPrefix());
                            __w.Write("helpdesk/HelpdeskActions.aspx?action=jumptoticket\', \'");
                            __w.Write(global::LS.Tr.Do("Go to ticket nr", global::LS.Tr.TranslationEncoding.JavaScript));
                            __w.Write("\', function (data) {\r\n                            var dat = JSON.parse(data);\r\n      " +
"                      if (!dat.Error) {\r\n                                window.loc" +
"ation = \'");
                            __w.Write(global::LS.General.PathPrefix());
                            __w.Write("helpdesk/ticket.aspx?tid=\' + dat.Emsg;\r\n                            }  \r\n            " +
"                else {\r\n                                $(\'.verror\').html(\'\');\r" +
"\n                                if ($(\'#DialogLoader\').parent().find(\'.ui-dialog-" +
"buttonpane .verror\').length > 0) $(\'#DialogLoader\').parent().find(\'.ui-dialog-" +
"buttonpane .verror\').html($(\'#DialogLoader\').parent().find(\'.ui-dialog-buttonp" +
"ane .verror\').html() + \'<span class=\"rred\">\' + dat.Emsg + \'</span>\');\r\n             " +
"                   else $(\'#DialogLoader\').parent().find(\'.ui-dialog-buttonpane\')" +
".prepend(\'<div class=\"verror\" data-cy=\"errormessage\" style=\"float: left;\"><span c" +
"lass=\"rred\">\' + dat.Emsg + \'</span><br></div>\');\r\n                            " +
"    return false;\r\n                            }\r\n                        });\r\n     " +
"                   ");
                            break;
                        }
                        __w.Write("\r\n                    }\r\n                    ");
                    }
                    __w.Write("\r\n                }\r\n                setTimeout(function() { shorcutignore = false; }" +
", 1000);\r\n            });\r\n            ");
                }
            }
            __w.Write("\r\n        </script>\r\n    ");
        }
        
        /// <summary>
        /// Creates the MainContent slot the same way as HeadContent. The content page's MainContent
        /// template, taken from ContentTemplates when that dictionary exists, is instantiated into
        /// it; without a template the slot renders nothing.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.ContentPlaceHolder __BuildControlMainContent() {
            global::System.Web.UI.WebControls.ContentPlaceHolder __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ContentPlaceHolder();
            this.MainContent = __ctrl;
            __ctrl.ID = "MainContent";
            if ((this.ContentTemplates != null)) {
                this.__Template_MainContent = ((global::System.Web.UI.ITemplate)(this.ContentTemplates["MainContent"]));
            }
            if ((this.__Template_MainContent != null)) {
                this.InstantiateInContentPlaceHolder(__ctrl, this.__Template_MainContent);
            }
            return __ctrl;
        }
    }
}
