/*
 * Builds a nested master page whose output comes almost entirely from two render delegates that
 * write HTML strings. FrameworkInitialize calls __BuildControlTree, which registers one template
 * builder per placeholder key. When a builder runs, it creates one ContentPlaceHolder filled from
 * the child page's ContentTemplates and swaps in a render method. Each render method writes its
 * markup and then renders its placeholder as Controls[0]. Each layout-dependent branch calls
 * IsUiModernizationEnabled again, scan-server rows and report counts come from the enclosing main
 * master, and menu visibility comes from the current user's roles.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ASP
{
    /// <summary>
    /// Renders the scanning section's layout inside ~/main.master. The head part sets no-cache
    /// headers and emits styles and scripts. The main part builds the left menu (modern controls or
    /// a legacy HTML table), the per-server popups and the content area. Several branches read
    /// this.Master as main, so the nesting set in __BuildControlTree must stay.
    /// </summary>
    public class scanning_scanning_master : global::Scanning_Scanning
    {
        /// <summary>
        /// Template for the HeadContent placeholder. It can be set through Template_HeadContent,
        /// but __BuildControlHeadContent reassigns it from ContentTemplates whenever that
        /// dictionary exists, so at build time it holds whatever the child page supplied there. A
        /// null value at that point means the placeholder gets the whitespace literal instead of
        /// child content.
        /// </summary>
        private global::System.Web.UI.ITemplate @__Template_HeadContent;

        /// <summary>
        /// Template for the MainContent placeholder, reassigned from ContentTemplates in
        /// __BuildControlMainContent in the same way as the head template. If it is still null
        /// after that step, nothing is instantiated and the placeholder renders empty inside
        /// #contentSite.
        /// </summary>
        private global::System.Web.UI.ITemplate @__Template_MainContent;

        /// <summary>
        /// Static, so one value is shared by every instance of this master in the application
        /// domain. It starts false and the first constructor run sets it true. No other code in
        /// this class reads or resets it after that test.
        /// </summary>
        private static bool @__initialized;

        /// <summary>
        /// Runs for every request that uses this master. The virtual path and both placeholder
        /// names are set on each new instance, while the static flag changes only once. Because a
        /// constructor runs before FrameworkInitialize, both names are registered before the
        /// control tree and content templates are built.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public scanning_scanning_master()
        {
            // This path gives the location of this master's own markup. Relative URLs resolved by
            // this control use it as their base. It is separate from the ~/main.master path
            // assigned as MasterPageFile, which names the enclosing master.
            this.AppRelativeVirtualPath = "~/Scanning/Scanning.master";
            // The test and the assignment are not locked, but the only value ever written is true,
            // so two instances running the constructor at once leave the flag in the same state.
            if ((global::ASP.scanning_scanning_master.@__initialized == false))
            {
                global::ASP.scanning_scanning_master.@__initialized = true;
            }
            // Registers the placeholder names, lower-cased, so child pages can target them with
            // Content controls.
            ContentPlaceHolders.Add("headcontent");
            ContentPlaceHolders.Add("maincontent");
        }
        
        /// <summary>
        /// TemplateContainer names MasterPage as the container type for data-binding expressions
        /// inside this template. TemplateInstance.Single tells the framework the template is
        /// instantiated only once, which lets controls declared in the child's Content block be
        /// referenced directly as fields.
        /// </summary>
        [global::System.Web.UI.TemplateContainer(typeof(System.Web.UI.MasterPage))]
        [global::System.Web.UI.TemplateInstanceAttribute(global::System.Web.UI.TemplateInstance.Single)]
        public virtual global::System.Web.UI.ITemplate Template_HeadContent
        {
            get
            {
                return this.@__Template_HeadContent;
            }
            // A value assigned here survives only if ContentTemplates is null when
            // __BuildControlHeadContent runs. Otherwise that method replaces the field with the
            // dictionary's HeadContent entry, which is null when the child page has none.
            set
            {
                this.@__Template_HeadContent = value;
            }
        }
        
        /// <summary>
        /// Same attribute pair as the head template: the MainContent template is instantiated once,
        /// with MasterPage as its container type for bound expressions.
        /// </summary>
        [global::System.Web.UI.TemplateContainer(typeof(System.Web.UI.MasterPage))]
        [global::System.Web.UI.TemplateInstanceAttribute(global::System.Web.UI.TemplateInstance.Single)]
        public virtual global::System.Web.UI.ITemplate Template_MainContent
        {
            get
            {
                return this.@__Template_MainContent;
            }
            // As with the head template setter, a value set here is replaced during
            // __BuildControlMainContent whenever ContentTemplates is not null.
            set
            {
                this.@__Template_MainContent = value;
            }
        }
        
        /// <summary>
        /// Creates the HeadContent placeholder and returns it to __BuildControlContent1, which adds
        /// it to the head template container. The placeholder is stored in the inherited
        /// HeadContent member before it is filled. That member therefore points at the placeholder
        /// even when only the default whitespace literal ends up inside it. A new placeholder is
        /// created on each call, and this master calls the method once per instance.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ContentPlaceHolder @__BuildControlHeadContent()
        {
            global::System.Web.UI.WebControls.ContentPlaceHolder @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.ContentPlaceHolder();
            this.HeadContent = @__ctrl;
            // The placeholder belongs to this master, so its TemplateControl is this instance
            // rather than the child page that supplies the content.
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "HeadContent";
            if ((this.ContentTemplates != null))
            {
                // The child page's Content control for HeadContent arrives through
                // ContentTemplates. When the child page supplies none, the placeholder gets only a
                // whitespace literal.
                this.@__Template_HeadContent = ((global::System.Web.UI.ITemplate)(this.ContentTemplates["HeadContent"]));
            }
            if ((this.@__Template_HeadContent != null))
            {
                // The child template's controls are created inside the placeholder while the
                // control tree is built, well before __RenderContent1 runs. By render time they
                // are the placeholder's children and render along with it.
                this.InstantiateInContentPlaceHolder(@__ctrl, this.@__Template_HeadContent);
            }
            else
            {
                global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(@__ctrl));
                // The literal is added through IParserAccessor as if it had been parsed from
                // markup. This newline and indentation are all that HeadContent outputs when the
                // child page supplies no head content.
                @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\n    "));
            }
            return @__ctrl;
        }

        /// <summary>
        /// Builder delegate registered under the HeadContent key in __BuildControlTree. The
        /// framework passes in the container control it creates for that template. This method
        /// gives the container exactly one parsed child, the placeholder, and then switches the
        /// container's rendering to __RenderContent1, which writes the head markup around that
        /// child.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControlContent1(global::System.Web.UI.Control @__ctrl)
        {
            // The container is used through IParserAccessor so the placeholder is added the same
            // way a control parsed from markup would be.
            global::System.Web.UI.IParserAccessor @__parser = @__ctrl;
            global::System.Web.UI.WebControls.ContentPlaceHolder @__ctrl1 = this.@__BuildControlHeadContent();
            // As the first and only parsed child, the placeholder becomes Controls[0] of the
            // container. __RenderContent1 renders that index and nothing else, so adding another
            // child ahead of it would change which control gets rendered.
            @__parser.AddParsedSubObject(@__ctrl1);
            // Once a render method delegate is set, the container no longer renders its children
            // by itself. The delegate decides what is written, which children render and where
            // they appear relative to the literal markup.
            @__ctrl.SetRenderMethodDelegate(new global::System.Web.UI.RenderMethod(this.@__RenderContent1));
        }
        
        /// <summary>
        /// Writes the head section for both layouts. Each stylesheet and script URL is built from
        /// PathPrefix(), a relative path, a question mark and the HTML-encoded GetWebversion()
        /// value, so every file's URL changes when that version string changes. Blocks that differ
        /// by layout are chosen by separate IsUiModernizationEnabled calls, each made where its
        /// markup is written. The render delegate receives the template container as
        /// parameterContainer and renders only its first child at the end.
        /// </summary>
        private void @__RenderContent1(global::System.Web.UI.HtmlTextWriter @__w, global::System.Web.UI.Control parameterContainer)
        {
            @__w.Write("\n    ");
            // These headers ask browsers and proxies not to cache the page. The menu depends on
            // the user's roles and on live report counts, so a cached copy could show stale
            // entries. Expires = -1 marks the response as already expired.
            this.Response.CacheControl = "no-cache";
            this.Response.AddHeader("Pragma", "no-cache");
            this.Response.Expires = -1;
 
            // Only the modern layout links Navigation.css.aspx. The legacy layout gets its
            // #navigationLeft rules from the inline style block further down, so exactly one of
            // the two sources styles the menu column.
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled()) {
                
            // The link tag is written inside the flag test, so the legacy layout makes no request
            // for Navigation.css.aspx at all.
            @__w.Write("\n        <link rel=\"stylesheet\" type=\"text/css\" href=\"");
            @__w.Write(LS.General.PathPrefix());
            @__w.Write("css/Navigation.css.aspx?");
            // The version value is written inside a double-quoted href attribute, so it is
            // HTML-encoded first. Every script URL below uses the same encoding.
            @__w.Write(System.Web.HttpUtility.HtmlEncode(LS.General.GetWebversion()));
            @__w.Write("\" />\n    ");

            }

            // These body and html rules are written in both layouts. min-width: 1000px stops the
            // page from shrinking below that width, and the zero padding and margin remove the
            // default gap around the page edges.
            @__w.Write("\n    <style type=\"text/css\">\n                body {\n             \n                font-family: Arial, sans-serif;\n                font-size: 12px;\n                margin: 1px 0px 20px 0px;\n                color: #333333;\n                min-width: 1000px;\n                padding: 0;\n                margin: 0;\n        }\n        html {\n             padding: 0;\n             margin: 0;\n        }\n        ");

            // The legacy menu column is fixed at the left edge, 210px wide with a right border, as
            // tall as the window, scrolling on its own and layered above the content with z-index
            // 10. Its links are 170px-wide block elements floated left, so each link takes a line
            // of its own.
            if (!LS.Utility.ApplicationProperties.IsUiModernizationEnabled())
            {

            @__w.Write("\n           /* MENU LEFT */\n            #navigationLeft {\n                position: fixed;\n                left: 0px;\n                width: 210px;                       /*EDITED*/\n\t\t\t    height:100%;\n\t\t\t    border-right: 1px solid #B6B6B6;\n\t\t\t    background-color: white;\n\t\t\t    z-index: 10;\n            }\n            #navigationLeft a \n            {\n                width: 170px;\n                overflow: hidden;\n                text-overflow: ellipsis;\n                white-space: nowrap;\n                word-break: break-all;\n                display: block;\n                float: left;\n            }\n            #navigationLeft {\n                overflow-y: auto;\n            }\n            #navigationLeft a.active{ color: #FF6600;} \n        ");

            }

            // #contentSite stays in normal flow, with position static and float none. It sits
            // beside the fixed menu only because of the left margin written next. Changing the
            // menu width without changing that margin would make the two overlap.
            @__w.Write("\n        \n        /* SITE CONTENT */\n        #contentSite {\n            position: static;\n            left: auto;\n            top: auto;\n            padding: 0px;\n            margin: 0px;\n                  \n            margin-left: ");
            // The content area's left margin must clear the fixed navigation column. The legacy
            // menu is 210px wide, matching #navigationLeft above. In modern mode the margin is the
            // configured width plus 10; for example, a width of 200 gives a margin of 210px.
            @__w.Write(System.Web.HttpUtility.HtmlEncode(LS.Utility.ApplicationProperties.IsUiModernizationEnabled() ? LS.General.GetNavigationLeftWidth() + 10 : 210));
            // The remaining rules style headings, config cells and blocks, the scan button and
            // spinner widgets. The spinner buttons are absolutely positioned inside the
            // inline-block .ui-spinner wrapper, each half its height, with the up button at the
            // top and the down button at the bottom.
            @__w.Write("px;\n            margin-bottom: 10px;\n            border-top: none;\n            min-height: 575px;\n                         /*EDITTED*/\n            padding-left: 10px;\n            padding-bottom: 10px;\n            float: none;\n            width: auto;\n        }\n\n       h3{ \n    \n          \n            color: black;          \n            font-size: 12px;\n            font-weight: bold;\n            margin-left: -10px; \n\t\t\tpadding-left: 10px;     \n            text-align: left;\n            width: 100%;\n        }\n       \n\n        \n        /* PAGE TEST */\n        .content \n        {\n             float: left;\n            width: 100%;\n        }\n\n        .yourlicensetable {\n            float: left;\n        }\n\n        \n        .configcell {\n            background-color: white;\n           border-bottom: 1px dotted #E1E1E1;\n        }\n        .configblock {\n                width: 100%;\n            float: left;\n            padding: 0px;\n            margin-top: -13px;\n            padding-bottom: 10px;\n        \n}\n\n.btn img {\n    float: left;\n}\n.showdetails img {\n    float: left;\n}\na.scannow {\n    width: 75px;\n}\n\n\n\n/* UI SPINNER TIME */\n\n\n\n.ui-spinner {\n    display: inline-block;\n    overflow: hidden;\n    padding: 0;\n    position: relative;\n    vertical-align: middle; \n}\n\n.ui-spinner-input {\n    background: none repeat scroll 0 0 transparent;\n    border: medium none;\n    margin: 0.2em 22px 0.2em 0.4em;\n    padding: 0;\n    vertical-align: middle;\n}\n.ui-spinner-button {\n    cursor: default;\n    display: block;\n    font-size: 0.5em;\n    height: 50%;\n    margin: 0;\n    overflow: hidden;\n    padding: 0;\n    position: absolute;\n    right: 0;\n    text-align: center;\n    width: 16px;\n    z-index: 100;\n}\n.ui-spinner a.ui-spinner-button {\n    border-bottom: medium none;\n    border-right: medium none;\n    border-top: medium none;\n}\n.ui-spinner .ui-icon {\n    margin-top: -8px;\n    position: absolute;\n    top: 50%;\n}\n.ui-spinner-up {\n    top: 0;\n}\n.ui-spinner-down {\n    bottom: 0;\n}\nspan.ui-spinner {\n    background: none repeat scroll 0 0 transparent;\n}\n.ui-spinner .ui-icon-triangle-1-s {\n    background-position: -65px -16px;\n}    \n\n#actworkscan h5\n{\n    margin-top: 5px;    \n}\n\n");

            // The popup rules are written only for the legacy layout. The modern popups carry the
            // same ids but get no styling from this block.
            if (!LS.Utility.ApplicationProperties.IsUiModernizationEnabled())
            {

            // In legacy mode the popups start hidden and off-screen at left -999px. The hover
            // script moves them next to the hovered menu row.
            @__w.Write("\n#scanningtargetstblleft, #assetradartblleft, #assetradarlogtblleft {\n    display: none;\n    left: -999px;\n    position: fixed;\n    border: 1px solid #888;\n    border-left: none;\n    background-color: #ffffff;\n    padding: 5px 5px 0px 0px;\n    border-top-right-radius: 5px;\n    border-bottom-right-radius: 5px;\n    border-bottom-left-radius: 5px;\n    box-shadow: 3px 0px 6px #999;\n    z-index: 100;\n}\n");

            }

            // Scripts are added in a fixed order: globalize, jeditable, ConfigTable, the
            // dataTables extensions, JSON2, then the inline script. The inline script calls $
            // straight away, and none of these tags loads jQuery. jQuery must therefore already be
            // on the page before this head content is rendered, or the ready handler and hover
            // bindings fail at load.
            @__w.Write("\n</style>\n    <script src=\"");
            @__w.Write(LS.General.PathPrefix());
            @__w.Write("js/globalize.js?");
            @__w.Write(System.Web.HttpUtility.HtmlEncode(LS.General.GetWebversion()));
            @__w.Write("\" type=\"text/javascript\"></script>\n    <script src=\"");
            @__w.Write(LS.General.PathPrefix());
            @__w.Write("js/jquery.jeditable.js?");
            @__w.Write(System.Web.HttpUtility.HtmlEncode(LS.General.GetWebversion()));
            @__w.Write("\" type=\"text/javascript\"></script>\n    <script src=\"");
            @__w.Write(LS.General.PathPrefix());
            // ConfigTable.js, like Navigation.css, is served through an .aspx endpoint rather than
            // as a static file, and it still gets the version query string.
            @__w.Write("js/ConfigTable.js.aspx?");
            @__w.Write(System.Web.HttpUtility.HtmlEncode(LS.General.GetWebversion()));
            @__w.Write("\" type=\"text/javascript\"></script>\n    <script src=\"");
            @__w.Write(LS.General.PathPrefix());
            @__w.Write("js/jquery.dataTables.Tomextensions.js?");
            @__w.Write(System.Web.HttpUtility.HtmlEncode(LS.General.GetWebversion()));
            @__w.Write("\" type=\"text/javascript\"></script>\n    <script src=\"");
            @__w.Write(LS.General.PathPrefix());
            @__w.Write("js/JSON2.js?");
            @__w.Write(System.Web.HttpUtility.HtmlEncode(LS.General.GetWebversion()));
            // The cache: false ajax setting makes jQuery add a timestamp to GET requests so they
            // are not answered from the browser cache. When a config table is wider than the
            // content area minus 50px, the content is floated so it can widen instead of
            // overflowing.
            @__w.Write("\" type=\"text/javascript\"></script>\n    <script type=\"text/javascript\">\n\n        $(document).ready(function () {\n            $.ajaxSetup({ cache: false });\n            var confhleft = parseInt($('.configheader').css('left'));\n\n            $(window).scroll(function () {\n                $('.configheader').css({ 'left': confhleft - $(this).scrollLeft() });\n            });\n\n            var w = $(\"#contentSite\").width() - 50;\n            var w2 = Math.max($(\".configtable\").width());\n            if (w < w2) $(\"#contentSite\").css(\"float\", \"left\"); //panic! let's float...\n\n            ");

            // Only one of the two ready-time steps is written, chosen by the same modernization
            // flag that picks the rest of the head markup.
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled())
            {

            // The resize handler this call fires is bound by a later statement in the same script
            // element, outside the ready callback. That statement runs while the script is parsed,
            // so the handler already exists when the ready event fires.
            @__w.Write("\n                $(window).trigger('resize');\n            ");

            }
            else
            {

            // In legacy mode, menu links are cut with an ellipsis at 170px, so their full text is
            // copied into the title attribute and shown on hover.
            @__w.Write("\n                $('#navigationLeft a').each(function () { $(this).attr('title', $(this).text()); });\n            ");
            
            }

            // Closes the ready handler. The hover handlers that follow are bound with
            // $(document).on and a selector, so they are registered before the menu markup exists
            // and still fire for rows written later in the body.
            @__w.Write("\n        });\n\n        ");

            // The three sets of popup handlers are copies that differ only in row class, popup id
            // and timer variable, and each timer is stored as a property of window. An edit to one
            // set generally has to be repeated in the other two, or the popups start behaving
            // differently.
            if (!LS.Utility.ApplicationProperties.IsUiModernizationEnabled())
            {

            // Each popup has its own timer. Leaving the menu row hides the popup after 100ms, and
            // entering the popup cancels that, so the pointer can move from the row into the popup
            // without it closing. If the popup would pass the right edge of the window, it opens
            // to the left of the row and its inner divs are hidden.
            @__w.Write("\n            $(document).on('mouseover', '.scanningtargetsmenuleft', function (e) {\n                clearTimeout(window.serveroptionstimeout);\n                var left = $(this).offset().left + $(this).width();\n                var top = $(this).offset().top - 2 - $(window).scrollTop();\n                $('#scanningtargetstblleft').hide();\n                $('#scanningtargetstblleft').show();\n                $('#serverlogstblleft').removeClass(); \n                $('#scanningtargetstblleft').css({ 'left': left + 'px', 'top': top + 'px' });\n                $('#scanningtargetstblleft div').css('height', ($('#scanningtargetstblleft').height() - 15) + 'px');\n                if (left + $('#scanningtargetstblleft').width() + 5 > $(window).width()) {\n                    $('#scanningtargetstblleft').css({ 'left': $(this).offset().left - $('#scanningtargetstblleft').width() - 5 + 'px' });\n                    $('#scanningtargetstblleft div').hide();\n                } else {\n                    $('#scanningtargetstblleft div').show();\n                }\n            });\n            $(document).on('mouseout', '.scanningtargetsmenuleft', function (e) {\n                window.serveroptionstimeout = setTimeout(function () {\n                    $('#scanningtargetstblleft').hide();\n                    $('#scanningtargetstblleft').css('left', '-999px;');\n                }, 100);\n            });\n            $(document).on('mouseover', '#scanningtargetstblleft', function (e) {\n                clearTimeout(window.serveroptionstimeout);\n                $('#scanningtargetstblleft').show();\n            });\n            $(document).on('mouseout', '#scanningtargetstblleft', function (e) {\n                window.serveroptionstimeout = setTimeout(function () {\n                    $('#scanningtargetstblleft').hide();\n                    $('#scanningtargetstblleft').css('left', '-999px;');\n                }, 100);\n            });   \n\n            $(document).on('mouseover', '.assetradarmenuleft', function (e) {\n                clearTimeout(window.assetradartimeout);\n                var left = $(this).offset().left + $(this).width();\n                var top = $(this).offset().top - 2 - $(window).scrollTop();\n                $('#assetradartblleft').hide();\n                $('#assetradartblleft').show();\n                $('#assetradartblleft').removeClass();\n                $('#assetradartblleft').css({ 'left': left + 'px', 'top': top + 'px' });\n                $('#assetradartblleft div').css('height', ($('#assetradartblleft').height() - 15) + 'px');\n                if (left + $('#assetradartblleft').width() + 5 > $(window).width()) {\n                    $('#assetradartblleft').css({ 'left': $(this).offset().left - $('#assetradartblleft').width() - 5 + 'px' });\n                    $('#assetradartblleft div').hide();\n                } else {\n                    $('#assetradartblleft div').show();\n                }\n            });\n            $(document).on('mouseout', '.assetradarmenuleft', function (e) {\n                window.assetradartimeout = setTimeout(function () {\n                    $('#assetradartblleft').hide();\n                    $('#assetradartblleft').css('left', '-999px;');\n                }, 100);\n            });\n            $(document).on('mouseover', '#assetradartblleft', function (e) {\n                clearTimeout(window.assetradartimeout);\n                $('#assetradartblleft').show();\n            });\n            $(document).on('mouseout', '#assetradartblleft', function (e) {\n                window.assetradartimeout = setTimeout(function () {\n                    $('#assetradartblleft').hide();\n                    $('#assetradartblleft').css('left', '-999px;');\n                }, 100);\n            });   \n\n            $(document).on('mouseover', '.assetradarlogmenuleft', function (e) {\n                clearTimeout(window.assetradarlogtimeout);\n                var left = $(this).offset().left + $(this).width();\n                var top = $(this).offset().top - 2 - $(window).scrollTop();\n                $('#assetradarlogtblleft').hide();\n                $('#assetradarlogtblleft').show();\n                $('#assetradarlogtblleft').removeClass();\n                $('#assetradarlogtblleft').css({ 'left': left + 'px', 'top': top + 'px' });\n                $('#assetradarlogtblleft div').css('height', ($('#assetradarlogtblleft').height() - 15) + 'px');\n                if (left + $('#assetradarlogtblleft').width() + 5 > $(window).width()) {\n                    $('#assetradarlogtblleft').css({ 'left': $(this).offset().left - $('#assetradarlogtblleft').width() - 5 + 'px' });\n                    $('#assetradarlogtblleft div').hide();\n                } else {\n                    $('#assetradarlogtblleft div').show();\n                }\n            });\n            $(document).on('mouseout', '.assetradarlogmenuleft', function (e) {\n                window.assetradarlogtimeout = setTimeout(function () {\n                    $('#assetradarlogtblleft').hide();\n                    $('#assetradarlogtblleft').css('left', '-999px;');\n                }, 100);\n            });\n            $(document).on('mouseover', '#assetradarlogtblleft', function (e) {\n                clearTimeout(window.assetradarlogtimeout);\n                $('#assetradarlogtblleft').show();\n            });\n            $(document).on('mouseout', '#assetradarlogtblleft', function (e) {\n                window.assetradarlogtimeout = setTimeout(function () {\n                    $('#assetradarlogtblleft').hide();\n                    $('#assetradarlogtblleft').css('left', '-999px;');\n                }, 100);\n            });\n        ");

            }

            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled())
            {

            // Keeps the modern navigation filling the window below the top menu. The height is the
            // window height minus the menu height minus 16. For example, 900 − 50 − 16 = 834px.
            // The document-ready handler triggers resize once so this also runs on first load.
            @__w.Write("\n            $(window).resize(function () {\n                $('#navigationLeft').css('height', parseInt($(window).height()) - parseInt('");
            // The menu height is written into a quoted string and read back with parseInt in the
            // browser. A value of 50 and a value of 50px both subtract 50.
            @__w.Write(System.Web.HttpUtility.HtmlEncode(LS.General.GetMenuHeight()));
            // The 16 is taken off on top of the menu height, so the column is 16px shorter than
            // the space left below the menu.
            @__w.Write("') - 16 + 'px');\n            });\n        ");

            }

            @__w.Write("\n    </script>\n    ");
            // Controls[0] is the HeadContent placeholder added in __BuildControlContent1.
            // Rendering it after the master's styles and scripts lets a child page's head content
            // override them.
            parameterContainer.Controls[0].RenderControl(@__w);
            // Only trailing whitespace follows, so the child page's head content is the last thing
            // this delegate renders.
            @__w.Write("\n    \n\n    \n\n");
         }
        
        /// <summary>
        /// Creates the MainContent placeholder for __BuildControlContent2. It mirrors
        /// __BuildControlHeadContent with two differences: it stores the placeholder in the
        /// inherited MainContent member, and when no template exists it adds nothing, not even
        /// whitespace.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ContentPlaceHolder @__BuildControlMainContent()
        {
            global::System.Web.UI.WebControls.ContentPlaceHolder @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.ContentPlaceHolder();
            this.MainContent = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "MainContent";
            if ((this.ContentTemplates != null))
            {
                // When ContentTemplates exists but has no MainContent entry, the lookup gives
                // null. That null overwrites any template set earlier through
                // Template_MainContent, and the placeholder stays empty.
                this.@__Template_MainContent = ((global::System.Web.UI.ITemplate)(this.ContentTemplates["MainContent"]));
            }
            // MainContent has no default body: with no template from the child page, the
            // placeholder stays empty.
            if ((this.@__Template_MainContent != null))
            {
                this.InstantiateInContentPlaceHolder(@__ctrl, this.@__Template_MainContent);
            }
            // The placeholder is returned whether or not it was filled, so MainContent is always
            // at Controls[0] when __RenderContent2 runs.
            return @__ctrl;
        }

        /// <summary>
        /// Builder delegate registered under the MainContent key. Like __BuildControlContent1, it
        /// gives the framework's template container one parsed child at Controls[0] and hands
        /// rendering to __RenderContent2. That method writes the menu, the popups and the content
        /// wrapper around the child.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControlContent2(global::System.Web.UI.Control @__ctrl)
        {
            global::System.Web.UI.IParserAccessor @__parser = @__ctrl;
            global::System.Web.UI.WebControls.ContentPlaceHolder @__ctrl1 = this.@__BuildControlMainContent();
            @__parser.AddParsedSubObject(@__ctrl1);
            @__ctrl.SetRenderMethodDelegate(new global::System.Web.UI.RenderMethod(this.@__RenderContent2));
        }
        
        /// <summary>
        /// Writes the body: the #navigationLeft column, then the server popups when there is more
        /// than one scan server, then #contentSite holding the child page's content. The menu
        /// exists twice, as NavigationFrameControl objects for the modern layout and as a literal
        /// HTML table for the legacy one. A menu entry added or changed in one branch needs the
        /// matching change in the other. Role checks use LS.User.Current(), and counts and servers
        /// come from the main master.
        /// </summary>
        private void @__RenderContent2(global::System.Web.UI.HtmlTextWriter @__w, global::System.Web.UI.Control parameterContainer)
        {
            @__w.Write("\n    \n    <div id=\"navigationLeft\">\n        ");
            // IsUiModernizationEnabled is called again here, and again for the popups below,
            // instead of being stored. Each decision uses the value returned at that moment.
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled()) {
            // The test looks at the whole URL string, query included. Any URL containing
            // "report.aspx" gets the report action and option blocks.
            if (this.Request.Url.ToString().Contains("report.aspx"))
            {
                // IsAssetRadar and url are not declared in this class. IsAssetRadar decides
                // whether the Actions frame is written and is also passed to the report options,
                // while url is passed through unchanged.
                if (IsAssetRadar)
                {
                    // HtmlTextWriter.Write(object) writes the object's ToString() text. Each
                    // NavigationFrameControl is therefore turned into markup through its ToString
                    // result and never becomes part of the page's control tree.
                    @__w.Write(new LS.CustomControls.NavigationFrameControl
                    {
                        Text = "Actions",
                        Links = new []
                        {
                            new LS.CustomControls.NavigationLinkControl
                            {
                                // These links point at "#" and carry the same ids as the legacy
                                // action links: assetRadarAddToQueue, assetRadarDelete and
                                // assetRadarDeleteAll. Both layouts expose the same elements by
                                // id, and in both the delete-all link is the only one without the
                                // clicklink class.
                                ID = "assetRadarAddToQueue",
                                CssClass = "clicklink",
                                Image = "fullscan.png",
                                Text = "Add to scanning queue",
                                Link = "#"
                            },
                            new LS.CustomControls.NavigationLinkControl
                            {
                                ID = "assetRadarDelete",
                                CssClass = "clicklink",
                                Image = "delete16.png",
                                Text = "Delete logs",
                                Link = "#"
                            },
                            new LS.CustomControls.NavigationLinkControl
                            {
                                ID = "assetRadarDeleteAll",
                                Image = "sweep.png",
                                Text = "Delete all logs",
                                Link = "#"
                            }
                        }
                    });

                    @__w.Write("\n                ");
                }

                // The report options are built from url and IsAssetRadar. In the legacy menu,
                // Asset Radar reports get no rescan, wake-on-LAN, ping or deployment rows.
                @__w.Write(LS.WS.Reportaspx.LeftMenuReportOptions(url, IsAssetRadar));
                // LeftMenuReportOptions returns the report options as a string, which is written
                // as it is, between the Actions frame and the role-based frames below.
                @__w.Write("\n            ");
            }

            // The frame appears if the user has either role. Each link also carries its own
            // Permission, so a user with only one of the roles sees only the matching link.
            if (LS.User.Current().IsInRole(LS.Enums.Permission.COMPUTER_MODIFICATION) || LS.User.Current().IsInRole(LS.Enums.Permission.COMPUTER_READ))
            {
                @__w.Write(new LS.CustomControls.NavigationFrameControl
                {
                    Text = "Scanning options",
                    Links = new []
                    {
                        new LS.CustomControls.NavigationLinkControl
                        {
                            // PopupId names scanningtargetstblleft only when there are two or more
                            // scan servers, which is also the only case in which that popup is
                            // written at the end of this method. With zero or one server it is the
                            // empty string. PopupBottomDrop is set on this link alone.
                            ID = "scanningtargets",
                            Image = "setup.png",
                            Text = "Scanning targets",
                            Link = LS.General.PathPrefix() + "Scanning/ScanningMethods/",
                            Permission = LS.Enums.Permission.COMPUTER_READ,
                            PopupId = ((global::main)this.Master).ScanServers.Rows.Count > 1 ? "scanningtargetstblleft" : string.Empty,
                            PopupBottomDrop = true
                        },
                        new LS.CustomControls.NavigationLinkControl
                        {
                            ID = "credentials",
                            Image = "key.png",
                            Text = "Scanning credentials",
                            Link =  LS.General.PathPrefix()  + "Scanning/Credentials/",
                            Permission = LS.Enums.Permission.COMPUTER_MODIFICATION
                        }
                    }
                });

                @__w.Write("\n            ");
            }

            // This frame has no outer role check. Its Permission property, CONFIGURATION_READ,
            // decides whether it shows. The legacy branch checks the same role explicitly.
            @__w.Write(new LS.CustomControls.NavigationFrameControl
            {
                Text = "Data selection",
                Permission = LS.Enums.Permission.CONFIGURATION_READ,
                Links = new []
                {
                    new LS.CustomControls.NavigationLinkControl
                    {
                        // These CypressAttribute strings are the same values the legacy branch
                        // writes as data-cy attributes on the matching links.
                        ID = "customscan",
                        Image = "magnifier_zoom_in.png",
                        Text = "File & registry scanning",
                        Link = LS.General.PathPrefix() + "Scanning/CustomScanning",
                        CypressAttribute = "scanning-fileandregistryscanning"
                    },
                    new LS.CustomControls.NavigationLinkControl
                    {
                        ID = "waittime",
                        Image = "lastseen.png",
                        Text = "Scanned item interval",
                        Link = LS.General.PathPrefix() + "Scanning/Itemwaittime",
                        CypressAttribute = "scanning-scannediteminterval"
                    },
                    new LS.CustomControls.NavigationLinkControl
                    {
                        ID = "PerformanceScanning",
                        Image = "performance.png",
                        Text = "Performance scanning",
                        Link = LS.General.PathPrefix() + "Scanning/PerformanceScanning",
                        CypressAttribute = "scanning-performancescanning"
                    }
                }
            });

            @__w.Write("\n\n            ");
            @__w.Write(new LS.CustomControls.NavigationFrameControl
            {
                Text = "Custom OID scanning",
                Permission = LS.Enums.Permission.CONFIGURATION_READ,
                Links = new []
                {
                    new LS.CustomControls.NavigationLinkControl
                    {
                        // The three OID links all point under Scanning/CustomOidScanning. Their
                        // ids, CustomOidScanning, MibBrowser and OidExplorer, are reused on the
                        // legacy links.
                        ID = "CustomOidScanning",
                        Image = "node-design.png",
                        Text = "OID scanning targets",
                        Link = LS.General.PathPrefix() + "Scanning/CustomOidScanning/"
                    },
                    new LS.CustomControls.NavigationLinkControl
                    {
                        ID = "MibBrowser",
                        Image = "node.png",
                        Text = "MIB importer",
                        Link = LS.General.PathPrefix() + "Scanning/CustomOidScanning/MibBrowser.aspx/"
                    },
                    new LS.CustomControls.NavigationLinkControl
                    {
                        ID = "OidExplorer",
                        Image = "nodes.png",
                        Text = "MIB library",
                        Link = LS.General.PathPrefix() + "Scanning/CustomOidScanning/OidExplorer.aspx"
                    }
                }
            });

            @__w.Write("\n\n            ");
            // This frame passes COMPUTER_READ as its Permission and has no if around it. The
            // legacy branch tests the same role before writing the matching section.
            @__w.Write(new LS.CustomControls.NavigationFrameControl
            {
                Text = "Asset Radar",
                Permission = LS.Enums.Permission.COMPUTER_READ,
                Links = new []
                {
                    new LS.CustomControls.NavigationLinkControl
                    {
                        // The logs link below builds its query from the server count. With one
                        // server named SRV1 it becomes
                        // det=web50AssetRadarLogForServer&title=Asset+Radar+log+for+server+SRV1+&@server=SRV1.
                        // With two or more servers it is
                        // det=web50AssetRadarLogForAllServers&title=Asset+Radar+log+for+all+servers&@server=All+Scanservers.
                        // Whenever the count is not above one, Rows[0] supplies the name, so
                        // ScanServers must hold at least one row for this link to be built.
                        ID = "assetradar",
                        Image = "magnifier.png",
                        Text = "Compatibility & settings",
                        Link = LS.General.PathPrefix() + "Scanning/AssetRadar/",
                        PopupId = ((global::main)this.Master).ScanServers.Rows.Count > 1 ? "assetradartblleft" : string.Empty,
                        CypressAttribute = "scanning-compatibilityandsettings"
                    },
                    new LS.CustomControls.NavigationLinkControl
                    {
                        ID = "assetradarlogs",
                        Image = "report.png", 
                        Text = "Asset Radar logs",
                        Link = LS.General.PathPrefix() + "Scanning/report.aspx?det=web50AssetRadarLogFor" + (((global::main)this.Master).ScanServers.Rows.Count > 1 ? "AllServers" : "Server") + "&title=Asset+Radar+log+for+" + (((global::main)this.Master).ScanServers.Rows.Count > 1 ? "all+servers" : "server+" + System.Web.HttpUtility.UrlEncode(((global::main)this.Master).ScanServers.Rows[0]["Servername"].ToString()) + "+") + "&@server=" + (((global::main)this.Master).ScanServers.Rows.Count > 1 ? "All+Scanservers" : System.Web.HttpUtility.UrlEncode(((global::main)this.Master).ScanServers.Rows[0]["Servername"].ToString())),
                        PopupId = ((global::main)this.Master).ScanServers.Rows.Count > 1 ? "assetradarlogtblleft" : string.Empty, CypressAttribute = "scanning-assetradarlogs"
                    }
                }
            });

            @__w.Write("\n\n            ");
            // LS_AGENT is given as the frame's Permission. The legacy branch tests the same role
            // in an if before writing its section, which has the same two links and ids.
            @__w.Write(new LS.CustomControls.NavigationFrameControl
            {
                Text = "LsAgent",
                Permission = LS.Enums.Permission.LS_AGENT,
                Links = new []
                {
                    new LS.CustomControls.NavigationLinkControl
                    {
                        ID = "echogroups", 
                        Image = "lsagent16.png", 
                        Text = "LsAgent scanning",
                        Link = LS.General.PathPrefix() + "Scanning/Echo"
                    },
                    new LS.CustomControls.NavigationLinkControl
                    {
                        ID = "echoremoteconfig",
                        Image = "lsagent_gear16.png",
                        Text = "Relay configuration",
                        Link = LS.General.PathPrefix() + "Scanning/Echo/RelayConfiguration.aspx",
                        CypressAttribute = "scanning-cloudrelayconfiguration"
                    }
                }
            });

            @__w.Write("\n\n            ");
            // The frame has no Permission of its own, so it is always written. Only the queue link
            // is limited, to COMPUTER_READ.
            @__w.Write(new LS.CustomControls.NavigationFrameControl
            {
                Text = "Scanning status",
                Links = new []
                {
                    new LS.CustomControls.NavigationLinkControl
                    {
                        // AmountOfRowsInReport takes counts from reportamounts by fixed position:
                        // 0 and 1 in this frame, 2 through 6 in the issues frame. The legacy
                        // branch reads the same positions for the same reports. reportamounts must
                        // therefore hold at least seven entries in that order for either layout to
                        // render.
                        ID = "scanqueue",
                        Image = "queue.png",
                        Text = "Scanning queue",
                        Link = LS.General.PathPrefix() + "Scanning/ScanningQueue",
                        Permission = LS.Enums.Permission.COMPUTER_READ
                    },
                    new LS.CustomControls.NavigationLinkControl
                    {
                        CssClass = "scannedin7days",
                        Image = "report.png",
                        Text = "Scanned in last 7 days",
                        Link = LS.General.PathPrefix() + "Scanning/report.aspx?det=web50scannedinlast7days&title=Scanned+in+last+7+days",
                        AmountOfRowsInReport = ((global::main)this.Master).reportamounts[0],
                        CypressAttribute = "scanning-scannedinlastxdays"
                    },
                    new LS.CustomControls.NavigationLinkControl
                    {
                        CssClass = "scannedin24hours",
                        Image = "report.png",
                        Text = "Scanned in last 24 hours",
                        Link = LS.General.PathPrefix() + "Scanning/report.aspx?det=web50scannedinlast24hours&title=Scanned+in+last+24+hours",
                        AmountOfRowsInReport = ((global::main)this.Master).reportamounts[1],
                        CypressAttribute = "scanning-scannedinlastxhours"
                    }
                }
            });

            @__w.Write("\n\n            ");
            // Neither this frame nor any of its links sets Permission, and the legacy branch
            // writes the matching rows with no role check either.
            @__w.Write(new LS.CustomControls.NavigationFrameControl
            {
                Text = "Scanning issues",
                Links = new []
                {
                    new LS.CustomControls.NavigationLinkControl
                    {
                        // These links have CssClass values but no ID. The legacy branch uses the
                        // same strings as class names on its issue links.
                        CssClass = "neverscannedos",
                        Image = "bugsmall.png",
                        Text = "Never scanned OS",
                        Link = LS.General.PathPrefix() + "Scanning/report.aspx?det=web50neverscannedOS&title=Never+scanned+OS",
                        AmountOfRowsInReport = ((global::main)this.Master).reportamounts[2]
                    },
                    new LS.CustomControls.NavigationLinkControl
                    {
                        CssClass = "dnserrors",
                        Image = "bugsmall.png",
                        Text = "DNS errors",
                        Link = LS.General.PathPrefix() + "Scanning/report.aspx?det=web50dnserrors&title=DNS+errors",
                        AmountOfRowsInReport = ((global::main)this.Master).reportamounts[3]
                    },
                    new LS.CustomControls.NavigationLinkControl
                    {
                        CssClass = "accessdeniederrors",
                        Image = "bugsmall.png",
                        Text = "Access denied issues",
                        Link = LS.General.PathPrefix() + "Scanning/report.aspx?det=web50accessdeniederrors&title=Access+denied+issues",
                        AmountOfRowsInReport = ((global::main)this.Master).reportamounts[4]
                    },
                    new LS.CustomControls.NavigationLinkControl
                    {
                        CssClass = "offlineerrors",
                        Image = "bugsmall.png",
                        Text = "Offline or firewall issues",
                        Link = LS.General.PathPrefix() + "Scanning/report.aspx?det=web50offlineorfirewalled&title=Offline+or+firewall+issues",
                        AmountOfRowsInReport = ((global::main)this.Master).reportamounts[5]
                    },
                    new LS.CustomControls.NavigationLinkControl
                    {
                        CssClass = "otherscanningerrors",
                        Image = "bugsmall.png",
                        Text = "Other scanning issues",
                        Link = LS.General.PathPrefix() + "Scanning/report.aspx?det=web50otherscanningerrors&title=Other+scanning+issues",
                        AmountOfRowsInReport = ((global::main)this.Master).reportamounts[6]
                    }
                }
            });

            @__w.Write("\n        ");
        } else { 
            // The legacy menu is one outer table with id configtable. Each section is a header row
            // with class configcategory, followed by a row whose single cell holds an inner table
            // of icon and link cells. The link cells have class stippel.
            @__w.Write("\n        <table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\" id=\"configtable\">\n            ");
            if (this.Request.Url.ToString().Contains("report.aspx"))
            {
                // The legacy report blocks follow the same structure as the modern branch: the
                // Actions block only for IsAssetRadar reports, then Report Options for every
                // report page.
                if (IsAssetRadar)
                {
                    // The legacy Actions block repeats the modern one: three rows with the same
                    // images and ids, all pointing at "#". Only the capitalisation of the link
                    // text differs.
                    @__w.Write("\n                <tr>\n                    <td class=\"configcategory\" style=\"border-bottom:1px solid #b6b6b6;\">\n                                Actions\n                            </td>\n                        </tr>\n                        <tr>\n                            <td>\n                                <table border=\"0\" cellpadding=\"2\" cellspacing=\"0\" width=\"100%\">\n                                    <tr>\n                                        <td width=\"16\" align=\"left\">\n                                            <img src=\"");
                    @__w.Write(LS.General.PathPrefix());
                    @__w.Write("images/fullscan.png\" border=\"0\" align=\"absbottom\" />\n                                        </td>\n                                        <td class=\"stippel\">\n                                            <a class=\"clicklink\" id=\"assetRadarAddToQueue\" href=\"#\">Add To Scanning Queue</a>\n                                        </td>\n                                    </tr>\n                                    <tr>\n                                        <td width=\"16\" align=\"left\">\n                                            <img src=\"");
                    @__w.Write(LS.General.PathPrefix());
                    @__w.Write("images/delete16.png\" border=\"0\" align=\"absbottom\" />\n                                        </td>\n                                        <td class=\"stippel\">\n                                            <a class=\"clicklink\" id=\"assetRadarDelete\" href=\"#\">Delete Logs</a>\n                                        </td>\n                                    </tr>\n                                    <tr>\n                                        <td width=\"16\" align=\"left\">\n                                            <img src=\"");
                    @__w.Write(LS.General.PathPrefix());
                    @__w.Write("images/sweep.png\" border=\"0\" align=\"absbottom\" />\n                                        </td>\n                                        <td class=\"stippel\">\n                                            <a id=\"assetRadarDeleteAll\" href=\"#\">Delete All Logs</a>\n                                        </td>\n                                    </tr>\n                                </table>\n                            </td>\n                        </tr>\n                    ");
                }

                // The Report Options header always has a bottom border, and has a top border only
                // when the Actions block above it was written, so a line separates the two blocks.
                @__w.Write("\n\n                    <tr>\n                        <td class=\"configcategory\" style=\"border-bottom:1px solid #b6b6b6; ");
                if (IsAssetRadar)
                {
                    @__w.Write("border-top: 1px solid #b6b6b6;");
                }
                // Report Options is one inner table: the optional rows come first and the three
                // export rows last.
                @__w.Write("\">\n                            Report Options\n                        </td>\n                    </tr>\n                    <tr>\n                        <td>\n                            <table border=\"0\" cellpadding=\"2\" cellspacing=\"0\" width=\"100%\">\n \n                                ");
                // The rescan, wake-on-LAN and ping rows are written only for reports that are not
                // IsAssetRadar reports. The export rows below are written in both cases.
                if (!IsAssetRadar)
                {
                    // The rescan row is offered only to package modifiers on a report that has a
                    // det value. It is left out for change and deployment-log reports. The det
                    // comparisons ignore case.
                    if (LS.User.Current().IsInRole(LS.Enums.Permission.PACKAGE_MODIFICATION) && this.Request["det"] != null && this.Request["det"].ToLower() != "changes" && this.Request["det"].ToLower() != "web50deploymentlogs")
                    {
                        // The link's target is frmrescan, so the rescan page opens in that named
                        // frame or window instead of replacing the report. url supplies the query
                        // after rescan.aspx?, and &amp;full=1 is the HTML form of the extra full=1
                        // parameter inside the attribute.
                        @__w.Write("\n                                        <tr id=\"rescanrow\" style=\"display: none;\">\n                                            <td valign=\"middle\" colspan=\"2\" style=\"border-bottom: 1px solid #B6B6B6;\">\n                                                <a class=\"clickrescan btn\" style=\"float: left; margin: 5px 3px; width: 110px;\" href=\"");
                        @__w.Write(LS.General.PathPrefix());
                        @__w.Write("rescan.aspx?");
                        @__w.Write(url);
                        @__w.Write("&amp;full=1\" target=\"frmrescan\" data-action=\"rescan\">\n                                                    <img src=\"");
                        @__w.Write(LS.General.PathPrefix());
                        @__w.Write("actions/fullscan.png\" alt=\"\" width=\"12\" height=\"12\" style=\"float: initial;\"/>\n                                                    Rescan asset(s)\n                                                </a>\n                                                &nbsp;\n                                            </td>\n                                        </tr>\n                                    ");
                    }

                    // Wake-on-LAN is offered to users with ONLINE_OFFLINE_CONFIG, except on the
                    // deployment-log report. The row starts hidden, like the rescan and ping rows.
                    if (LS.User.Current().IsInRole(LS.Enums.Permission.ONLINE_OFFLINE_CONFIG) && (this.Request["det"] ?? "").ToLower() != "web50deploymentlogs")
                    {
                        // The ?? "" turns a missing det into an empty string. With no det
                        // parameter this row is still written for users with the role, while the
                        // rescan row above needs det to be present.
                        @__w.Write("\n                                        <tr id=\"wolrow\" style=\"display: none;\">\n                                            <td width=\"16\" align=\"left\">\n                                                <img src=\"");
                        @__w.Write(LS.General.PathPrefix());
                        @__w.Write("images/action.png\" width=\"16\" height=\"16\" />\n                                            </td>\n                                            <td class=\"stippel\">\n                                                <a class=\"clickwol clicklink\" href=\"");
                        @__w.Write(LS.General.PathPrefix());
                        @__w.Write("rescan.aspx?");
                        @__w.Write(url);
                        @__w.Write("&amp;full=1&amp;wol=1\"\n                                                   target=\"frmrescan\">Wake On Lan Assets</a>\n                                            </td>\n                                        </tr>\n                                    ");
                    }

                    // The ping row has no role check and is written for every report that is not
                    // an IsAssetRadar report. Its link runs the browser function pingassets()
                    // instead of navigating.
                    @__w.Write("\n                                    <tr id=\"pingassetrow\" style=\"display: none;\">\n                                        <td width=\"16\" align=\"left\">\n                                            <img src=\"");
                    @__w.Write(LS.General.PathPrefix());
                    @__w.Write("actions/tester.png\" width=\"16\" height=\"16\" />\n                                        </td>\n                                        <td class=\"stippel\">\n                                            <a class=\"clicklink\" id=\"pinglink\" href=\"javascript:pingassets()\">Ping Assets </a>\n                                        </td>\n                                    </tr>\n                                ");
                }

                // Export rows are written on every report page. Each passes url to export.aspx
                // with its own export value. The CSV and XML links also add type=2, and only the
                // Excel link carries the id exportxls.
                @__w.Write("\n\n                                <tr>\n                                    <td width=\"16\" align=\"left\">\n                                        <img src=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("images/excel.png\" border=\"0\" align=\"absbottom\" title=\"Export to Excel\" />\n                                    </td>\n                                    <td class=\"stippel\">\n                                        <a class=\"clicklink exportlink\" href=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("export.aspx?export=xls&amp;");
                @__w.Write(url);
                @__w.Write("\" id=\"exportxls\">Export to Excel</a>\n                                    </td>\n                                </tr>\n                                <tr>\n                                    <td width=\"16\" align=\"left\">\n                                        <img src=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("images/csv.png\" border=\"0\" align=\"absbottom\" title=\"Export to CSV\" />\n                                    </td>\n                                    <td class=\"stippel\">\n                                        <a class=\"clicklink exportlink\" href=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("export.aspx?export=csv&amp;type=2&amp;");
                @__w.Write(url);
                @__w.Write("\">Export to CSV</a>\n                                    </td>\n                                </tr>\n                                <tr>\n                                    <td width=\"16\" align=\"left\">\n                                        <img src=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("images/xml.png\" border=\"0\" align=\"absbottom\" title=\"Export to XML\" />\n                                    </td>\n                                    <td class=\"stippel\">\n                                        <a class=\"clicklink exportlink\" href=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("export.aspx?export=xml&amp;type=2&amp;");
                @__w.Write(url);
                @__w.Write("\">Export to XML</a>\n                                    </td>\n                                </tr>\n                            </table>\n                        </td>\n                    </tr>\n            ");

                // The deployment rows are written only for reports that are not IsAssetRadar
                // reports, like the rescan rows.
                if (!IsAssetRadar)
                {

                    // The Deployment header uses class tabheader rather than configcategory like
                    // the other section headers. Both of its rows carry class deploymentMenu and
                    // are written with display: none.
                    @__w.Write("\n                <tr class=\"deploymentMenu\" style=\"display: none\">\n                    <td class=\"tabheader\" style=\"border-top:1px solid #b6b6b6;\">\n                        Deployment\n                    </td>\n                </tr>\n                <tr class=\"deploymentMenu\" style=\"display: none\">\n                    <td>\n                        <table border=\"0\" cellpadding=\"2\" cellspacing=\"0\" width=\"100%\">\n                            <tr>\n                                <td width=\"16\"><img src=\"");
                    @__w.Write(LS.General.PathPrefix());
                    @__w.Write("images/package.png\" width=\"16\" height=\"16\"/></td>\n                                <td class=\"stippel\"><a class=\"executeNow clicklink\" href=\"#\">Deploy package</a></td>\n                            </tr>\n                        </table>\n                    </td>\n                </tr>\n            ");

                }

            }


            // In the legacy menu the Scanning Options header is drawn if the user has either role.
            // Each row inside is then checked against its own role. On report pages a top border
            // is added to separate this block from the report blocks above it.
            if (LS.User.Current().IsInRole(LS.Enums.Permission.COMPUTER_MODIFICATION) || LS.User.Current().IsInRole(LS.Enums.Permission.COMPUTER_READ))
            {
                @__w.Write("\n                        <tr>\n                            <td class=\"configcategory\" style=\"border-bottom:1px solid #b6b6b6; ");
                if (this.Request.Url.ToString().Contains("report.aspx"))
                {
                    @__w.Write("border-top:1px solid #b6b6b6;");
                }
                @__w.Write("\">\n                                Scanning Options\n                            </td>\n                        </tr> \n                        <tr>\n                          <td>\n                              <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\">\n                              ");


                // Each row checks its own role again. A user with only COMPUTER_MODIFICATION gets
                // the header and the credentials row but no targets row. A user with only
                // COMPUTER_READ gets the targets row only.
                if (LS.User.Current().IsInRole(LS.Enums.Permission.COMPUTER_READ))
                {
                    // scanningtargetsmenuleft is the class the head script's delegated mouseover
                    // handler looks for, and that handler opens #scanningtargetstblleft beside the
                    // row. Renaming the class or the popup id on only one side stops the popup
                    // from opening.
                    @__w.Write("\n                                 <tr class=\"scanningtargetsmenuleft\">\n                                   <td><img src=\"");
                    @__w.Write(LS.General.PathPrefix());
                    @__w.Write("images/setup.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                                     <td class=\"stippel\"><a href=\"");
                    @__w.Write(LS.General.PathPrefix());
                    // The legacy link uses the same scanningtargets id as the modern
                    // NavigationLinkControl.
                    @__w.Write("Scanning/ScanningMethods/\" id=\"scanningtargets\">Scanning Targets</a>");
                    // The arrow marks that hovering this row opens the server popup. It is drawn
                    // only under the same more-than-one-server condition that renders the popup.
                    if (((global::main)this.Master).ScanServers.Rows.Count > 1) { 
                        @__w.Write("<img alt=\"\" src=\"");
                        @__w.Write(LS.General.PathPrefix());
                        @__w.Write("images/arrow_right.png\" style=\"float: right; font-size: 16px; opacity: 0.7;\"/>");
                    }
                    @__w.Write("</td>\n                                 </tr>\n                              ");

                }
                // In the legacy table, credentials need COMPUTER_MODIFICATION, the same role given
                // as Permission to the credentials link in the modern frame.
                if (LS.User.Current().IsInRole(LS.Enums.Permission.COMPUTER_MODIFICATION))
                {
                    @__w.Write("\n                                 <tr>\n                                   <td width=\"16\"><img src=\"");
                    @__w.Write(LS.General.PathPrefix());
                    @__w.Write("images/key.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                                     <td class=\"stippel\"><a href=\"");
                    @__w.Write(LS.General.PathPrefix());
                    @__w.Write("Scanning/Credentials/\" id=\"credentials\">Scanning Credentials</a></td>\n                                 </tr>\n                              ");

                }

                @__w.Write("\n                              </table>\n                          </td>\n                        </tr> \n                    ");
            }
            // One CONFIGURATION_READ check writes two sections here, Data Selection and Custom OID
            // Scanning. The modern branch writes them as two frames, each carrying that role as
            // its Permission.
            if (LS.User.Current().IsInRole(LS.Enums.Permission.CONFIGURATION_READ))
            {

                @__w.Write("\n                        <tr>\n                            <td class=\"configcategory\" style=\"border-bottom:1px solid #b6b6b6;border-top:1px solid #b6b6b6;\">\n                                Data Selection\n                            </td>\n                        </tr>\n                        <tr>\n                          <td ><table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\">\n                            <tr>\n                               <td width=\"16\"><img src=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("images/magnifier_zoom_in.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                               <td class=\"stippel\"><a href=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("Scanning/CustomScanning\" id=\"customscan\" data-cy=\"scanning-fileandregistryscanning\">File &amp; Registry Scanning</a></td>\n                             </tr>\n                             <tr>\n                               <td><img src=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("images/lastseen.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                               <td class=\"stippel\"><a href=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("Scanning/Itemwaittime\" id=\"waittime\" data-cy=\"scanning-scannediteminterval\">Scanned Item Interval</a></td>\n                             </tr>\n                            <tr>\n                                <td width=\"16\"><img src=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("images/performance.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                                <td class=\"stippel\"><a href=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("Scanning/PerformanceScanning\" id=\"PerformanceScanning\" data-cy=\"scanning-performancescanning\">Performance Scanning</a></td>\n                            </tr>\n                                </table>\n                            </td>\n                        </tr>\n                        <tr>\n                            <td class=\"configcategory\" style=\"border-bottom:1px solid #b6b6b6;border-top:1px solid #b6b6b6;\">\n                                Custom OID Scanning\n                            </td>\n                        </tr>\n                        <tr>\n                          <td>\n                              <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\">\n                                <tr>\n                                    <td width=\"16\"><img src=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("images/node-design.png\" width=\"16\" height=\"16\"/></td>\n                                    <td class=\"stippel\"><a href=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("Scanning/CustomOidScanning/\" id=\"CustomOidScanning\">OID Scanning Targets</a></td>\n                                </tr>\n                                <tr>\n                                    <td width=\"16\"><img src=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("images/node.png\" width=\"16\" height=\"16\"/></td>\n                                    <td class=\"stippel\"><a href=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("Scanning/CustomOidScanning/MibBrowser.aspx\" id=\"MibBrowser\">MIB Importer</a></td>\n                                </tr>\n                                <tr>\n                                    <td width=\"16\"><img src=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("images/nodes.png\" width=\"16\" height=\"16\"/></td>\n                                    <td class=\"stippel\"><a href=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("Scanning/CustomOidScanning/OidExplorer.aspx\" id=\"OidExplorer\">MIB Library</a></td>\n                                </tr>\n                              </table>\n                            </td>\n                        </tr>\n                    ");

            }
            if (LS.User.Current().IsInRole(LS.Enums.Permission.COMPUTER_READ))
            {

                // Each row's class pairs it with a popup in the head script: assetradarmenuleft
                // opens #assetradartblleft, and assetradarlogmenuleft opens #assetradarlogtblleft.
                @__w.Write("\n                            <tr>\n                                <td class=\"configcategory\" style=\"border-bottom:1px solid #b6b6b6;border-top:1px solid #b6b6b6;\">\n                                    Asset Radar\n                                </td>\n                            </tr>\n                            <tr>\n                                <td>\n                                    <table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\n                                        <tr class=\"assetradarmenuleft\">\n                                            <td><img src=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("images/magnifier.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                                            <td class=\"stippel\"><a href=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("Scanning/AssetRadar/\" id=\"assetradar\" data-cy=\"scanning-compatibilityandsettings\">Compatibility &amp; Settings</a>");
                if (((global::main)this.Master).ScanServers.Rows.Count > 1)
                {
                    @__w.Write("<img alt=\"\" src=\"");
                    @__w.Write(LS.General.PathPrefix());
                    @__w.Write("images/arrow_right.png\" style=\"float: right; font-size: 16px; opacity: 0.7;\"/>");
                }
                @__w.Write("</td>\n                                        </tr>\n                                        <tr class=\"assetradarlogmenuleft\">\n                                            <td><img src=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("images/report.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                                            <td class=\"stippel\"><a id=\"assetradarlogs\" href=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("Scanning/report.aspx?det=web50AssetRadarLogFor");
                @__w.Write(System.Web.HttpUtility.HtmlEncode(((global::main)this.Master).ScanServers.Rows.Count > 1 ? "AllServers" : "Server"));
                @__w.Write("&title=Asset+Radar+Log+For+");
                // The legacy link builds the same single-server or all-servers query as the modern
                // menu. Here the title text is capitalised differently.
                @__w.Write(((global::main)this.Master).ScanServers.Rows.Count > 1 ? "All+Servers" : "Server+" + System.Web.HttpUtility.UrlEncode(((global::main)this.Master).ScanServers.Rows[0]["Servername"].ToString()) + "+");
                @__w.Write("&@server=");
                @__w.Write(((global::main)this.Master).ScanServers.Rows.Count > 1 ? "All+Scanservers" : System.Web.HttpUtility.UrlEncode(((global::main)this.Master).ScanServers.Rows[0]["Servername"].ToString()));
                @__w.Write("\" style=\"float:left\" data-cy=\"scanning-assetradarlogs\">Asset Radar Logs</a>");
                if (((global::main)this.Master).ScanServers.Rows.Count > 1)
                {
                    @__w.Write("<img alt=\"\" src=\"");
                    @__w.Write(LS.General.PathPrefix());
                    @__w.Write("images/arrow_right.png\" style=\"float: right; font-size: 16px; opacity: 0.7;\"/>");
                }
                @__w.Write("</td>\n                                        </tr>\n                                    </table>\n                                </td>\n                            </tr>\n                        ");
            }
            // LS_AGENT gates this section, matching the Permission on the modern frame. The relay
            // link's data-cy value is the same string as the CypressAttribute there.
            if (LS.User.Current().IsInRole(LS.Enums.Permission.LS_AGENT))
            {

                @__w.Write("\n                            <tr>\n                                <td class=\"configcategory\" style=\"border-bottom:1px solid #b6b6b6;border-top:1px solid #b6b6b6;\">\n                                    LsAgent\n                                </td>\n                            </tr>\n                            <tr>\n                                <td>\n                                    <table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\n                                        <tr>\n                                            <td width=\"16\"><img src=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("images/lsagent16.png\" width=\"16\" height=\"16\"/></td>\n                                            <td class=\"stippel\"><a href=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("Scanning/Echo\" id=\"echogroups\">LsAgent Scanning</a></td>\n                                        </tr>\n                                        <tr>\n                                            <td width=\"16\"><img src=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("images/lsagent_gear16.png\" width=\"16\" height=\"16\"/></td>\n                                            <td class=\"stippel\"><a href=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("Scanning/Echo/RelayConfiguration.aspx\" id=\"echoremoteconfig\" data-cy=\"scanning-cloudrelayconfiguration\">Relay Configuration</a></td>\n                                        </tr>\n                                    </table>\n                                </td>\n                            </tr>\n                        ");

            }

            // The status header and both count rows are written with no role check. Only the queue
            // row inside them depends on COMPUTER_READ.
            @__w.Write("\n                        <tr>\n                            <td class=\"configcategory\" style=\"border-bottom:1px solid #b6b6b6;border-top:1px solid #b6b6b6;\">\n                                Scanning Status\n                            </td>\n                        </tr>\n                        <tr>\n                          <td><table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\n                            ");

            if (LS.User.Current().IsInRole(LS.Enums.Permission.COMPUTER_READ))
            {
                @__w.Write("\n                            <tr>\n                                <td><img src=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("images/queue.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                                <td class=\"stippel\"><a href=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("Scanning/ScanningQueue\" id=\"scanqueue\">Scanning Queue</a></td>\n                            </tr>\n                            ");

            }

            @__w.Write("\n                           <tr>\n                           <td width=\"16\"><img src=\"");
            @__w.Write(LS.General.PathPrefix());
            @__w.Write("images/report.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                           <td class=\"stippel\">\n                            ");
            // A zero count is shown as greyed text rather than a link, so empty reports cannot be
            // opened from the legacy menu. The same rule applies to each count below.
            if (((global::main)this.Master).reportamounts[0] == 0)
            {
                // The two status rows grey out a zero count with an inline colour. The five issue
                // rows below use a span with class lgr for the same case.
                @__w.Write("\n                                <span style=\"color: #999;\">Scanned in last 7 days (0)</span>\n                            ");

            }
            else
            {
                // A non-zero count follows the link text in parentheses. For reportamounts[0] = 12
                // the link reads Scanned in last 7 days (12).
                @__w.Write("\n                                <a href=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("Scanning/report.aspx?det=web50scannedinlast7days&title=Scanned+in+last+7+days\" class=\"scannedin7days\" data-cy=\"scanning-scannedinlastxdays\">Scanned in last 7 days (");
                @__w.Write(((global::main)this.Master).reportamounts[0]);
                @__w.Write(")</a>\n                            ");
            }

            @__w.Write("\n                           </td>\n                         </tr>\n                         <tr>\n                           <td width=\"16\"><img src=\"");
            @__w.Write(LS.General.PathPrefix());
            @__w.Write("images/report.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                           <td class=\"stippel\">\n                            ");
            // Same zero test for the 24-hour count at reportamounts[1].
            if (((global::main)this.Master).reportamounts[1] == 0)
            {
                @__w.Write("\n                                <span style=\"color: #999;\">Scanned in last 24 hours (0)</span>\n                            ");

            }
            else
            {
                @__w.Write("\n                                <a href=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("Scanning/report.aspx?det=web50scannedinlast24hours&title=Scanned+in+last+24+hours\" class=\"scannedin24hours\" data-cy=\"scanning-scannedinlastxhours\">Scanned in last 24 hours (");
                @__w.Write(((global::main)this.Master).reportamounts[1]);
                @__w.Write(")</a>\n                            ");
            }

            @__w.Write("\n                           </td>\n                         </tr>\n                          </table></td>\n                        </tr>\n                        <tr>\n                            <td class=\"configcategory\" style=\"border-bottom:1px solid #b6b6b6;border-top:1px solid #b6b6b6;\">\n                                Scanning Issues\n                            </td>\n                        </tr>\n                        <tr>\n                          <td><table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\n                            <tr>\n                               <td width=\"16\"><img src=\"");
            @__w.Write(LS.General.PathPrefix());
            @__w.Write("images/bugsmall.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                               <td class=\"stippel\">\n                                ");
            // The issue rows read reportamounts at positions 2 to 6 in this order: never scanned
            // OS, DNS errors, access denied, offline or firewall, and other scanning issues. Each
            // row links to its report only when its count is non-zero.
            if (((global::main)this.Master).reportamounts[2] == 0)
            {
                @__w.Write("\n                                    <span class=\"lgr\">Never scanned OS (0)</span>\n                                ");

            }
            else
            {
                @__w.Write("\n                                    <a href=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("Scanning/report.aspx?det=web50neverscannedOS&title=Never+scanned+OS\" class=\"neverscannedos\">Never scanned OS (");
                @__w.Write(((global::main)this.Master).reportamounts[2]);
                @__w.Write(")</a>\n                                ");
            }

            @__w.Write("\n                                </td>\n                             </tr>\n                             <tr>\n                                <td><img src=\"");
            @__w.Write(LS.General.PathPrefix());
            @__w.Write("images/bugsmall.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                                <td class=\"stippel\">\n                                ");
            if (((global::main)this.Master).reportamounts[3] == 0)
            {
                @__w.Write("\n                                    <span class=\"lgr\">DNS errors (0)</span>\n                                ");

            }
            else
            {
                @__w.Write("\n                                    <a href=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("Scanning/report.aspx?det=web50dnserrors&title=DNS+errors\" class=\"dnserrors\">DNS errors (");
                @__w.Write(((global::main)this.Master).reportamounts[3]);
                @__w.Write(")</a>\n                                ");
            }

            @__w.Write("\n                                </td>\n                             </tr>\n                             <tr>\n                                <td><img src=\"");
            @__w.Write(LS.General.PathPrefix());
            @__w.Write("images/bugsmall.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                                <td class=\"stippel\">\n                                ");
            if (((global::main)this.Master).reportamounts[4] == 0)
            {
                @__w.Write("\n                                    <span class=\"lgr\">Access denied issues (0)</span>\n                                ");

            }
            else
            {
                @__w.Write("\n                                    <a href=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("Scanning/report.aspx?det=web50accessdeniederrors&title=Access+denied+issues\" class=\"accessdeniederrors\">Access denied issues (");
                @__w.Write(((global::main)this.Master).reportamounts[4]);
                @__w.Write(")</a>\n                                ");
            }

            @__w.Write("\n                                </td>\n                             </tr>\n                             <tr>\n                                <td width=\"16\"><img src=\"");
            @__w.Write(LS.General.PathPrefix());
            @__w.Write("images/bugsmall.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                                <td class=\"stippel\">\n                                ");
            if (((global::main)this.Master).reportamounts[5] == 0)
            {
                @__w.Write("\n                                    <span class=\"lgr\">Offline or firewall issues (0)</span>\n                                ");

            }
            else
            {
                @__w.Write("\n                                    <a href=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("Scanning/report.aspx?det=web50offlineorfirewalled&title=Offline+or+firewall+issues\" class=\"offlineerrors\">Offline or firewall issues (");
                @__w.Write(((global::main)this.Master).reportamounts[5]);
                @__w.Write(")</a>\n                                ");
            }

            @__w.Write("\n                                </td>\n                             </tr>\n                             <tr>\n                               <td width=\"16\"><img src=\"");
            @__w.Write(LS.General.PathPrefix());
            @__w.Write("images/bugsmall.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                                <td class=\"stippel\">\n                                ");

            if (((global::main)this.Master).reportamounts[6] == 0)
            {
                @__w.Write("\n                                    <span class=\"lgr\">Other scanning issues (0)</span>\n                                ");

            }
            else
            {

                @__w.Write("\n                                    <a href=\"");
                @__w.Write(LS.General.PathPrefix());
                @__w.Write("Scanning/report.aspx?det=web50otherscanningerrors&title=Other+scanning+issues\" class=\"otherscanningerrors\">Other scanning issues (");
                @__w.Write(((global::main)this.Master).reportamounts[6]);
                @__w.Write(")</a>\n                                ");

            }

            // A final empty row, 62px high, ends the legacy table and leaves blank space below the
            // last section.
            @__w.Write("\n                                </td>\n                             </tr>\n                          </table></td>\n                        </tr>\n                        <tr style=\"height: 62px;\">\n                            <td></td>   \n                        </tr>\n            </table>\n            ");

        }

            // #navigationLeft is closed here in both layouts, so the popups that follow are
            // siblings of the menu column, not children of it.
            @__w.Write("\n        </div>\n        \n        ");

            // Server popups are rendered only when there is more than one scan server. This
            // matches the PopupId values and arrow images above, which are also empty or absent
            // when there is a single server. The element ids must match the ids used in the hover
            // script and in PopupId.
            if (((global::main)this.Master).ScanServers.Rows.Count > 1)
            {
                // The modern layout builds each popup as a NavigationPopupControl from a
                // dictionary whose keys are the displayed names and whose values are the link
                // URLs. Each popup is written through its ToString result, like the frames above.
                if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled())
                {
                    // Keys are server names, so the same duplicate-key rule applies as for the
                    // Asset Radar popups. Values carry the URL-encoded name as the server query
                    // parameter.
                    @__w.Write(new LS.CustomControls.NavigationPopupControl
                    {
                        ID = "scanningtargetstblleft",
                        Image = "magnifier.png",
                        Links = ((global::main)this.Master).ScanServers.AsEnumerable().ToDictionary(x => x.Field<string>("Servername"),
                                x => LS.General.PathPrefix() + "Scanning/ScanningMethods/Default.aspx?server=" +
                                     System.Web.HttpUtility.UrlEncode(x.Field<string>("Servername")))
                    });

                    @__w.Write("\n\n                ");
                    // ToDictionary throws ArgumentException on a repeated key. Two rows with the
                    // same Servername, or a server whose name equals "All scanservers", would make
                    // rendering of this popup fail. The "All scanservers" entry comes first in the
                    // sequence given to ToDictionary.
                    @__w.Write(new LS.CustomControls.NavigationPopupControl
                    {
                        ID = "assetradartblleft",
                        Image = "magnifier.png",
                        Links = new List<KeyValuePair<string, string>>
                        {
                            new KeyValuePair<string,string> ( "All scanservers", LS.General.PathPrefix() + "Configuration/AssetRadar/Default.aspx")
                        }.Concat(((global::main)this.Master).ScanServers.AsEnumerable().Select(x => new KeyValuePair<string, string>(x.Field<string>("Servername"),
                                    LS.General.PathPrefix() + "Scanning/AssetRadar/Default.aspx?server=" +
                                    System.Web.HttpUtility.UrlEncode(x.Field<string>("Servername"))))).ToList().ToDictionary(x => x.Key, x => x.Value)
                    });

                    @__w.Write("\n\n                ");
                    // Same shape as the Asset Radar popup: an "All scanservers" entry first, then
                    // one log report per server. The server name appears URL-encoded both in the
                    // title and in the @server parameter.
                    @__w.Write(new LS.CustomControls.NavigationPopupControl
                    {
                        ID = "assetradarlogtblleft",
                        Image = "report.png",
                        Links = new List<KeyValuePair<string, string>>()
                        {
                            new KeyValuePair<string, string> ("All scanservers", LS.General.PathPrefix() + "Scanning/report.aspx?det=web50AssetRadarLogForAllServers&title=Asset+Radar%3a+Log+For+All+Servers&@server=All+Scanservers")
                        }.Concat(((global::main)this.Master).ScanServers.AsEnumerable().Select(x => new KeyValuePair<string, string>(x.Field<string>("Servername"),
                                LS.General.PathPrefix() + "Scanning/report.aspx?det=web50AssetRadarLogForServer&title=Asset+Radar%3a+Log+For+Server+" +
                                System.Web.HttpUtility.UrlEncode(x.Field<string>("Servername")) + "&@server=" +
                                System.Web.HttpUtility.UrlEncode(x.Field<string>("Servername")))))
                            .ToList().ToDictionary(x => x.Key, x => x.Value)
                    });

                    @__w.Write("\n            ");
                } else {
                    // Legacy popups are plain divs using the ids that the head's style rules and
                    // hover script refer to. The first inner div draws a thin left-border strip.
                    // The tables after it float left, so each new table forms another column.
                    @__w.Write("\n\n            <div id=\"scanningtargetstblleft\">\n                <div style=\"float: left; border-left: solid 1px #000000; margin-top: 15px; border-bottom-left-radius: 5px;\">&nbsp;</div>\n                <table style=\"background-color: #ffffff; float: left; margin-bottom: 5px;\">\n                    ");
                    // Counts the rows written so far, so the popup can start a new column every
                    // seven rows.
                    var i = 0;
                    // Rows are taken in the DataTable's own order, with no sorting here. That
                    // order decides which column each server lands in.
                    foreach (System.Data.DataRow scanserver in ((global::main)this.Master).ScanServers.Rows) {

                        // The legacy popup is split into columns of seven rows. i starts at 0, so
                        // a new table begins before the 8th, 15th, … server. For example, 15
                        // servers give columns of 7, 7 and 1. The i != 0 guard keeps an empty
                        // first table from being written.
                        if (i != 0 && i % 7 == 0)
                        {
                            // Closing one table and opening another inside the same popup div
                            // starts a new floated column. The new opening tag repeats the first
                            // table's style, so every column looks the same.
                            @__w.Write("\n                            </table>\n                            <table style=\"background-color: #ffffff; float: left; margin-bottom: 5px;\">\n                        ");
                        }

                        // Every server row has the same three cells: a spacer, the icon and the
                        // link.
                        @__w.Write("\n                        <tr>\n                            <td>&nbsp;</td>\n                            <td width=\"16\"><img src=\"");
                        @__w.Write(LS.General.PathPrefix());
                        @__w.Write("images/magnifier.png\" width=\"16\" height=\"16\" align=\"absbottom\" /></td>\n                            <td class=\"stippel\"><a href=\"");
                        @__w.Write(LS.General.PathPrefix());
                        @__w.Write("Scanning/ScanningMethods/Default.aspx?server=");
                        // Server names are HTML-encoded both in the query value and in the link
                        // text.
                        @__w.Write(System.Web.HttpUtility.HtmlEncode(scanserver["Servername"]));
                        @__w.Write("\">");
                        @__w.Write(System.Web.HttpUtility.HtmlEncode(scanserver["Servername"]));
                        @__w.Write("</a></td>\n                        </tr> \n                    ");

                        // i counts the servers written so far. At the top of the next pass, i % 7
                        // == 0 means the current column already has seven rows.
                        i = i + 1;
                    }

                    @__w.Write("\n                </table> \n            </div> \n\n            <div id=\"assetradartblleft\">\n                <div style=\"float: left; border-left: solid 1px #000000; margin-top: 15px; border-bottom-left-radius: 5px;\">&nbsp;</div>\n                <table style=\"background-color: #ffffff; float: left; margin-bottom: 5px;\">\n                    <tr>\n                        <td>&nbsp;</td>\n                        <td width=\"16\"><img src=\"");
                    @__w.Write(LS.General.PathPrefix());
                    @__w.Write("images/magnifier.png\" width=\"16\" height=\"16\" align=\"absbottom\" /></td>\n                        <td class=\"stippel\"><a href=\"");
                    @__w.Write(LS.General.PathPrefix());
                    @__w.Write("Scanning/AssetRadar/Default.aspx\">All Scanservers</a></td>\n                    </tr> \n                    ");

                    // i restarts at 1, not 0, because the "All Scanservers" row already fills the
                    // first slot of the first column. The break then comes after 6 servers, so
                    // every column still holds seven rows. For example, 13 servers plus "All" give
                    // columns of 7 and 7.
                    i = 1;
                    // Same column layout as the previous popup, but each link goes to
                    // Scanning/AssetRadar/Default.aspx with a server parameter, and the count
                    // includes the All Scanservers row.
                    foreach (System.Data.DataRow scanserver in ((global::main)this.Master).ScanServers.Rows)
                    {
                        if (i != 0 && i % 7 == 0)
                        {
                            @__w.Write("\n                        </table>\n                <table style=\"background-color: #ffffff; float: left; margin-bottom: 5px;\">\n                    ");
                        }

                        @__w.Write("\n                    <tr>\n                        <td>&nbsp;</td>\n                        <td width=\"16\"><img src=\"");
                        @__w.Write(LS.General.PathPrefix());
                        @__w.Write("images/magnifier.png\" width=\"16\" height=\"16\" align=\"absbottom\" /></td>\n                        <td class=\"stippel\"><a href=\"");
                        @__w.Write(LS.General.PathPrefix());
                        @__w.Write("Scanning/AssetRadar/Default.aspx?server=");
                        @__w.Write(System.Web.HttpUtility.HtmlEncode(scanserver["Servername"]));
                        @__w.Write("\">");
                        @__w.Write(System.Web.HttpUtility.HtmlEncode(scanserver["Servername"]));
                        @__w.Write("</a></td>\n                    </tr> \n                    ");

                        i = i + 1;
                    }
                    
                    // Third popup with the same layout: the first row links to the all-servers log
                    // report, and each later row links to one server's log report.
                    @__w.Write("\n                </table> \n            </div>\n    \n            <div id=\"assetradarlogtblleft\">\n                <div style=\"float: left; border-left: solid 1px #000000; margin-top: 15px; border-bottom-left-radius: 5px;\">&nbsp;</div>\n                <table style=\"background-color: #ffffff; float: left; margin-bottom: 5px;\">\n                    <tr>\n                        <td>&nbsp;</td>\n                        <td width=\"16\"><img src=\"");
                    @__w.Write(LS.General.PathPrefix());
                    @__w.Write("images/report.png\" width=\"16\" height=\"16\" align=\"absbottom\" /></td>\n                        <td class=\"stippel\"><a href=\"");
                    @__w.Write(LS.General.PathPrefix());
                    // The all-servers log row uses the fixed det web50AssetRadarLogForAllServers
                    // and @server=All+Scanservers, the same URL as the first entry in the modern
                    // log popup.
                    @__w.Write("Scanning/report.aspx?det=web50AssetRadarLogForAllServers&title=Asset+Radar%3a+Log+For+All+Servers&@server=All+Scanservers\" style=\"float:left\">All Scanservers</a></td>\n                    </tr> \n                    ");

                    // Starts at 1 for the same reason as the Asset Radar popup: the "All
                    // Scanservers" log row counts as the first of the seven rows in the first
                    // column.
                    i = 1;
                    foreach (System.Data.DataRow scanserver in ((global::main)this.Master).ScanServers.Rows)
                    {
                        if (i != 0 && i % 7 == 0)
                        {
                            @__w.Write("\n                        </table>\n                <table style=\"background-color: #ffffff; float: left; margin-bottom: 5px;\">\n                    ");
                        }

                        @__w.Write("\n                    <tr>\n                        <td>&nbsp;</td>\n                        <td width=\"16\"><img src=\"");
                        @__w.Write(LS.General.PathPrefix());
                        @__w.Write("images/report.png\" width=\"16\" height=\"16\" align=\"absbottom\" /></td>\n                        <td class=\"stippel\"><a href=\"");
                        @__w.Write(LS.General.PathPrefix());
                        // For a server named SRV1, the href ends in
                        // title=Asset+Radar%3a+Log+For+Server+SRV1+&@server=SRV1.
                        @__w.Write("Scanning/report.aspx?det=web50AssetRadarLogForServer&title=Asset+Radar%3a+Log+For+Server+");
                        // The server name is written into both the title and the @server query
                        // value. The title part ends with "+", matching the title format of the
                        // modern popup.
                        @__w.Write(System.Web.HttpUtility.HtmlEncode(scanserver["Servername"]));
                        @__w.Write("+&@server=");
                        @__w.Write(System.Web.HttpUtility.HtmlEncode(scanserver["Servername"]));
                        @__w.Write("\" style=\"float:left\">");
                        @__w.Write(System.Web.HttpUtility.HtmlEncode(scanserver["Servername"]));
                        @__w.Write("</a></td>\n                    </tr> \n                    ");
                        i = i + 1;
                    }
                    
                    // Closes the third popup. Nothing more is written for the legacy layout before
                    // #contentSite opens.
                    @__w.Write("\n                </table> \n            </div>\n            ");
                }
            }

            // This markup follows the end of the layout branch, so #contentSite and its data-cy
            // value are written in both layouts.
            @__w.Write("\n\n        <div id=\"contentSite\" data-cy=\"scanning-content\">\n            ");
            // Controls[0] is the MainContent placeholder added in __BuildControlContent2. It is
            // rendered after the menu and popups, inside #contentSite, which the margin rule above
            // positions.
            parameterContainer.Controls[0].RenderControl(@__w);
            @__w.Write("\n         <div class=\"clear\"></div>    \n         </div>\n\n");
    }
        
        /// <summary>
        /// Called once per instance from FrameworkInitialize. It names the enclosing master,
        /// registers one compiled template builder per placeholder key, and adds the master's own
        /// whitespace literals. The builders run later, when the framework instantiates the content
        /// templates.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControlTree(global::ASP.scanning_scanning_master @__ctrl)
        {
            // This page is nested in ~/main.master. Every cast of this.Master to main, used for
            // ScanServers and reportamounts, depends on that.
            @__ctrl.MasterPageFile = "~/main.master";
            // The master is used through IParserAccessor, so the literals below are added as
            // parsed children in the same way as inside the template containers.
            global::System.Web.UI.IParserAccessor @__parser = ((global::System.Web.UI.IParserAccessor)(this));
            // The keys "HeadContent" and "MainContent" must match the ContentPlaceHolder ids and
            // the keys read back from ContentTemplates.
            this.AddContentTemplate("HeadContent", new global::System.Web.UI.CompiledTemplateBuilder(this.@__BuildControlContent1));
            this.AddContentTemplate("MainContent", new global::System.Web.UI.CompiledTemplateBuilder(this.@__BuildControlContent2));
            // The master's direct children are only these whitespace literals. All of its visible
            // output comes from the two content templates registered above.
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\n"));
            @__parser.AddParsedSubObject(new global::System.Web.UI.LiteralControl("\n\n"));
        }
        
        /// <summary>
        /// The framework calls this while setting up the control, before the Init event. The master
        /// page file and content templates are therefore in place before any lifecycle handler
        /// runs.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void FrameworkInitialize()
        {
            // The base class must set up the page before the control tree and content templates
            // are added.
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
        }
    }
}
