/*
 * Builds the software section's nested master page, which sits inside ~/main.master and fills that
 * page's HeadContent and MainContent regions. FrameworkInitialize calls __BuildControlTree, which
 * sets the parent master file and registers two compiled templates. When those templates are
 * instantiated, __BuildControlContent1 and __BuildControlContent2 each create this page's own
 * placeholder, fill it from the content page's template and attach a render delegate. The render
 * methods write fixed markup, styles and scripts around that placeholder, which they read back as
 * Controls[0]. IsUiModernizationEnabled is checked again at each decision point and chooses
 * between navigation frame objects and a plain HTML table, both filtered by the current user's
 * permissions.
 */
namespace ASP {
    using System;
    using System.Linq;
    using System.Web;
    using System.Web.Caching;
    using System.Web.Configuration;
    using System.Web.DynamicData;
    using System.Web.Profile;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    
    
    /// <summary>
    ///software_software_master 的类
    ///</summary>
    ///<remarks>
    ///此类是使用 Microsoft ASP.NET 网页类生成器的类自动生成的
    ///它表示基类型的修改差异，唯有通过它才能访问使用 .master 指令创建的母版页<br />
    ///类型时传递给生成的类构造函数。<br />
    ///如果此类的行为不正确，请更改指定给生成器的类<br />
    ///或更改生成该类的 .aspx 或 .ascx 文件的操作类型。
    ///</remarks>
    public class software_software_master : global::Software_Software {
        
        /// <summary>
        /// Template that fills the HeadContent placeholder. It can be assigned through
        /// Template_HeadContent, but __BuildControlHeadContent overwrites it from ContentTemplates
        /// whenever that dictionary exists.
        /// </summary>
        private System.Web.UI.ITemplate __Template_HeadContent;
        
        /// <summary>
        /// Template that fills the MainContent placeholder. It is overwritten in the same way by
        /// __BuildControlMainContent.
        /// </summary>
        private System.Web.UI.ITemplate __Template_MainContent;
        
        /// <summary>
        /// Shared by every instance of this master. The constructor sets it to true when the first
        /// instance is created, and it stays true for the life of the application domain.
        /// </summary>
        private static bool __initialized;

        /// <summary>
        /// Sets the app-relative path that identifies this master to ASP.NET and declares the two
        /// placeholder names it offers to content pages. Nothing is built here; the control tree is
        /// created later in FrameworkInitialize.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public software_software_master() {
            this.AppRelativeVirtualPath = "~/Software/Software.master";
            if ((software_software_master.__initialized == false)) {
                software_software_master.__initialized = true;
            }
            // These names are registered in lowercase, while the placeholder IDs and the
            // ContentTemplates keys used further down are spelled HeadContent and MainContent.
            this.ContentPlaceHolders.Add("headcontent");
            this.ContentPlaceHolders.Add("maincontent");
        }
        
        /// <summary>
        ///Template_HeadContent 控件的模板。
        ///</summary>
        ///<remarks>
        ///可填充 HeadContentInstance 以页面基础创建控件的视图树或层次结构。
        ///</remarks>
        [System.Web.UI.TemplateInstanceAttribute(System.Web.UI.TemplateInstance.Single)]
        [System.Web.UI.TemplateContainer(typeof(System.Web.UI.MasterPage))]
        public virtual System.Web.UI.ITemplate Template_HeadContent {
            get {
                return this.__Template_HeadContent;
            }
            // A template stored here is kept only while ContentTemplates is null. Otherwise
            // __BuildControlHeadContent replaces it before it is used.
            set {
                this.__Template_HeadContent = value;
            }
        }
        
        /// <summary>
        ///Template_MainContent 控件的模板。
        ///</summary>
        ///<remarks>
        ///可填充 MainContentInstance 以页面基础创建控件的视图树或层次结构。
        ///</remarks>
        [System.Web.UI.TemplateContainer(typeof(System.Web.UI.MasterPage))]
        [System.Web.UI.TemplateInstanceAttribute(System.Web.UI.TemplateInstance.Single)]
        public virtual System.Web.UI.ITemplate Template_MainContent {
            get {
                return this.__Template_MainContent;
            }
            // A template stored here is kept only while ContentTemplates is null. Otherwise
            // __BuildControlMainContent replaces it before it is used.
            set {
                this.__Template_MainContent = value;
            }
        }
        
        /// <summary>
        /// Creates the HeadContent placeholder and fills it. If the content page supplied a
        /// HeadContent template, that template is instantiated inside the placeholder. If not, the
        /// placeholder holds only a line break and four spaces. The caller adds the returned
        /// placeholder as the first child of its container.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.ContentPlaceHolder __BuildControlHeadContent() {
            System.Web.UI.WebControls.ContentPlaceHolder @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.ContentPlaceHolder();
            // Publishes the placeholder through the inherited HeadContent member before it is
            // filled, so the member and the rendered control are the same object.
            this.HeadContent = @__ctrl;
            // Marks this master as the template that contains the placeholder. Controls
            // instantiated into it then belong to this master.
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "HeadContent";
            // ContentTemplates is null when no content page provided templates. In that case the
            // field keeps whatever was assigned through the property.
            if ((this.ContentTemplates != null)) {
                this.__Template_HeadContent = ((System.Web.UI.ITemplate)(this.ContentTemplates["HeadContent"]));
            }
            // InstantiateInContentPlaceHolder places the content page's controls inside the
            // placeholder. This is how a page's head markup reaches the output.
            if ((this.__Template_HeadContent != null)) {
                this.InstantiateInContentPlaceHolder(@__ctrl, this.__Template_HeadContent);
            }
            else {
                // Fallback used when no template is found. The literal keeps the placeholder's
                // default whitespace as its only child.
                System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
                @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    "));
            }
            return @__ctrl;
        }
        
        /// <summary>
        /// Builder for the HeadContent template registered in __BuildControlTree. It runs when that
        /// template is instantiated into the parent master. It adds this page's HeadContent
        /// placeholder as a child of __ctrl and then hands rendering of __ctrl to __RenderContent1.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControlContent1(System.Web.UI.Control __ctrl) {
            System.Web.UI.WebControls.ContentPlaceHolder @__ctrl1;
            @__ctrl1 = this.__BuildControlHeadContent();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            // The placeholder must be added here, before rendering. __RenderContent1 assumes it is
            // Controls[0] of the container, so any child added ahead of it would be rendered in
            // its place.
            @__parser.AddParsedSubObject(@__ctrl1);
            // With a render delegate set, the container writes only what __RenderContent1
            // produces. Its child placeholder appears only where that method calls RenderControl
            // on it.
            __ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.__RenderContent1));
        }
        
        /// <summary>
        /// Writes the head section. It sets response caching headers, optionally links the
        /// navigation stylesheet, writes the inline styles, includes five script files and writes
        /// an inline startup script. Last it renders the HeadContent placeholder, so head markup
        /// from content pages comes after these styles and scripts in the output.
        /// </summary>
        private void __RenderContent1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer) {
            __w.Write("\r\n    ");
            
            // These three settings tell browsers and proxies not to reuse a cached copy. Expires =
            // -1 sets the expiry one minute in the past, so the response is stale as soon as it
            // arrives. They are applied while rendering, so they take effect only if headers have
            // not yet been sent.
            Response.CacheControl = "no-cache";
            Response.AddHeader("Pragma", "no-cache");
            Response.Expires = -1;

            // The modernized layout gets its navigation styles from the Navigation.css.aspx
            // endpoint. The legacy layout uses the inline #navigationLeft rules written further
            // down instead.
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled()) {
                
                __w.Write("\r\n        <link rel=\"stylesheet\" type=\"text/css\" href=\"");
                
                // PathPrefix is written without encoding and is joined directly to the relative
                // path that follows. It must therefore end in a form that forms a valid URL
                // prefix.
                __w.Write(LS.General.PathPrefix());
                
                __w.Write("css/Navigation.css.aspx?");
                
                // The web version goes in the query string, so the stylesheet URL changes whenever
                // that value changes and browsers do not keep serving an older cached copy. It is
                // HTML-encoded because it sits inside an attribute.
                __w.Write(HttpUtility.HtmlEncode(LS.General.GetWebversion(false)));
                
                __w.Write("\" />\r\n    ");
                
            }
            
            // Base page styles shared by both layouts. The body's min-width of 1000px keeps the
            // page from squeezing below that width; the wider layout gets a horizontal scrollbar
            // instead.
            __w.Write(@"
    <style type=""text/css"">
        body {
            font-family: Arial, sans-serif;
            font-size: 12px;
            margin: 1px 0px 20px 0px;
            color: #333333;
            min-width: 1000px;
            padding: 0;
            margin: 0;
        }
        html {
             padding: 0;
             margin: 0;
        }

        ");

            // Legacy layout only. The left menu is fixed at 160px wide, and the #contentSite left
            // margin written below uses the same 160 so that content starts beside the menu rather
            // than under it.
            if (!LS.Utility.ApplicationProperties.IsUiModernizationEnabled()){

            __w.Write(@"
            /* MENU LEFT */
            #navigationLeft {
                position: fixed;
                left: 0px;
                width: 160px;                       /*EDITED*/
			    height:100%;
			    border-right: 1px solid #B6B6B6;
			    background-color: white;
			    z-index: 10;
            }
            #navigationLeft {
                overflow-y: auto;
            }
            #navigationLeft a.active{ color: #FF6600;}
        ");

            }

            // #contentSite is the wrapper that __RenderContent2 opens around the main content. Its
            // left margin is the only value in this block that is computed at request time.
            __w.Write(@"
        
        /* SITE CONTENT */
        #contentSite {
            position: static;
            left: auto;
            top: auto;
            padding: 0px;
            margin: 0px;
                  
            margin-left: ");

// The left margin follows the menu width. If the modernized layout is on and
// GetNavigationLeftWidth returns 200, the margin is 200 + 10 = 210px. With the legacy layout it is
// the fixed 160px that matches the #navigationLeft width above.
__w.Write(HttpUtility.HtmlEncode((LS.Utility.ApplicationProperties.IsUiModernizationEnabled() ? LS.General.GetNavigationLeftWidth() + 10 : 160)));

            // The remaining rules style the configuration tables, the report buttons and the
            // jQuery UI spinner parts used by pages in this section. Changing class names here
            // requires the same change in the markup that uses them.
            __w.Write(@"px;
            margin-bottom: 10px;
            border-top: none;
            min-height: 575px;
                         /*EDITTED*/
            padding-left: 10px;
            padding-bottom: 10px;
            float: none;
            width: auto;
        }

       h3{ 
            color: black;          
            font-size: 12px;
            font-weight: bold;
            margin-left: -10px; 
			padding-left: 10px;     
            text-align: left;
            width: 100%;
        }

        /* PAGE TEST */
        .content 
        {
             float: left;
            width: 100%;
        }

        .yourlicensetable {
            float: left;
        }

        
        .configcell {
            background-color: white;
           border-bottom: 1px dotted #E1E1E1;
        }
        .configblock {
                width: 100%;
            float: left;
            padding: 0px;
            margin-top: -13px;
            padding-bottom: 10px;
        }

        .btn img {
            float: left;
        }
        .showdetails img {
            float: left;
        }
        a.scannow {
            width: 75px;
        }

        /* UI SPINNER TIME */
        .ui-spinner {
            display: inline-block;
            overflow: hidden;
            padding: 0;
            position: relative;
            vertical-align: middle; 
        }

        .ui-spinner-input {
            background: none repeat scroll 0 0 transparent;
            border: medium none;
            margin: 0.2em 22px 0.2em 0.4em;
            padding: 0;
            vertical-align: middle;
        }
        .ui-spinner-button {
            cursor: default;
            display: block;
            font-size: 0.5em;
            height: 50%;
            margin: 0;
            overflow: hidden;
            padding: 0;
            position: absolute;
            right: 0;
            text-align: center;
            width: 16px;
            z-index: 100;
        }
        .ui-spinner a.ui-spinner-button {
            border-bottom: medium none;
            border-right: medium none;
            border-top: medium none;
        }
        .ui-spinner .ui-icon {
            left: 0;
            margin-top: -8px;
            position: absolute;
            top: 50%;
        }
        .ui-spinner-up {
            top: 0;
        }
        .ui-spinner-down {
            bottom: 0;
        }
        span.ui-spinner {
            background: none repeat scroll 0 0 transparent;
        }
        .ui-spinner .ui-icon-triangle-1-s {
            background-position: -65px -16px;
        }    

        #actworkscan h5
        {
            margin-top: 5px;    
        }
    </style>
    <script src=""");
            
// Each script URL is built the same way: the path prefix, the file path, then the HTML-encoded web
// version as a query string. A version change therefore makes every script URL change together.
__w.Write(LS.General.PathPrefix());
            
__w.Write("js/globalize.js?");
            
__w.Write(HttpUtility.HtmlEncode(LS.General.GetWebversion(false)));
            
__w.Write(@""" type=""text/javascript""></script>
    <script src=""");
            
__w.Write(LS.General.PathPrefix());
            
__w.Write("js/jquery.jeditable.js?");
            
__w.Write(HttpUtility.HtmlEncode(LS.General.GetWebversion(false)));
            
__w.Write(@""" type=""text/javascript""></script>
    <script src=""");
            
__w.Write(LS.General.PathPrefix());
            
__w.Write("js/ConfigTable.js.aspx?");
            
__w.Write(HttpUtility.HtmlEncode(LS.General.GetWebversion(false)));
            
__w.Write(@""" type=""text/javascript""></script>
    <script src=""");
            
__w.Write(LS.General.PathPrefix());
            
__w.Write("js/jquery.dataTables.Tomextensions.js?");
            
__w.Write(HttpUtility.HtmlEncode(LS.General.GetWebversion(false)));
            
__w.Write(@""" type=""text/javascript""></script>
    <script src=""");
            
__w.Write(LS.General.PathPrefix());
            
__w.Write("js/JSON2.js?");
            
__w.Write(HttpUtility.HtmlEncode(LS.General.GetWebversion(false)));
            
// The inline script runs on document ready. It turns off jQuery AJAX caching for every later
// request and keeps .configheader aligned while scrolling by subtracting the horizontal scroll
// from its starting left. If #contentSite minus 50 is narrower than .configtable, the wrapper is
// floated left. For example, a width of 1000 gives w = 950, and a 1200px table is wider, so it
// floats.
__w.Write(@""" type=""text/javascript""></script>
    <script type=""text/javascript"">

        $(document).ready(function () {
            $.ajaxSetup({ cache: false });
            var confhleft = parseInt($('.configheader').css('left'));

            $(window).scroll(function () {
                $('.configheader').css({ 'left': confhleft - $(this).scrollLeft() });
            });

            var w = $(""#contentSite"").width() - 50;
            var w2 = Math.max($("".configtable"").width());
            if (w < w2) $(""#contentSite"").css(""float"", ""left""); //panic! let's float...

            ");

            // Triggering resize once on load runs the height handler registered below. Without it,
            // the menu height would be set only after the first real resize.
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled()) {

                __w.Write("\r\n                $(window).trigger(\'resize\');\r\n            ");

            }

            __w.Write("\r\n        });\r\n      \r\n        ");

            // Modernized layout only. The left menu is resized so that it fills the window below
            // the top menu.
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled()) {

                __w.Write("\r\n            $(window).resize(function () {\r\n                $(\'#navigationLeft\').css(\'height\', parseInt($(window).height()) - parseInt(\'");

                // GetMenuHeight is written into a quoted string that the script parses with
                // parseInt. With a window height of 900 and a menu height of 60, the menu becomes
                // 900 - 60 - 16 = 824px tall.
                __w.Write(HttpUtility.HtmlEncode(LS.General.GetMenuHeight()));

                __w.Write("\') - 16 + \'px\');\r\n            });\r\n        ");

            }

            // Closes the inline script. No further scripts are written by this master after this
            // point.
            __w.Write("\r\n\r\n    </script>\r\n    ");

            // Controls[0] is the HeadContent placeholder added in __BuildControlContent1.
            // Rendering it here places the content page's head markup after everything written
            // above.
            parameterContainer.Controls[0].RenderControl(__w);

            // Trailing whitespace only. It closes the head template's output.
            __w.Write(@"
    

    

");
        }
        
        /// <summary>
        /// Creates the MainContent placeholder in the same way as __BuildControlHeadContent, except
        /// that there is no fallback. Without a template the placeholder stays empty.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.ContentPlaceHolder __BuildControlMainContent() {
            System.Web.UI.WebControls.ContentPlaceHolder @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.ContentPlaceHolder();
            // Publishes the placeholder through the inherited MainContent member before the
            // content page's controls are added to it.
            this.MainContent = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "MainContent";
            // When ContentTemplates exists, the template field is replaced by that dictionary's
            // MainContent entry.
            if ((this.ContentTemplates != null)) {
                this.__Template_MainContent = ((System.Web.UI.ITemplate)(this.ContentTemplates["MainContent"]));
            }
            // Only a non-null template is instantiated. Otherwise nothing is added and the
            // placeholder renders nothing.
            if ((this.__Template_MainContent != null)) {
                this.InstantiateInContentPlaceHolder(@__ctrl, this.__Template_MainContent);
            }
            return @__ctrl;
        }
        
        /// <summary>
        /// Builder for the MainContent template registered in __BuildControlTree. It adds this
        /// page's MainContent placeholder as the first child of __ctrl and hands rendering to
        /// __RenderContent2.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControlContent2(System.Web.UI.Control __ctrl) {
            System.Web.UI.WebControls.ContentPlaceHolder @__ctrl1;
            @__ctrl1 = this.__BuildControlMainContent();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            // From here on the container's output comes only from __RenderContent2, which wraps
            // the placeholder in the navigation and content divs.
            __ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.__RenderContent2));
        }
        
        /// <summary>
        /// Writes the page body. The left navigation comes first: navigation frame objects in the
        /// modernized layout, or a nested HTML table otherwise. Then the #contentSite wrapper
        /// follows, with the MainContent placeholder inside it. Which sections and links appear
        /// depends on the current user's roles and on the Office365Organizations and
        /// ExchangeServers lists of the parent master.
        /// </summary>
        private void __RenderContent2(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer) {
            // #navigationLeft is the element that the inline styles and the resize script in the
            // head section act on.
            __w.Write(@"
    
    <div id=""navigationLeft"">
        ");

            // Modernized layout. The sections are written as NavigationFrameControl objects
            // through HtmlTextWriter.Write(object), which writes each object's ToString result.
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled()) {

                // Writes the report options block returned for the current url value at the top of
                // the menu, ahead of the section frames.
                __w.Write(LS.WS.Reportaspx.LeftMenuReportOptions(url,false));

                __w.Write(@"

            ");

// Windows section. Each link that needs a permission carries it in its Permission property. The
// legacy branch below makes the same checks with explicit IsInRole calls.
__w.Write(new LS.CustomControls.NavigationFrameControl {
                Text = "Windows",
                Links = new LS.CustomControls.NavigationLinkControl []{
                    new LS.CustomControls.NavigationLinkControl {
                        CssClass  = "windowsreport",
                        Image = "software.png",
                        Text = "Windows software",
                        Link = LS.General.PathPrefix() + "Software/report.aspx?det=web50windowssoftware&title=Windows%20software"
                    },
                    new LS.CustomControls.NavigationLinkControl {
                        CssClass  = "licensetrackSoftware",
                        Image = "editlicense.png",
                        Text = "Edit purchased licenses",
                        Link = LS.General.PathPrefix() + "Software/licenses/SoftwareLicenses.aspx",
                        Permission = LS.Enums.Permission.TrackLicensesSoftware
                    },
                    new LS.CustomControls.NavigationLinkControl {
                        ID = "licenseRegular",
                        Image = "license.png",
                        Text = "License compliance",
                        Link = LS.General.PathPrefix() + "Software/licenses/licensecalc.aspx",
                        Permission = LS.Enums.Permission.ViewSoftwareLicenseTabSoftware
                    },
                    new LS.CustomControls.NavigationLinkControl {
                        ID = "author",
                        Image = "activexsoft.png",
                        Text = "Authorization",
                        Link = LS.General.PathPrefix() + "Software/Authorization",
                        Permission = LS.Enums.Permission.AuthPanel
                    },
                }
            });

                __w.Write(@"

            ");

// Linux section with one report link and no Permission. CypressAttribute carries the value that
// the legacy markup writes as data-cy="software-linux".
__w.Write(new LS.CustomControls.NavigationFrameControl {
                Text = "Linux",
                Links = new LS.CustomControls.NavigationLinkControl []{
                    new LS.CustomControls.NavigationLinkControl {
                        CssClass  = "linuxreport",
                        Image = "disc-blue-linux.png",
                        Text = "Linux software",
                        Link = LS.General.PathPrefix() + "Software/report.aspx?det=web50linuxsoftwaretotal&title=Linux%20software",
                        CypressAttribute = "software-linux" 
                    },
                }
            });

                __w.Write(@"

            ");

// Apple Mac section with one report link. It also has no Permission value.
__w.Write(new LS.CustomControls.NavigationFrameControl {
                Text = "Apple Mac",
                Links = new LS.CustomControls.NavigationLinkControl []{
                    new LS.CustomControls.NavigationLinkControl {
                        CssClass  = "macreport",
                        Image = "disc-blue-mac.png",
                        Text = "Apple Mac software",
                        Link = LS.General.PathPrefix() + "Software/report.aspx?det=web50macsoftwaretotal&title=Apple%20Mac%20software",
                        CypressAttribute = "software-mac"
                    },
                }
            });

                __w.Write(@"

            ");

            // The whole frame is written only if the user has at least one of its two permissions.
            // The links also carry those permissions individually, so a user with only one of them
            // is meant to see only that link.
            if (LS.User.Current().IsInRole(LS.Enums.Permission.ViewScannedLicenseKeys) || LS.User.Current().IsInRole(LS.Enums.Permission.ManageProductKeys)) {
                
__w.Write(new LS.CustomControls.NavigationFrameControl {
                Text = "License keys",
                Links = new LS.CustomControls.NavigationLinkControl []{
                    new LS.CustomControls.NavigationLinkControl {
                        CssClass  = "licensereport",
                        Image = "key.png",
                        Text = "Scanned license keys",
                        Link = LS.General.PathPrefix() + "Software/report.aspx?det=web50scannedlicensekeys&title=License%3a+software+licensekey+summary",
                        Permission = LS.Enums.Permission.ViewScannedLicenseKeys,
                        CypressAttribute = "software-scannedlicensekeys"
                    },
                    new LS.CustomControls.NavigationLinkControl {
                        ID = "productkeys",
                        Image = "application_key.png",
                        Text = "License key settings",
                        Link = LS.General.PathPrefix() + "Software/ProductKeys",
                        Permission = LS.Enums.Permission.ManageProductKeys
                    },
            }
            });

                __w.Write(@"
            ");

            }

// Anti-virus section. The settings link uses the AuthPanel permission, the same one used for the
// Authorization link.
__w.Write(new LS.CustomControls.NavigationFrameControl {
                Text = "Anti-virus",
                Links = new LS.CustomControls.NavigationLinkControl []{
                    new LS.CustomControls.NavigationLinkControl {
                        CssClass  = "antivirusreport",
                        Image = "tick-shield.png",
                        Text = "Scanned anti-virus",
                        Link = LS.General.PathPrefix() + "Software/report.aspx?det=web50scannedantivirus&title=Scanned anti-virus",
                        CypressAttribute = "software-scannedantivirus"
                    },
                    new LS.CustomControls.NavigationLinkControl {
                        ID = "antivir",
                        Image = "shield.png",
                        Text = "Anti-virus settings",
                        Link = LS.General.PathPrefix() + "Software/Antivirus",
                        Permission = LS.Enums.Permission.AuthPanel
                    },
                }
            });

                __w.Write(@"

            ");

// Operating systems section, with the same three-link pattern as the Windows section: report,
// purchased licenses and license compliance.
__w.Write(new LS.CustomControls.NavigationFrameControl {
                Text = "Operating systems",
                Links = new LS.CustomControls.NavigationLinkControl []{
                    new LS.CustomControls.NavigationLinkControl {
                        CssClass  = "osreport",
                        Image = "Windows16.png",
                        Text = "Scanned OS",
                        Link = LS.General.PathPrefix() + "Software/report.aspx?det=web50scannedos&title=Scanned%20OS",
                        CypressAttribute = "software-scannedos"
                    },
                    new LS.CustomControls.NavigationLinkControl {
                        CssClass  = "licensetrackOS",
                        Image = "editlicense.png",
                        Text = "Edit purchased licenses",
                        Link = LS.General.PathPrefix() + "Software/licenses/WindowsLicenses.aspx",
                        Permission = LS.Enums.Permission.TrackLicensesSoftware
                    },
                    new LS.CustomControls.NavigationLinkControl {
                        ID = "licenseOS",
                        Image = "license.png",
                        Text = "License compliance",
                        Link = LS.General.PathPrefix() + "Software/licenses/licensecalcOS.aspx",
                        Permission = LS.Enums.Permission.ViewSoftwareLicenseTabSoftware
                    },
                }
            });

                __w.Write(@"

            ");

// SQL servers section, with the same report, purchased licenses and compliance pattern.
__w.Write(new LS.CustomControls.NavigationFrameControl {
                Text = "SQL servers",
                Links = new LS.CustomControls.NavigationLinkControl []{
                     new LS.CustomControls.NavigationLinkControl {
                        CssClass  = "sqlreport",
                        Image = "sqlserver16.png",
                        Text = "Scanned SQL servers",
                        Link = LS.General.PathPrefix() + "Software/report.aspx?det=web50scannedqlservers&title=Scanned%20SQL%20servers",
                        CypressAttribute = "software-scannedsqlservers"
                    },
                    new LS.CustomControls.NavigationLinkControl {
                        CssClass  = "licensetrackSQL",
                        Image = "editlicense.png",
                        Text = "Edit purchased Licenses",
                        Link = LS.General.PathPrefix() + "Software/licenses/SQLLicenses.aspx",
                        Permission = LS.Enums.Permission.TrackLicensesSoftware
                    },
                    new LS.CustomControls.NavigationLinkControl {
                        ID = "licenseSQL",
                        Image = "license.png",
                        Text = "License compliance",
                        Link = LS.General.PathPrefix() + "Software/licenses/licensecalcSQL.aspx",
                        Permission = LS.Enums.Permission.ViewSoftwareLicenseTabSoftware
                    },
                }
            });

                __w.Write(@"

            ");

            // The frame appears only when the parent master lists at least one organization. This
            // cast requires the parent master set in __BuildControlTree to be of type main.
            if (((main)Master).Office365Organizations.Count > 0) {
                
// Each organization becomes one link. Its ID is "office365organization" followed by TenantId as
// is, while the tenant id in the URL is URL-encoded. ToArray builds the list immediately, before
// the frame is written.
__w.Write(new LS.CustomControls.NavigationFrameControl {
                Text = "Microsoft 365 Organizations",
                Links = (((main)Master).Office365Organizations.Select(x => new LS.CustomControls.NavigationLinkControl {
                        ID = "office365organization" + x.TenantId,
                        Image = "office365_16.png",
                        Text = x.Displayname,
                        Link = LS.General.PathPrefix() + "Software/OrganizationOffice365.aspx?tenantid=" + HttpUtility.UrlEncode(x.TenantId.ToString()),
                        })).ToArray()
            });

                
                __w.Write("\r\n            ");

            }
            // Exchange servers are listed only when the parent master has at least one. Each
            // server's AssetId is joined into its link as is.
            if (((main)Master).ExchangeServers.Count > 0) {
                
__w.Write(new LS.CustomControls.NavigationFrameControl {
                Text = "Exchange servers",
                Links = (((main)Master).ExchangeServers.Select(x => new LS.CustomControls.NavigationLinkControl {
                    Image = "exchange16.png",
                    Text = x.Name,
                    Link = LS.General.PathPrefix() + "AssetExchange.aspx?assetid=" + x.AssetId + "&maindet=exchange&subdet=server"
                })).ToArray()
            });

                
                __w.Write("\r\n            ");

            }
            
            } else {

                // Legacy layout. The whole menu is one table with id configtable, built from
                // category header rows and nested link tables.
                __w.Write("\r\n            <table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\" id=\"configtable\">\r\n                 ");

            // The report options block appears when the full request URL contains "report.aspx".
            // The match is a plain substring test, so it also succeeds when that text appears in
            // the query string.
            if (this.Request.Url.ToString().Contains("report.aspx")) {
                
                __w.Write("\r\n                    <tr>\r\n                        <td class=\"configcategory\" style=\"border-bottom:1px solid #b6b6b6;\">\r\n                            Report options\r\n                        </td>\r\n                    </tr>\r\n                    <tr>\r\n                        <td>\r\n                            <table border=\"0\" cellpadding=\"2\" cellspacing=\"0\" width=\"100%\">\r\n                                ");

                // The rescan row needs the Rescan role, and the det parameter must not be
                // "changes" or "web50deploymentlogs" in any letter case. Because &&
                // short-circuits, Request["det"] is read only once the role check passes. From
                // then on det must be present, since ToLower is called on it.
                if (LS.User.Current().IsInRole(LS.Enums.Permission.Rescan) && this.Request["det"].ToLower() != "changes" && this.Request["det"].ToLower() != "web50deploymentlogs") {
                    
                    __w.Write("\r\n                                    <tr id=\"rescanrow\" style=\"display: none;\">\r\n                                        <td valign=\"middle\" colspan=\"2\" style=\"border-bottom: 1px solid #B6B6B6;\">\r\n                                            <a class=\"clickrescan btn\" style=\"float: left; margin: 5px 3px;\" href=\"");

                    __w.Write(LS.General.PathPrefix());

                    __w.Write("rescan.aspx?");

                    // url is HTML-encoded because it sits inside an href attribute. The literal
                    // &amp; that follows is how the extra full=1 parameter is written in HTML.
                    __w.Write(HttpUtility.HtmlEncode(url));

                    // The full=1 parameter is added after the encoded url value. The link opens in
                    // the frame named frmrescan instead of replacing the page.
                    __w.Write("&amp;full=1\" target=\"frmrescan\" data-action=\"rescan\">\r\n                                                <img src=\"");

                    __w.Write(LS.General.PathPrefix());

                    __w.Write("actions/fullscan.png\" alt=\"\" width=\"12\" height=\"12\" style=\"float: initial;\"/>\r\n                                                Rescan asset(s)\r\n                                            </a>\r\n                                            &nbsp;\r\n                                        </td>\r\n                                    </tr>\r\n                                ");

                }

                // Wake On Lan is shown to users with the Wol role on every report except
                // web50deploymentlogs. Unlike the rescan row, it is also shown on "changes".
                if (LS.User.Current().IsInRole(LS.Enums.Permission.Wol) && this.Request["det"].ToLower() != "web50deploymentlogs") {
                    
                    __w.Write("\r\n                                <tr id=\"wolrow\" style=\"display: none;\">\r\n                                    <td width=\"16\" align=\"left\">\r\n                                        <img src=\"");

                    __w.Write(LS.General.PathPrefix());

                    __w.Write("images/action.png\" width=\"16\" height=\"16\" />\r\n                                    </td>\r\n                                    <td class=\"stippel\">\r\n                                        <a class=\"clickwol clicklink\" href=\"");

                    __w.Write(LS.General.PathPrefix());

                    __w.Write("rescan.aspx?");

                    __w.Write(HttpUtility.HtmlEncode(url));

                    // Same target as the rescan link, with wol=1 added after full=1.
                    __w.Write("&amp;full=1&amp;wol=1\"\r\n                                            target=\"frmrescan\">Wake On Lan Assets</a>\r\n                                    </td>\r\n                                </tr>\r\n                                ");

                }

                // The ping, rescan and Wake On Lan rows all start hidden with display: none. Ping
                // calls the client function pingassets instead of following a URL.
                __w.Write("\r\n                                <tr id=\"pingassetrow\" style=\"display: none;\">\r\n                                    <td width=\"16\" align=\"left\">\r\n                                        <img src=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("actions/tester.png\" width=\"16\" height=\"16\" />\r\n                                    </td>\r\n                                    <td class=\"stippel\">\r\n                                        <a class=\"clicklink\" id=\"pinglink\" href=\"javascript:pingassets()\">Ping Assets </a>\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td width=\"16\" align=\"left\">\r\n                                        <img src=\"");

                __w.Write(LS.General.PathPrefix());

                // The three export links point to export.aspx with export=xls, csv or xml, and
                // each passes the encoded url value so the export covers the report being viewed.
                __w.Write("images/excel.png\" border=\"0\" align=\"absbottom\" title=\"Export to Excel\" />\r\n                                    </td>\r\n                                    <td class=\"stippel\">\r\n                                        <a class=\"clicklink exportlink\" href=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("export.aspx?export=xls&amp;");

                __w.Write(HttpUtility.HtmlEncode(url));

                __w.Write("\" id=\"exportxls\">Export to Excel</a>\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td width=\"16\" align=\"left\">\r\n                                        <img src=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("images/csv.png\" border=\"0\" align=\"absbottom\" title=\"Export to CSV\" />\r\n                                    </td>\r\n                                    <td class=\"stippel\">\r\n                                        <a class=\"clicklink exportlink\" href=\"");

                __w.Write(LS.General.PathPrefix());

                // CSV and XML requests add type=2, but the Excel link does not.
                __w.Write("export.aspx?export=csv&amp;type=2&amp;");

                __w.Write(HttpUtility.HtmlEncode(url));

                __w.Write("\">Export to CSV</a>\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td width=\"16\" align=\"left\">\r\n                                        <img src=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("images/xml.png\" border=\"0\" align=\"absbottom\" title=\"Export to XML\" />\r\n                                    </td>\r\n                                    <td class=\"stippel\">\r\n                                        <a class=\"clicklink exportlink\" href=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("export.aspx?export=xml&amp;type=2&amp;");

                __w.Write(HttpUtility.HtmlEncode(url));

                // The Deployment header and its "Deploy package" row both start hidden. Their link
                // has the executeNow class and href="#", so it does nothing on its own.
                __w.Write("\">Export to XML</a>\r\n                                    </td>\r\n                                </tr>\r\n                            </table>\r\n                        </td>\r\n                    </tr>\r\n                    <tr class=\"deploymentMenu\" style=\"display: none\">\r\n                        <td class=\"tabheader\" style=\"border-top:1px solid #b6b6b6;\">\r\n                            Deployment\r\n                        </td>\r\n                    </tr>\r\n                    <tr class=\"deploymentMenu\" style=\"display: none\">\r\n                        <td>\r\n                            <table border=\"0\" cellpadding=\"2\" cellspacing=\"0\" width=\"100%\">\r\n                                <tr>\r\n                                    <td width=\"16\"><img src=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("images/package.png\" width=\"16\" height=\"16\"/></td>\r\n                                    <td class=\"stippel\"><a class=\"executeNow clicklink\" href=\"#\">Deploy package</a></td>\r\n                                </tr>\r\n                            </table>\r\n                        </td>\r\n                    </tr>\r\n                ");

            }
            
            // The Windows category is always written. It opens the list of per-platform sections
            // that follows the report options.
            __w.Write("\r\n                <tr>\r\n                    <td class=\"configcategory\" style=\"border-bottom:1px solid #b6b6b6; ");

            // When the report options block is above, the Windows header also gets a top border to
            // separate it from that block. Otherwise it is the first row and has only a bottom
            // border.
            if (this.Request.Url.ToString().Contains("report.aspx")) {

                __w.Write("border-top:1px solid #b6b6b6;");

            }

            __w.Write("\">\r\n                        Windows\r\n                    </td>\r\n                </tr>\r\n                <tr>\r\n                    <td>\r\n                        <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\">\r\n                            <tr>\r\n                                <td width=\"16\"><img src=\"");

            __w.Write(LS.General.PathPrefix());

            __w.Write("images/software.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\r\n                                <td class=\"stippel\"><a class=\"windowsreport\" href=\"");

            __w.Write(LS.General.PathPrefix());

            // The Windows report link is shown to every user. Only the two license links and the
            // authorization link below it depend on roles.
            __w.Write("Software/report.aspx?det=web50windowssoftware&title=Windows%20Software\">Windows Software" +
                    "</a></td>\r\n                            </tr>\r\n                            ");

            // Purchased license editing for Windows software needs TrackLicensesSoftware.
            if (LS.User.Current().IsInRole(LS.Enums.Permission.TrackLicensesSoftware)) {
                
                __w.Write("\r\n                                <tr>\r\n                                    <td width=\"16\"><img src=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("images/editlicense.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\r\n                                    <td class=\"stippel\"><a href=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("Software/licenses/SoftwareLicenses.aspx\" class=\"licensetrackSoftware\">Edit Purchase" +
                        "d Licenses</a></td>\r\n                                </tr>\r\n                            ");

            }
            // License compliance for Windows software needs ViewSoftwareLicenseTabSoftware.
            if (LS.User.Current().IsInRole(LS.Enums.Permission.ViewSoftwareLicenseTabSoftware)) {
                
                __w.Write("\r\n                                <tr>\r\n                                    <td width=\"16\"><img src=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("images/license.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\r\n                                    <td class=\"stippel\"><a href=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("Software/licenses/licensecalc.aspx\" id=\"licenseRegular\">License Compliance</a></td" +
                        ">\r\n                                </tr>\r\n                            \r\n                            ");

            }
            // The Authorization link needs AuthPanel, which also gates the Anti-Virus Settings
            // link further down.
            if (LS.User.Current().IsInRole(LS.Enums.Permission.AuthPanel)) {
                
                __w.Write("\r\n                            <tr>\r\n                                <td width=\"16\"><img src=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("images/activexsoft.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\r\n                                <td class=\"stippel\"><a href=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("Software/Authorization\" id=\"author\">Authorization</a></td>\r\n                            </tr>\r\n                            ");

            }
            
            // Closes the Windows table and opens the Linux category, which has a single link shown
            // to every user.
            __w.Write("\r\n                        </table>\r\n                    </td>\r\n                </tr>\r\n                <tr>\r\n                    <td class=\"configcategory\" style=\"border-bottom:1px solid #b6b6b6;border-top:1px solid #b6b6b6;\">\r\n                        Linux\r\n                    </td>\r\n                </tr>\r\n                <tr>\r\n                    <td ><table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\">\r\n                    <tr>\r\n                        <td width=\"16\"><img src=\"");

            __w.Write(LS.General.PathPrefix());

            __w.Write("images/disc-blue-linux.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>" +
                    "\r\n                        <td class=\"stippel\"><a class=\"linuxreport\" href=\"");

            __w.Write(LS.General.PathPrefix());

            // The Linux link and the Apple Mac category header are written in one call. The
            // data-cy value matches the CypressAttribute used in the modernized branch.
            __w.Write("Software/report.aspx?det=web50linuxsoftwaretotal&title=Linux%20Software\" data-cy=\"software" +
                    "-linux\">Linux Software</a></td>\r\n                    </tr>\r\n                    </tab" +
                    "le></td>\r\n                </tr>\r\n                <tr>\r\n                    <td class=" +
                    "\"configcategory\" style=\"border-bottom:1px solid #b6b6b6;border-top:1px solid #b6b" +
                    "6b6;\">\r\n                        Apple Mac\r\n                    </td>\r\n                </" +
                    "tr>\r\n                <tr>\r\n                    <td><table width=\"100%\" border=\"0\" ce" +
                    "llspacing=\"0\" cellpadding=\"2\">\r\n                    <tr>\r\n                        <td width" +
                    "=\"16\"><img src=\"");

            __w.Write(LS.General.PathPrefix());

            __w.Write("images/disc-blue-mac.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\r" +
                    "\n                        <td class=\"stippel\"><a class=\"macreport\" href=\"");

            __w.Write(LS.General.PathPrefix());

            // Also writes the License keys header. That header does not depend on any role, so a
            // user with neither key permission sees it over an empty table.
            __w.Write("Software/report.aspx?det=web50macsoftwaretotal&title=Apple%20Mac%20Software\" data-cy=" +
                    "\"software-mac\">Apple Mac Software</a></td>\r\n                    </tr>\r\n              " +
                    "      </table></td>\r\n                </tr>\r\n                <tr>\r\n                   " +
                    " <td class=\"configcategory\" style=\"border-bottom:1px solid #b6b6b6;border-top:1px s" +
                    "olid #b6b6b6;\">\r\n                        License keys\r\n                    </td>\r\n      " +
                    "          </tr>\r\n                <tr>\r\n                    <td><table width=\"100%\" bo" +
                    "rder=\"0\" cellspacing=\"0\" cellpadding=\"2\">\r\n                        ");

            // The scanned license keys report needs ViewScannedLicenseKeys.
            if (LS.User.Current().IsInRole(LS.Enums.Permission.ViewScannedLicenseKeys)) {
                
                __w.Write("\r\n                        <tr>\r\n                            <td width=\"16\"><img src=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("images/key.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\r\n                            <td class=\"stippel\"><a class=\"licensereport\" href=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("Software/report.aspx?det=web50scannedlicensekeys&title=License%3a+Software+licensekey+" +
                        "summary\" data-cy=\"software-scannedlicensekeys\">Scanned license keys</a></td>\r\n                " +
                        "        </tr>\r\n                        ");

            }
            // The License Key Settings link needs ManageProductKeys.
            if (LS.User.Current().IsInRole(LS.Enums.Permission.ManageProductKeys)) {
                
                __w.Write("\r\n                        <tr>\r\n                            <td><img src=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("images/application_key.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\r\n               " +
                        "             <td class=\"stippel\"><a href=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("Software/ProductKeys\" id=\"productkeys\">License Key Settings</a></td>\r\n              " +
                        "          </tr>\r\n                        ");

            }
            
            // Closes the license key table and opens the Anti-Virus category. Its report link is
            // shown to every user.
            __w.Write("\r\n                    </table></td>\r\n                </tr>\r\n                <tr>\r\n    " +
                    "                <td class=\"configcategory\" style=\"border-bottom:1px solid #b6b6b6;bor" +
                    "der-top:1px solid #b6b6b6;\">\r\n                        Anti-Virus\r\n                    </td" +
                    ">\r\n                </tr>\r\n                <tr>\r\n                    <td><table width=\"1" +
                    "00%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\r\n                        <tr>\r\n      " +
                    "                      <td width=\"16\"><img src=\"");

            __w.Write(LS.General.PathPrefix());

            __w.Write("images/tick-shield.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\r" +
                    "\n                            <td class=\"stippel\"><a class=\"antivirusreport\" href=" +
                    "\"");

            __w.Write(LS.General.PathPrefix());

            // This href writes &amp; between det and title. Other report links in this table use a
            // bare &.
            __w.Write("Software/report.aspx?det=web50scannedantivirus&amp;title=Scanned Anti-virus\" data-cy=\"" +
                    "software-scannedantivirus\">Scanned Anti-virus</a></td>\r\n                        </tr>" +
                    "\r\n                        ");

            // Anti-Virus Settings needs AuthPanel, the same role as the Authorization link.
            if (LS.User.Current().IsInRole(LS.Enums.Permission.AuthPanel)) {
                
                __w.Write("\r\n                            <tr>\r\n                                <td width=\"16\"><img src=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("images/shield.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\r\n                       " +
                        "         <td class=\"stippel\"><a href=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("Software/Antivirus\" id=\"antivir\">Anti-Virus Settings</a></td>\r\n                    " +
                        "        </tr>\r\n                        ");

            }
            
            // Operating systems category, with its report link shown to every user.
            __w.Write("\r\n                    </table></td>\r\n                </tr>\r\n                <tr>\r\n  " +
                    "                  <td class=\"configcategory\" style=\"border-bottom:1px solid #b6b6b6;" +
                    "border-top:1px solid #b6b6b6;\">\r\n                        Operating systems\r\n        " +
                    "            </td>\r\n                </tr>\r\n                <tr>\r\n                    <td" +
                    "><table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\r\n                  " +
                    "      <tr>\r\n                            <td width=\"16\"><img src=\"");

            __w.Write(LS.General.PathPrefix());

            __w.Write("images/Windows16.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\r\n " +
                    "                           <td class=\"stippel\"><a class=\"osreport\" href=\"");

            __w.Write(LS.General.PathPrefix());

            __w.Write("Software/report.aspx?det=web50scannedos&title=Scanned%20OS\" data-cy=\"software-scanned" +
                    "os\">Scanned OS</a></td>\r\n                        </tr>\r\n                        " +
                    "");

            // Purchased OS license editing needs TrackLicensesSoftware, the same as for Windows
            // software and SQL.
            if (LS.User.Current().IsInRole(LS.Enums.Permission.TrackLicensesSoftware)) {
                
                __w.Write("\r\n                        <tr>\r\n                            <td><img src=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("images/editlicense.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\r\n                 " +
                        "           <td class=\"stippel\"><a href=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("Software/licenses/WindowsLicenses.aspx\" class=\"licensetrackOS\">Edit Purchased Lic" +
                        "enses</a></td>\r\n                        </tr>\r\n                        ");

            }
            // OS license compliance needs ViewSoftwareLicenseTabSoftware.
            if (LS.User.Current().IsInRole(LS.Enums.Permission.ViewSoftwareLicenseTabSoftware)) {
                
                __w.Write("\r\n                        <tr>\r\n                            <td><img src=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("images/license.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\r\n                       " +
                        "     <td class=\"stippel\"><a href=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("Software/licenses/licensecalcOS.aspx\" id=\"licenseOS\">License Compliance</a></td>\r" +
                        "\n                        </tr>\r\n                        ");

            }
            
            // SQL Servers category, with its report link shown to every user.
            __w.Write("\r\n                    </table></td>\r\n                </tr>\r\n                <tr>\r\n   " +
                    "                 <td class=\"configcategory\" style=\"border-bottom:1px solid #b6b6b6;" +
                    "border-top:1px solid #b6b6b6;\">\r\n                        SQL Servers\r\n                " +
                    "    </td>\r\n                </tr>\r\n                <tr>\r\n                    <td><table " +
                    "width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\r\n                        <t" +
                    "r>\r\n                            <td width=\"16\"><img src=\"");

            __w.Write(LS.General.PathPrefix());

            __w.Write("images/sqlserver16.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\r\n " +
                    "                           <td class=\"stippel\"><a class=\"sqlreport\" href=\"");

            __w.Write(LS.General.PathPrefix());

            __w.Write("Software/report.aspx?det=web50scannedqlservers&title=Scanned%20SQL%20Servers\" data-cy=" +
                    "\"software-scannedsqlservers\">Scanned SQL Servers</a></td>\r\n                        " +
                    "</tr>\r\n                        ");

            // Purchased SQL license editing needs TrackLicensesSoftware.
            if (LS.User.Current().IsInRole(LS.Enums.Permission.TrackLicensesSoftware)) {
                
                __w.Write("\r\n                            <tr>\r\n                                <td><img src=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("images/editlicense.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\r\n                 " +
                        "               <td class=\"stippel\"><a href=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("Software/licenses/SQLLicenses.aspx\" class=\"licensetrackSQL\">Edit Purchased Licens" +
                        "es</a></td>\r\n                            </tr>\r\n                        ");

            }
            // SQL license compliance needs ViewSoftwareLicenseTabSoftware.
            if (LS.User.Current().IsInRole(LS.Enums.Permission.ViewSoftwareLicenseTabSoftware)) {
                
                __w.Write("\r\n                            <tr>\r\n                                <td><img src=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("images/license.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\r\n                       " +
                        "         <td class=\"stippel\"><a href=\"");

                __w.Write(LS.General.PathPrefix());

                __w.Write("Software/licenses/licensecalcSQL.aspx\" id=\"licenseSQL\">License Compliance</a></td>" +
                        "\r\n                            </tr>\r\n                        ");

            }
            
            // Closes the SQL table. The sections that follow depend on data from the parent
            // master, not on user roles.
            __w.Write("\r\n                    </table></td>\r\n                </tr>\r\n                ");

            // The organizations section is written only when the parent master's
            // Office365Organizations list is non-empty. An empty list leaves no header behind.
            if (((main)Master).Office365Organizations.Count > 0) {
                
                __w.Write("\r\n                    <tr>\r\n                        <td class=\"configcategory\" style=\"" +
                        "border-bottom:1px solid #b6b6b6;border-top:1px solid #b6b6b6;\">\r\n                  " +
                        "          ");

                // HtmlEncode is applied to a fixed string, and " Organizations" is written right
                // after it to complete the heading.
                __w.Write(HttpUtility.HtmlEncode("Microsoft 365"));

                __w.Write(" Organizations\r\n                        </td>\r\n                    </tr>\r\n   " +
                        "                 <tr>\r\n                        <td>\r\n                            <" +
                        "table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\r\n              " +
                        "                  ");

                // One row per organization, in the order of the parent master's list.
                foreach (LS.Models.Office365.Office365Organization Office365Organization in ((main)Master).Office365Organizations) {
                    
                    __w.Write("\r\n                                    <tr>\r\n                                       " +
                            " <td width=\"16\"><img src=\"");

                    __w.Write(LS.General.PathPrefix());

                    __w.Write("images/office365_16.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/><" +
                            "/td>\r\n                                        <td class=\"stippel\">\r\n         " +
                            "                                   <a href=\"");

                    __w.Write(LS.General.PathPrefix());

                    __w.Write("Software/OrganizationOffice365.aspx?tenantid=");

                    // In the href the tenant id is URL-encoded. In the id attribute just after it,
                    // the same value is HTML-encoded, giving for example office365organization
                    // followed by the id text.
                    __w.Write(HttpUtility.UrlEncode(Office365Organization.TenantId.ToString()));

                    __w.Write("\" id=\"office365organization");

                    __w.Write(HttpUtility.HtmlEncode(Office365Organization.TenantId));

                    __w.Write("\">");

                    // The display name is HTML-encoded because it comes from data, not from fixed
                    // markup.
                    __w.Write(HttpUtility.HtmlEncode(Office365Organization.Displayname));

                    __w.Write("</a>\r\n                                        </td>\r\n                          " +
                            "          </tr>\r\n                                ");

                }
                
                __w.Write("\r\n                            </table>\r\n                        </td>\r\n         " +
                        "           </tr>\r\n                ");

            }
            // The Exchange section appears only when the parent master's ExchangeServers list has
            // at least one entry.
            if (((main)Master).ExchangeServers.Count > 0) {
                
                __w.Write("\r\n                    <tr>\r\n                        <td class=\"configcategory\" style=\"" +
                        "border-bottom:1px solid #b6b6b6;border-top:1px solid #b6b6b6;\">\r\n                  " +
                        "          Exchange Servers\r\n                        </td>\r\n                    <" +
                        "/tr>\r\n                    <tr>\r\n                        <td>\r\n                       " +
                        "     <table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\r\n        " +
                        "                        ");

                // One row per Exchange server, each linking to AssetExchange.aspx for that
                // server's asset.
                foreach (LS.Models.Exchange.ExchangeServer ExchangeServer in ((main)Master).ExchangeServers) {
                    
                    __w.Write("\r\n                                    <tr>\r\n                                       " +
                            " <td width=\"16\"><img src=\"");

                    __w.Write(LS.General.PathPrefix());

                    __w.Write("images/exchange16.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/><" +
                            "/td>\r\n                                        <td class=\"stippel\">\r\n         " +
                            "                                   <a href=\"");

                    __w.Write(LS.General.PathPrefix());

                    __w.Write("AssetExchange.aspx?assetid=");

                    // AssetId is HTML-encoded inside the href. The fixed maindet and subdet
                    // parameters follow it.
                    __w.Write(HttpUtility.HtmlEncode(ExchangeServer.AssetId));

                    __w.Write("&maindet=exchange&subdet=server\">");

                    // The server name is HTML-encoded as link text.
                    __w.Write(HttpUtility.HtmlEncode(ExchangeServer.Name));

                    __w.Write("</a>\r\n                                        </td>\r\n                          " +
                            "          </tr>\r\n                                ");

                }
                
                __w.Write("\r\n                            </table>\r\n                        </td>\r\n         " +
                        "           </tr>\r\n                ");

            }
            
            // A final empty row 62px tall leaves room below the last link inside the menu before
            // the table closes.
            __w.Write("\r\n                <tr style=\"height: 62px;\">\r\n                    <td></td>   \r\n     " +
                    "           </tr>\r\n            </table>\r\n        ");

            }
            
            // Closes #navigationLeft in both layouts and opens #contentSite, whose left margin was
            // set in the head styles.
            __w.Write("\r\n    </div>\r\n\r\n        <div id=\"contentSite\">\r\n            ");

            // Controls[0] is the MainContent placeholder added in __BuildControlContent2. The
            // content page's body is rendered here, inside #contentSite.
            parameterContainer.Controls[0].RenderControl(__w);

            // The clear div ends any floats inside #contentSite before the wrapper closes.
            __w.Write(@"
         <div class=""clear""></div>    
         </div>

");
        }
        
        /// <summary>
        /// Builds this master's own control tree. It names the parent master and registers the two
        /// content templates that fill that parent's placeholders. This page's own direct children
        /// are just two line-break literals, because everything else is rendered through the
        /// templates.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControlTree(software_software_master __ctrl) {
            // Nesting this master in ~/main.master is what makes Master refer to that page. The
            // (main)Master casts in __RenderContent2 depend on it.
            __ctrl.MasterPageFile = "~/main.master";
            // Keys must match placeholder IDs in the parent master. Each CompiledTemplateBuilder
            // calls its builder method when the parent instantiates the template.
            this.AddContentTemplate("HeadContent", new System.Web.UI.CompiledTemplateBuilder(this.__BuildControlContent1));
            this.AddContentTemplate("MainContent", new System.Web.UI.CompiledTemplateBuilder(this.__BuildControlContent2));
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            // Two line-break literals from the markup outside the content blocks.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n"));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n"));
        }
        
        /// <summary>
        /// ASP.NET calls this during control setup, before any of the page's lifecycle events.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void FrameworkInitialize() {
            // The base class is initialized first, and only then is the control tree built on top
            // of it.
            base.FrameworkInitialize();
            this.__BuildControlTree(this);
        }
    }
}
