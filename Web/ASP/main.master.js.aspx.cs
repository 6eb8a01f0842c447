/*
 * Serves the main page script as a JavaScript response. The render delegate writes one long
 * script, mixing fixed text with server values such as path prefixes, license fields, user formats
 * and encoded strings. It decides which blocks to emit from query values (webversion,
 * canconfigure, agent, servers), the UI modernization setting and the UI notifications toggle. In
 * the browser, the script sets up the top menu and its flyouts, runs the startup checks once on
 * document ready, and keeps notification, ticket, event and scan-server panels current through a
 * one-minute heartbeat. The blocks share state through globals such as div, eventsOpen, menuscroll
 * and the menucalculated flags.
 */
using System;
using System.Linq;
using System.Web;
using System.Text;
using System.Web.UI;
using Ralvorix;
using LS;
using LS.Extensions;
using LS.Enums;
using LS.Controllers;
using LS.Utility;

namespace ASP
{
    /// <summary>
    /// The page class also implements IReadOnlySessionState, so rendering can read session values
    /// but the request does not take write access to the session.
    /// </summary>
    public class js_main_master_js_aspx : System.Web.UI.Page, System.Web.SessionState.IReadOnlySessionState, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler
    {
        /// <summary>
        /// Static, so every instance in the application domain shares it. The first page
        /// constructed sets it, and later instances skip the dependency lookup.
        /// </summary>
        private static bool __initialized;
        /// <summary>
        /// Holds the wrapped dependency list for the script's own virtual path. FrameworkInitialize
        /// passes this same object to AddWrappedFileDependencies on every request.
        /// </summary>
        private static object __fileDependencies;

        /// <summary>
        /// Runs once per request. The virtual path is set on every instance, but only the first
        /// instance builds the dependency list.
        /// </summary>
        public js_main_master_js_aspx()
        {
            this.AppRelativeVirtualPath = "~/js/main.master.js.aspx";
            // Later instances reuse the stored list instead of calling GetWrappedFileDependencies
            // again.
            if (!__initialized)
            {
                __fileDependencies = GetWrappedFileDependencies(new string[] { "~/js/main.master.js.aspx" });
                // Set only after the list is stored, so a later instance never finds the flag set
                // while the list is still missing.
                __initialized = true;
            }
        }

        /// <summary>
        /// Recasts the base Profile as DefaultProfile. The cast throws InvalidCastException if the
        /// context carries a profile of another type.
        /// </summary>
        protected new System.Web.Profile.DefaultProfile Profile { get { return (System.Web.Profile.DefaultProfile)base.Context.Profile; } }
        /// <summary>
        /// Recasts the application instance as global_asax. It throws InvalidCastException if the
        /// running application object is of another type.
        /// </summary>
        protected new global_asax ApplicationInstance { get { return (global_asax)base.Context.ApplicationInstance; } }

        /// <summary>
        /// The order matters. The control tree, with its content type and render delegate, must
        /// exist before dependencies are attached, and ValidateInput must run before the render
        /// method reads any Request value.
        /// </summary>
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            __BuildControlTree(this);
            AddWrappedFileDependencies(__fileDependencies);
            // After this call, request validation checks each Request value when it is read. A
            // flagged webversion, canconfigure, agent or servers value therefore throws
            // HttpRequestValidationException during rendering instead of being written into the
            // script.
            Request.ValidateInput();
        }

        /// <summary>
        /// Adds no child controls; it only configures the page. All output then comes from the
        /// render delegate set at the end.
        /// </summary>
        private void __BuildControlTree(js_main_master_js_aspx __ctrl)
        {

        // Serves the response as script rather than HTML. UTF-8 matches the encoding the render
        // method uses for its own byte data.
        __ctrl.ContentType = "text/javascript";
        __ctrl.ResponseEncoding = "utf-8";
        // View state and event validation are turned off because the output is script text, with
        // no form or postback controls for them to track.
        __ctrl.EnableViewState = false;
        __ctrl.EnableEventValidation = false;
        // Runs the page's culture hook before any output, so any culture set there is in place
        // while the render method formats values.
        InitializeCulture();
        // Sends rendering to __Render__control1, which writes the whole script through the
        // HtmlTextWriter. Without this delegate the page would render nothing.
        __ctrl.SetRenderMethodDelegate(new RenderMethod(this.__Render__control1));
        }

        /// <summary>
        /// Returning false means handlers such as Page_Load are not auto-wired to page events. All
        /// work happens in the render delegate.
        /// </summary>
        protected override bool SupportAutoEvents
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns a fixed constant, so every instance reports the same type hash.
        /// </summary>
        public override int GetTypeHashCode()
        {
            return 298619678;
        }


        /// <summary>
        /// Passes straight to Page.ProcessRequest, which runs FrameworkInitialize and then the
        /// render delegate for this request.
        /// </summary>
        public override void ProcessRequest(HttpContext context) {
            base.ProcessRequest(context);
        }

        /// <summary>
        /// Writes the script in a single pass, alternating fixed JavaScript text with values
        /// computed on the server. The C# if and foreach statements decide which JavaScript blocks
        /// exist at all, so a client whose request lacks canconfigure=1 or agent=1 never receives
        /// those branches. Query values are compared as exact strings: canconfigure and agent must
        /// equal "1", and servers is parsed as an integer.
        /// </summary>
        private void __Render__control1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer) {
                // Response.Expires is measured in minutes, so 10080 lets a cached copy stay valid
                // for seven days. The browser caches by full URL, so each distinct query string
                // gets its own cached copy.
                Response.Expires = 10080;
                // The license is read from the cache once and reused for the update-check query
                // and the scan-server data. If the cache entry is missing, the cast yields null
                // and the first member access below throws NullReferenceException.
                License license = (License)CacheController.GetFromCache(CacheItem.License);
            // Declares the shared browser globals. div holds the menubox currently open. The three
            // calculated flags stop the legacy menu sizing from running again until the window is
            // resized. eventsOpen blocks redrawing the event list while its dropdown is open.
            // CloudConfigurationErrorStatuses lists the status codes that produce the cloud-config
            // error block. On document ready, ajaxSetup turns off GET caching, so each heartbeat
            // gets a fresh reply. CachedPageCheck then redirects to login whenever its answer is
            // anything other than '0'.
            __w.Write(@"

var div;
var menucalculated = false;
var menucalculated2 = false;
var dashmenucalculated = false;
var menuscroll = 0;
var shorcutignore = false;
var eventsOpen = false;
var first = true;
window.isActive = true;

var CloudConfigurationErrorStatuses = [5, 8, 9];

var kbsearchpr2 = new Object();
var kbsearchclose2 = new Object();
var kbsearchbusy2 = false;

$(document).ready(function () {
    $.ajaxSetup({ cache: false });

    $.get('");
            // The value from General.PathPrefix goes in front of every server URL this script
            // calls, so all the relative page names below resolve from the same base.
            __w.Write(LS.General.PathPrefix());
            // Ends the cache-check URL and starts the redirect target. The redirect uses the same
            // prefix, so login.aspx is found from the same base as CachedPageCheck.aspx.
            __w.Write(@"CachedPageCheck.aspx', function(cacheResult) {
        if(cacheResult != '0') window.location = '");
            __w.Write(LS.General.PathPrefix());
            // Starts the update check. It runs only when window.updatecheck or window.sendData is
            // truthy, and it opens the else-if chain, so at most one of update check, role
            // changes, cloud introduction or login popup runs per page load.
            __w.Write(@"login.aspx';
    });

    if (window.updatecheck || window.sendData){
        //Upgrade ralvorix
        $.ajax({
            url: 'https://update.ralvorix.example/updatejson.aspx?state=");
            // Status is an enum, so ToString gives its member name. That name is URL-encoded so it
            // fits in a query parameter, then HTML-encoded before it is written into the script
            // string.
            __w.Write(System.Web.HttpUtility.HtmlEncode(System.Web.HttpUtility.UrlEncode((string)license.Status.ToString())));
            __w.Write(@"&type=");
            // Edition follows the same route as Status: enum name, URL-encoded, then HTML-encoded.
            __w.Write(System.Web.HttpUtility.HtmlEncode(System.Web.HttpUtility.UrlEncode((string)license.Edition.ToString())));
            __w.Write(@"&orderedby=");
            // Orderedby is a plain string. HttpUtility.UrlEncode returns null for null input, and
            // writing null outputs nothing, so a missing value leaves the orderedby parameter
            // empty.
            __w.Write(System.Web.HttpUtility.HtmlEncode(System.Web.HttpUtility.UrlEncode(license.Orderedby)));
            __w.Write(@"&orderref=");
            // OrderReference is handled like Orderedby; a null value produces an empty orderref
            // parameter.
            __w.Write(System.Web.HttpUtility.HtmlEncode(System.Web.HttpUtility.UrlEncode(license.OrderReference)));
            // assetstate, sqlv, wserver, OS and DotNetVersion are not server values. The browser
            // reads them from window globals when the request is made, so other page script must
            // set them first.
            __w.Write(@"&assetstate=' + window.assetstate + '&ver=");
            // webversion is taken from this script's own query string and is HTML-encoded only.
            __w.Write(System.Web.HttpUtility.HtmlEncode(Request["webversion"]));
            // The request uses JSONP with a fixed callback name. jQuery replaces the callback=?
            // placeholder with 'callback' so the reply invokes the success handler. No error
            // handler is set, so if the update server does not answer, neither the prompt nor the
            // lastupdatecheck call happens.
            __w.Write(@"&sqlv=' + window.sqlv + '&wserver=' + window.wserver + '&OS=' + window.OS + '&dnet=' + window.DotNetVersion + '&trversion=2&callback=?',
            dataType: ""jsonp"",
            jsonpCallback: 'callback',
            success: function(data) {
        
                var website = data.website;
                var service = data.service;
                var thisw = """);
            // thisw is the web version of the running install, the same webversion value as in the
            // query. The prompt compares it with the website version in the reply.
            __w.Write(System.Web.HttpUtility.HtmlEncode(Request["webversion"]));
            // thiss is the window.serviceversions array. serviceOutDated becomes true if
            // version_compare(service, entry.Version) returns 1 for any entry, so one lagging
            // service is enough to trigger the prompt.
            __w.Write(@""";
                var thiss = window.serviceversions;
                var serviceOutDated = false;
                    
                ");
            // The upgrade prompt is emitted only when canconfigure is exactly "1". For every other
            // value, the success handler just records the last check.
            if ((Request["canconfigure"] == "1")){
                // The popup opens when auto-update is not '1' and the website version compares
                // above thisw, or when any service is outdated. Its URL carries the current web
                // version, the service list as URI-encoded JSON, and the new website and service
                // versions from the reply.
                __w.Write(@"
                    if(window.updatecheck) {
                        $.each(thiss, function () {
                            if(version_compare(service, this.Version) == 1) serviceOutDated = true;
                        });
                 
                        if((window.IsAutoUpdateEnabled !== '1' && version_compare(website, thisw) == 1) || serviceOutDated) {
                            Standardpopup(""");
                // Prefixes the Upgrade.aspx address that opens in the popup.
                __w.Write(LS.General.PathPrefix());
                __w.Write(@"Upgrade.aspx?action=upgrade&w=");
                __w.Write(System.Web.HttpUtility.HtmlEncode(Request["webversion"]));
                // The service list is passed through JSON.stringify and encodeURIComponent in the
                // browser, so the array survives as a single query parameter.
                __w.Write(@"&s=""+encodeURIComponent(JSON.stringify(thiss))+""&nw=""+website + ""&ns=""+service, ""Ralvorix update detected"", undefined, 600);
                        }
                    }
                ");
}
            // lastupdatecheck is posted after every successful reply, whether or not the prompt
            // appeared.
            __w.Write(@" 
                //update last check
                $.get(""");
            __w.Write(LS.General.PathPrefix());
            // Ends the update branch. The role-changes popup is only reached when neither
            // updatecheck nor sendData is set.
            __w.Write(@"Upgrade.aspx?action=lastupdatecheck"");
            }
        });
    }
    else if(window.showrolechanges) 
    {
        Standardpopup(""");
            // Prefixes the role-changes page shown in the standard popup.
            __w.Write(LS.General.PathPrefix());
            // Next in the chain is the cloud introduction. It waits 500 ms and is skipped if
            // #emailCaptureOverlay exists and is visible, so the two overlays never stack.
            __w.Write(@"WebrolesChanges.aspx"", ""Web Role Changes"");
    }
    else if(window.ShowCloudIntroduction === '1') {
        setTimeout(function() {
            if($('#emailCaptureOverlay').length === 0 || $('#emailCaptureOverlay').css('display') === 'none') {
                StandardDialog('");
            __w.Write(LS.General.PathPrefix());
            // Last in the chain is the login popup. Only the exact empty string suppresses it; any
            // other value, including undefined, opens it, with window.LoginPopup passed as the
            // second argument.
            __w.Write(@"MainMaster/CloudIntroduction.aspx');
            }
        }, 500);
    }
    else if(window.LoginPopup !== '') {
        Standardpopup(""");
            __w.Write(LS.General.PathPrefix());
            // Starts the main menu wiring. Clicking #userdetails toggles #userdetailsdiv. Each
            // opening reloads usersettings.aspx into the div and shows it only once the load
            // completes, so the panel never appears empty.
            __w.Write(@"MainMaster/LoginPopup.aspx"", window.LoginPopup);
    }

    /* Start main menu */

    $(""a#userdetails"").on(""click"", function (event) {
        event.preventDefault();


        if ($(""#userdetailsdiv"").css(""display"") == ""none"") {
            $(""#userdetailsdiv"").load(""");
            __w.Write(LS.General.PathPrefix());
            __w.Write(@"usersettings.aspx"", function (data) {
                $(""#userdetailsdiv"").css('right', '");
            // The panel's right offset is 10 px in the modernized UI and 5 px otherwise. The int
            // goes through HtmlEncode(object), which writes it as plain digits.
            __w.Write(System.Web.HttpUtility.HtmlEncode((ApplicationProperties.IsUiModernizationEnabled() ? 10 : 5)));
            // Any mouseup outside #userdetailsdiv hides it. headerleft is read only once, at
            // ready. On each scroll, #MenuTOP and #navLeft move back by scrollLeft so they follow
            // horizontal scrolling. Example: headerleft 200 and scrollLeft 50 give MenuTOP left
            // 150 and navLeft left -50.
            __w.Write(@"px');
                $(""#userdetailsdiv"").show();
            });
        } else {
            $(""#userdetailsdiv"").hide();
        }
             
    });

    //hide userdetailspopup
    $(document).mouseup(function (e) {
        var container = $(""#userdetailsdiv"");

        if (container.has(e.target).length === 0) {
            container.hide();
        }
    });
    var headerleft = parseInt($('#MenuTOP').css('left'));
    $(window).scroll(function () {
        $('#navLeft').css({ 'left': 0 - $(this).scrollLeft() });
        $('#MenuTOP').css({ 'left': headerleft - $(this).scrollLeft() });

    });

    $("".maindropdown"").hover(function (parameters) {

        //$('#kbsearchpreviewinmenu').hide();

        ");
            // In the modernized UI, the hover handler returns early when the hovered item's
            // position().top is above 20. Items wrapped below the first row therefore never open a
            // menubox.
            if ((ApplicationProperties.IsUiModernizationEnabled())){
                __w.Write(@"
            if($(this).position().top > 20) return;
        ");
}
            // Closes the previous menubox held in the global div and clears its tab highlight
            // before adopting the new one. The new box is first pinned with right:0 and shown. If
            // its viewport x plus the width of its table exceeds the window, it stays pinned
            // right; otherwise it moves to that x. Example: item at x 1100, table 300 wide, window
            // 1280: 1400 > 1280, so the box stays right-aligned.
            __w.Write(@"

        if (div != undefined) {
            $("".wspan"", div.parent()).first().css(""background-color"", """");
            $("".wspan"", div.parent()).first().css(""display"", """");
            $("".wspan"", div.parent()).first().css(""position"", """");
            $("".wspan"", div.parent()).first().css(""z-index"", ""9999"");
            div.hide();
        }
        div = $(this).find("".menubox"");
        var menuboxleft = $(this).offset().left - $(document).scrollLeft();
        div.css({'right':'0px', 'left':''});
        div.css(""top"", $(this).position().top + parseInt('");
            // The menu height is written inside quotes, and parseInt turns it back into a number
            // in the browser, so the box's top is the item's top plus that height.
            __w.Write(System.Web.HttpUtility.HtmlEncode(General.GetMenuHeight()));
            __w.Write(@"') - parseInt('");
            // The offset subtracted from that top is 1 px in the modernized UI and 9 px in the
            // legacy UI. With menu height 40 and item top 0, the box sits at 39 px or 31 px.
            __w.Write(System.Web.HttpUtility.HtmlEncode((ApplicationProperties.IsUiModernizationEnabled() ? 1 : 9)));
            __w.Write(@"'));
        div.show();
        if(menuboxleft + div.find('> table').width() > $(window).width()) div.css({'right':'0px', 'left':''});
        else div.css({'left':menuboxleft, 'right':''});

        $("".wspan"", div.parent()).first().css(""background-color"", '");
            // The highlighted tab uses a CSS variable in the modernized UI and a fixed hex color
            // otherwise. The display, position and z-index values that follow are undone by
            // resetMainMenuPopups.
            __w.Write(System.Web.HttpUtility.HtmlEncode((ApplicationProperties.IsUiModernizationEnabled() ? "var(--global-neutral-30)" : "#333333")));
            __w.Write(@"');
        $("".wspan"", div.parent()).first().css(""display"", ""block"");
        $("".wspan"", div.parent()).first().css(""position"", ""relative"");
        $("".wspan"", div.parent()).first().css(""z-index"", ""9999"");

        ");
            // Legacy sizing runs once per menu type until a resize clears its flag. Dashboard
            // lists get max-height window-105, plus 20 px of width when the table is taller than
            // that. The reports list gets window-245. For assets, with window 845: windowheight
            // 700 and firstcolheights (700-100)/2-5 = 295. Domains 400 and asset types 200:
            // subtract = 2*295-200 = 390, which is at most 400, so domains gets height 390 with a
            // scrollbar.
            if ((!ApplicationProperties.IsUiModernizationEnabled())){
                // The four lower asset blocks share total = window-279. Each block counts with 26
                // px added. With window 845, total 566 and maxBlockHeight 141.5. Heights 100, 50,
                // 300 and 200 give two oversize blocks and rest = 566-126-76 = 364, so
                // computedHeight = 364/2-26 = 156. Both large blocks become 156 px with a
                // scrollbar. A block exactly equal to maxBlockHeight is neither counted nor
                // subtracted.
                __w.Write(@"

        if(!dashmenucalculated && $(this).data('type') == 'dashboard') {
            dashmenucalculated = true;
            $(this).find('.menubox table tr td div').css({'max-height': $(window).height() - 105 + 'px', 'width': $(this).find('.menubox table tr td div table').width() + ($(this).find('.menubox table tr td div table').height() > ($(window).height() - 105) ? 20 : 0) + 'px'});
                 
        }
             
        if(!menucalculated2 && $(this).data('type') == 'reports') {
            menucalculated2 = true;
            $('#reportsonmenu').css('height', $(window).height() - 245 + 'px');
        }

        if(!menucalculated && $(this).data('type') == 'assets') {
        menucalculated = true;
        // set height asset menus hwen the menu first is used
        $('.assetMenuItem').css({ 'height': 'auto', 'overflow-y': 'visible'});
        var windowheight = parseInt($(window).height()) - 145;
                 
        var firstcolheights = (windowheight - 100) / 2 - 5;
        var domains = $('#domainsMenu').height();
        var assettypes = $('#assetTypesMenu').height();
                 
        if(domains > firstcolheights) {
            var subtract = assettypes > firstcolheights ? firstcolheights : assettypes;
            subtract = 2 * firstcolheights - subtract;
            if(subtract <= domains) $('#domainsMenu').css({ 'height': subtract + 'px', 'overflow-y': 'scroll' });
        }
        if(assettypes > firstcolheights) {
            var subtract = domains > firstcolheights ? firstcolheights : domains;
            subtract = 2 * firstcolheights - subtract;
            if(subtract <= assettypes) $('#assetTypesMenu').css({ 'height': subtract + 'px', 'overflow-y': 'scroll' });
        }
                 
        var total = $(window).height() - 71 - 8- 200;  // 71 = topbar, 8= padding menu, 200= extra ruimte
        var maxBlockHeight = (total) / 4;
        var assetgroupsHeight = $('#assetGroupsMenu').height();
        var iplocationsHeight = $('#ipLocationsMenu').height();
        var assetstatesHeight = $('#assetStatesMenu').height();
        var dyngroupsmenuHeight = $('#dynGroupsMenu').height();

        var tooBigCount = 0;
        if (assetgroupsHeight + 26 > maxBlockHeight) tooBigCount++; // 26 = padding block + hoogte titel balkje
        if (iplocationsHeight + 26 > maxBlockHeight) tooBigCount++;
        if (assetstatesHeight + 26 > maxBlockHeight) tooBigCount++;
        if (dyngroupsmenuHeight + 26 > maxBlockHeight) tooBigCount++;

        var rest = total;


        if (assetgroupsHeight + 26 < maxBlockHeight) { 
            rest -= assetgroupsHeight + 26;
        }
        if (iplocationsHeight + 26 < maxBlockHeight) {
            rest -= iplocationsHeight + 26;
        }
        if (assetstatesHeight + 26 < maxBlockHeight) {
            rest -= assetstatesHeight + 26;
        }
        if (dyngroupsmenuHeight + 26 < maxBlockHeight) {
            rest -= dyngroupsmenuHeight + 26;
        }

        var computedHeight = (rest / tooBigCount) - 26;
        if (assetgroupsHeight + 26 > maxBlockHeight) {
            if (computedHeight < assetgroupsHeight) {
                $('#assetGroupsMenu').css({ 'height': computedHeight + 'px', 'overflow-y': 'scroll' });
            } else {
                $('#assetGroupsMenu').css({ 'height': assetgroupsHeight + 'px' });
            }
        }
        if (iplocationsHeight + 26 > maxBlockHeight) {
            if (computedHeight < iplocationsHeight) {
                $('#ipLocationsMenu').css({ 'height': computedHeight + 'px', 'overflow-y': 'scroll' });
            }else {
                $('#ipLocationsMenu').css({ 'height': iplocationsHeight + 'px' });
            }
        }
        if (assetstatesHeight + 26 > maxBlockHeight) {
            if (computedHeight < assetstatesHeight) {
                $('#assetStatesMenu').css({ 'height': computedHeight + 'px', 'overflow-y': 'scroll' });
            }else {
                $('#assetStatesMenu').css({ 'height': assetstatesHeight + 'px' });
            }
        }
        if (dyngroupsmenuHeight + 26 > maxBlockHeight) {
            if(computedHeight < dyngroupsmenuHeight) {
                $('#dynGroupsMenu').css({ 'height': computedHeight  + 'px', 'overflow-y': 'scroll' });
            }else {
                $('#dynGroupsMenu').css({ 'height': dyngroupsmenuHeight + 'px'});
            }
        } 
    }
    ");
}
            else{
                // Modernized branch. The frames holder is capped at window height minus menu
                // height minus 30. A box whose data-minheight exceeds that cap gets the cap as its
                // min-height, so it never grows past the window. Example: window 900 and menu 50
                // give a cap of 820.
                __w.Write(@"
        var maxMenuHeight = parseInt($(window).height()) - parseInt('");
                // The menu height is quoted here and parsed by parseInt in the browser, the same
                // way as in the top calculation.
                __w.Write(System.Web.HttpUtility.HtmlEncode(General.GetMenuHeight()));
                // Clears and focuses the box's search field and wipes the saved search on every
                // list, so each opening starts unfiltered. The Maincontent and Header handlers are
                // removed before being rebound, so repeated hovers leave a single handler each.
                // Entering either area then closes the menu.
                __w.Write(@"') - 30;
        $('.navbar-frames-holder').css('max-height', maxMenuHeight + 'px');
        var minMenuHeight = div.attr('data-minheight');
        if(minMenuHeight !== undefined && parseInt(minMenuHeight) > maxMenuHeight) {
            div.css('min-height', maxMenuHeight);
        }
        var menuSearchInput = div.find('.left-navbar-column .navbar-search');
        if(menuSearchInput !== undefined) {
            menuSearchInput.val('');
            menuSearchInput.trigger('focus');
        }

        $('.navigation-popup-list').attr('data-search', '');

        $(document).off('mouseenter', '#Maincontent');
        $(document).on('mouseenter', '#Maincontent', function() {      
            resetMainMenuPopups(div);
        });

        $(document).off('mouseenter', '#Header');
        $(document).on('mouseenter', '#Header', function() {      
            resetMainMenuPopups(div);
        });
    ");
}
            // While a menu is open, scrolling is locked: each document scroll event restores the
            // scrollTop captured when the menu opened, until resetMainMenuPopups unbinds it.
            // Leaving the open box or the body, entering .hidem, or leaving .menuitemstext all
            // close the menu. Each of those handlers is unbound before rebinding.
            // resetMainMenuPopups returns at once if given undefined, and it clears the tab style
            // through the global div rather than its argument.
            __w.Write(@" 
             
    var scrolltop = $(window).scrollTop();
    $(document).on('scroll', window, function(e) {
        $(window).scrollTop(scrolltop);
    });
             
        $(div).unbind('mouseenter mouseleave');
        div.hover(function (parameters) { }, function (parameters) {
            resetMainMenuPopups(div);
        });
    }, function () { }); // out
    $(""body"").unbind('mouseenter mouseleave');
    $(""body"").hover(function (parameters) { }, function (parameters) { // hover out of page
        resetMainMenuPopups(div);
    });
    $("".hidem"").unbind('mouseenter mouseleave');
    $("".hidem"").hover(function (parameters) {
        resetMainMenuPopups(div);
    }, function (parameters) {
    });
         
    $("".menuitemstext"").unbind('mouseenter mouseleave');
    $("".menuitemstext"").hover(function (parameters) {
            
    }, function (parameters) {
        resetMainMenuPopups(div);
    });

    function resetMainMenuPopups(element) {
        if (element == undefined) return;
        $("".wspan"", div.parent()).first().css(""background-color"", """");
        $("".wspan"", div.parent()).first().css(""display"", """");
        $("".wspan"", div.parent()).first().css(""position"", """");
        $("".wspan"", div.parent()).first().css(""z-index"", ""9999"");

        $(document).off('mouseenter', '#Maincontent');
        $(document).off('mouseenter', '#Header');

        element.hide();
        $(document).off('scroll');
    }

    ");
            // Modernized-only flyout handling, bound once through document delegation. A frame
            // without data-flyoutId starts the delayed hide. A frame pointing to a different
            // flyout than the column's data-target rebuilds the right column. Hovering the frame
            // whose flyout is already shown only cancels the pending hide.
            if ((ApplicationProperties.IsUiModernizationEnabled())){
                __w.Write(@"
        $(document).on('mouseover', '.navbar-frame', function() {
            clearTimeout(window.rightColumnTimeout);
            var frameLink = $(this).find('> a');
            var menubox = $(this).closest('.menubox');
            var leftColumn = menubox.find('.left-navbar-column');
            var rightColumn = menubox.find('.right-navbar-column');
            var flyoutId = frameLink.attr('data-flyoutId');
            var flyoutWidth = frameLink.attr('data-flyoutWidth');
            if(flyoutId === undefined) {
                var menubox = $(this).closest('.menubox');
                var rightColumn = menubox.find('.right-navbar-column');
                slowHideRightColumn(rightColumn);
            }
            else if(rightColumn.attr('data-target') !== flyoutId) {
                $('.navbar-frame > a').removeClass('active');
                rightColumn.find('> div').hide();
                var rightList = rightColumn.find('#' + flyoutId);
                rightColumn.attr('data-target', flyoutId);
                rightList.css('height', '0px');
                var listHeight = menubox.height() - 80;
                rightList.css({'height': listHeight + 'px', 'max-height': listHeight + 'px'});
                var rightColumnSearchBox = menubox.find('.navbar-search');

                rightColumn.show();
                rightList.show();
                rightList.find('> div').show();
                if(flyoutWidth !== undefined) {
                    rightColumn.css('width', flyoutWidth + 'px');
                    rightColumnSearchBox.css('width', (parseInt(flyoutWidth) - 20) + 'px');
                    rightColumn.find('.navbar-link > a').css('width', (parseInt(flyoutWidth) - 30) + 'px');
                }
                else {
                    rightColumn.css('width', '220px');
                    rightColumnSearchBox.css('width', '200px');
                    rightColumn.find('.navbar-link > a').css('width', '190px');
                }
                rightColumn.css('width', rightColumn.width() + 'px');
                
                if(leftColumn.next().attr('class') === 'right-navbar-column' && (parseInt(menubox.position().left) + 550) > parseInt($(window).width())) {
                    rightColumn.css({
                        'position': 'fixed',
                        'top': menubox.css('top'),
                        'left': (parseInt(menubox.position().left) - parseInt(rightColumn.width()) - 16) + 'px',
                        'border': '1px solid var(--global-neutral-30)',
                        'border-right': '1px solid var(--global-neutral-60)',
                        'box-shadow': '-15px 4px 25px rgba(176, 178, 181, 0.25)'
                    });
                    /* quickfix: setting left twice in case menubox is set to the right */
                    rightColumn.css({
                        'left': (parseInt(menubox.position().left) - parseInt(rightColumn.width()) - 16) + 'px'
                    });
                }

                frameLink.addClass('active');
                var rightSearch = rightList.attr('data-search');
                if(rightSearch !== undefined && rightSearch !== '') {
                    rightColumnSearchBox.val(rightSearch);
                    rightColumnSearch(rightColumnSearchBox);
                }
                else {
                    rightColumnSearchBox.val('');
                }
                rightColumnSearchBox.trigger('focus');
                rightColumnSearchBox.get(0).focus();

                $('.navigation-popup-list .navbar-link a').removeClass('selected');
                var defaultSelected = rightList.find('a[data-defaultselected=""1""]');
                rightList.scrollTop(0);
                if(defaultSelected !== undefined && defaultSelected.length > 0) {
                    defaultSelected.addClass('selected');
                    rightList.scrollTop(defaultSelected.parent().position().top);
                }
                else {
                    rightList.find('.navbar-link:first-child a').addClass('selected');
                }
            }
        });

        $(document).on('mouseout', '.navbar-frame', function() {
            var menubox = $(this).closest('.menubox');
            var rightColumn = menubox.find('.right-navbar-column');
            slowHideRightColumn(rightColumn);
        });

        $(document).on('mouseover', '.right-navbar-column', function() {
            clearTimeout(window.rightColumnTimeout);
        });

        $(document).on('mouseout', '.right-navbar-column', function() {
            slowHideRightColumn($(this));
        });

        function slowHideRightColumn(element) {
            window.rightColumnTimeout = setTimeout(
                function() {
                    $('.navbar-frame > a').removeClass('active');
                    element.removeAttr('data-target');
                    element.hide();

                    var menubox = element.closest('.menubox');
                    var possibleMainInput = menubox.find('.navbar-search');
                    if(possibleMainInput !== undefined) {
                        possibleMainInput.trigger('focus');
                    }

                    var rightColumn = menubox.find('.right-navbar-column');
                    rightColumn.css({
                        'position': '',
                        'top': '',
                        'left': '',
                        'border': '',
                        'box-shadow': 'none'
                    });
                }, 50);
        }

        $(document).on('mouseover', '.navigation-popup-list .navbar-link a', function() {
            $('.navigation-popup-list .navbar-link a').removeClass('selected');
            $(this).addClass('selected');
        });

        $(document).on('keyup input', '.navbar-search', function (e) {
            if(e.keyCode !== 40 && e.keyCode !== 39 && e.keyCode !== 38 && e.keyCode !== 37 && e.keyCode !== 40) {
                var element = $(this);
                clearTimeout(window.rightColumnSearch);
                window.rightColumnSearch = setTimeout(function () { rightColumnSearch(element); }, 500);
            }
        });

        function rightColumnSearch(element) {
            var search = element.val();
            var flyoutId = element.parent().attr('data-target')
            var rightColumnList = element.parent().find('#' + flyoutId);
            rightColumnList.attr('data-search', search);

            $('.navigation-popup-list .navbar-link a').removeClass('selected');
            if (search === '') {
                rightColumnList.find('> div').show();
                rightColumnList.find('> div:first a').addClass('selected');
            }
            else {
                rightColumnList.find('> div').hide();
                rightColumnList.find('> div:Contains(""' + search + '"")').show();
                rightColumnList.find('> div:Contains(""' + search + '""):first a').addClass('selected');
            }
            rightColumnList.scrollTop(0);
        }

        $(document).on('mouseenter', '.right-navbar-column > div', function() {
            window.onRightNavBarDiv = true;
        });
        $(document).on('mouseleave', '.right-navbar-column > div', function() {
            window.onRightNavBarDiv = false;
        });

        $(document).on('input keydown', '.navbar-search', function (e) {
            var flyoutId = $(this).parent().attr('data-target')
            var rightColumnList = $(this).parent().find('#' + flyoutId);
            var navbarSearchLinks = rightColumnList.find('> div:visible');
            if(navbarSearchLinks.length > 0) {
                if(e.which === 13) {
                    var selectedLink = navbarSearchLinks.find('.selected');
                    if(selectedLink !== undefined && selectedLink.length > 0) {
                        if (e.ctrlKey) window.open(selectedLink.attr('href'), '_blank');
                        else window.location = selectedLink.attr('href');
                    }
                    else {
                        if (e.ctrlKey) window.open(navbarSearchLinks.first().find('a').attr('href'), '_blank');
                        else window.location = navbarSearchLinks.first().find('a').attr('href');
                    }
                }
                else if(e.keyCode === 40 && !window.onRightNavBarDiv) {
                    var selectedItem = navbarSearchLinks.find('.selected');
                    if(selectedItem !== undefined && selectedItem.length > 0) {
                        var selectedItemDiv = selectedItem.closest('div');
                        var nextItemDiv = selectedItemDiv.next();
                        while(nextItemDiv !== undefined && nextItemDiv.length > 0 && nextItemDiv.css('display') === 'none') {
                            nextItemDiv = nextItemDiv.next();
                        }
                        if(nextItemDiv !== undefined && nextItemDiv.length > 0) {
                            selectedItem.removeClass('selected');
                            nextItemDiv.find('a').addClass('selected');
                            rightColumnList.scrollTop(rightColumnList.scrollTop() + nextItemDiv.position().top - 70);
                        }
                    }
                }
                else if(e.keyCode === 38 && !window.onRightNavBarDiv) {
                    var selectedItem = navbarSearchLinks.find('.selected');
                    if(selectedItem !== undefined && selectedItem.length > 0) {
                        var selectedItemDiv = selectedItem.closest('div');
                        var previousItemDiv = selectedItemDiv.prev();
                        while(previousItemDiv !== undefined && previousItemDiv.length > 0 && previousItemDiv.css('display') === 'none') {
                            previousItemDiv = previousItemDiv.prev();
                        }
                        if(previousItemDiv !== undefined && previousItemDiv.length > 0) {
                            selectedItem.removeClass('selected');
                            previousItemDiv.find('a').addClass('selected');
                            rightColumnList.scrollTop(rightColumnList.scrollTop() + previousItemDiv.position().top - 70);
                        }
                    }
                }
            }
        });

        $(document).on('mousedown', '.navbar-frame', function(e) {
            if((e.which === 1 || e.which === 2) && $(this).find('> span').length === 0) {
                var menubox = $(this).closest('.menubox');
                var rightColumn = menubox.find('.right-navbar-column');
                var flyoutId = rightColumn.attr('data-target')
                var rightColumnList = rightColumn.find('#' + flyoutId);
                var navbarSearchLinks = rightColumnList.find('> div:visible');
                if(navbarSearchLinks.length > 0) {
                    var selectedLink = navbarSearchLinks.find('.selected');
                    if(selectedLink !== undefined && selectedLink.length > 0) {
                        selectedLink = selectedLink.attr('href');
                    }
                    else {
                        selectedLink = navbarSearchLinks.first().find('a').attr('href');
                    }

                    if(e.which === 2) {
                        window.open(selectedLink);
                    }
                    else {
                        window.location = selectedLink;
                    }
                }
            }
        });

        $(document).on('mouseenter', '#TrialMessage img', function() {
            $('.menubox').hide();
            window.licensePopupHover = true;
            $('#LicensePopup').show();
        });

        $(document).on('mouseenter', '#LicensePopup', function() {
            window.licensePopupHover = true;
        });

        $(document).on('mouseleave', '#LicensePopup', function(e) {
            $('#LicensePopup').hide();
            window.licensePopupHover = false;
        });

        $(document).on('mouseleave', '#TrialMessage img', function() {
            window.licensePopupHover = false;
            setTimeout(function() {
                if(!window.licensePopupHover) {
                    $('#LicensePopup').hide();
                }
            }, 1000);
        });

        $(document).on('mousemove', '.maindropdown *', function(e) {
            var menubox = $(this).closest('.maindropdown').find('.menubox');
            if(parseInt(menubox.css('top')) !== 0) menubox.show();
        });
    ");
}
            // A banner is shown only when window.bannershown is set. Its text is fetched from
            // customdata and put into a confirm dialog. Accepting posts bannershown so the server
            // can record it; declining sends the user to login.aspx?lo=1.
            __w.Write(@"

    /* End main menu */

    if(window.bannershown)
    {
        $.get('");
            __w.Write(LS.General.PathPrefix());
            // The last dialog argument is written as "3" when the current user has CustomAuth set
            // and "2" otherwise.
            __w.Write(@"customdata/' + window.banner, function(data) {
            CustomConfirmdialog(data, function(conf) {
                if (conf) {
                    $.post('");
            __w.Write(LS.General.PathPrefix());
            // Only an accepted banner is recorded; any other answer falls to the else branch,
            // which leaves the page.
            __w.Write(@"AssetActions.aspx?action=bannershown');
                } else window.location = '");
            __w.Write(LS.General.PathPrefix());
            // After the banner, a tab becoming visible triggers an immediate heartbeat. heartbeat
            // also runs every 60000 ms, one minute, and checkIdleTime every 180000 ms, three
            // minutes. The notification list is positioned and initialised once at ready. The
            // datepicker defaults are taken from the regional entry named "variable".
            __w.Write(@"login.aspx?lo=1';
            }, '"); __w.Write(LS.User.Current().CustomAuth ? "3" : "2") ; __w.Write(@"');
        });
    }

Visibility.change(function (e, state) {
    window.isActive = 'visible' == Visibility.state();
    if(window.isActive) {
        heartbeat();
    }
});
            
    setInterval(function () {
    heartbeat();
    }, 60000);

    setInterval(function () {
        checkIdleTime();
    }, 180000);


    notificationsListDisplay();
    notificationsInit();

    //datepicker translated
    $.datepicker.setDefaults($.datepicker.regional[""variable""]);
});
// END DOC READY

function setCookie(c_name,value,exdays)
{
    var exdate=new Date();
    exdate.setDate(exdate.getDate() + exdays);
    var c_value=escape(value) + ((exdays==null) ? """" : ""; expires=""+exdate.toUTCString());
    document.cookie=c_name + ""="" + c_value + """);
            // The secure flag is added only when the request that produced this script came over
            // HTTPS. A cookie set from an HTTP load therefore lacks it.
            __w.Write(Request.IsSecureConnection ? "; secure" : "");
            // setCookie writes a session cookie when exdays is null. getCookie trims each name and
            // returns undefined when no cookie matches. The reports filter waits 500 ms after the
            // last key and matches the second column with :Contains. That selector compares
            // upper-cased text, so 'abc' matches 'ABC'. Resizing clears the three calculated flags
            // and hides the user panel, and the immediate resize() call applies that at load.
            __w.Write(@""";
}
function getCookie(c_name)
{
    var i,x,y,ARRcookies=document.cookie.split("";"");
    for (i=0;i<ARRcookies.length;i++)
    {
        x=ARRcookies[i].substr(0,ARRcookies[i].indexOf(""=""));
        y=ARRcookies[i].substr(ARRcookies[i].indexOf(""="")+1);
        x=x.replace(/^\s+|\s+$/g,"""");
        if (x==c_name)
        {
            return unescape(y);
        }
    }
                 
}
     
// reports filter
$(document).on('keyup', '#mainreportssearch', function () {
    clearTimeout(window.timeout);
    window.timeout = setTimeout(function () { getReportsMain(); }, 500);
});
    
function getReportsMain() {
    var search = $('#mainreportssearch').val();
    if(search == '') $(""#mainreports tbody tr"").show();
    else {
        $(""#mainreports tbody tr"").hide();
        $(""#mainreports tbody tr td:nth-child(2):Contains('"" + search + ""')"").parent().show();
    }
}
    
jQuery.expr[':'].Contains = function (a, i, m) {
    return (a.textContent || a.innerText || """").toUpperCase().indexOf(m[3].toUpperCase()) >= 0;
};
    
if(/chrome/.test(navigator.userAgent.toLowerCase())) $('#mainreportssearch a').css('display', 'inline-block');
     
// menu reset
$(window).resize(function() {
    menucalculated = false;
    menucalculated2 = false;
    dashmenucalculated = false;
    $(""#userdetailsdiv"").hide();
});
$(window).resize();

        function checkIdleTime(){
            $.getJSON('");
            __w.Write(LS.General.PathPrefix());
            // Ends the idle-check URL. The redirect below runs only when the JSON reply is exactly
            // true; any other reply, and any failed request, leaves the page alone.
            __w.Write(@"helpdesk/CheckIdleTimeLogoutNeeded.aspx', function(data) {
                if (data === true) {
                    window.location = '");
            __w.Write(LS.General.PathPrefix());
            // heartbeat has two modes. When the tab is not active it only calls SessionHeartbeat.
            // When it is active, what it emits depends on the server-side checks below.
            __w.Write(@"login.aspx';
                }
            });
        }

        
        function heartbeat() {
        if (window.isActive) {
            ");
            // The refresh logic is emitted only for requests with agent or canconfigure equal to
            // "1". Any other request gets a heartbeat that only calls SessionHeartbeat.
            if ((Request["agent"] == "1" || Request["canconfigure"] == "1")){
                // With the modernized UI and the UI notifications toggle both on, the bar is
                // reloaded as a server-rendered fragment instead of being rebuilt in the browser.
                if ((ApplicationProperties.IsUiModernizationEnabled() && Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)){
                    // The bar is not reloaded while any of the five dropdowns is visible, so a
                    // panel the user has open is never replaced under them. After each reload,
                    // notificationsListDisplay runs again to place the dropdowns.
                    __w.Write(@"
                    if(!$('#licensewarningsdiv').is("":visible"") && !$('#scanservernotificationsdiv').is("":visible"") && !$('#unassignedticketsdiv').is("":visible"") && !$('#eventremindersdiv').is("":visible"") && !$('#notificationsdiv').is("":visible"")) {
                        $('#BarTool').load('");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write(@"MainMaster/MenuNotifications.aspx', function() {
                            notificationsListDisplay();
                        });
                    }
                    
                    $.getJSON('");
                    __w.Write(LS.General.PathPrefix());
                    // RefreshCache is requested on every active heartbeat, even when the bar
                    // reload above was skipped.
                    __w.Write(@"helpdesk/RefreshCache.aspx', function(data) {
                        ");
                    // Filter tab counts are updated only for agents.
                    if ((Request["agent"] == "1")){
                        // TabTicketCount is parsed by turning the object into text. {"5":3,"7":0}
                        // becomes '5:3,7:0' and then the pairs ['5','3'] and ['7','0']. A tab that
                        // has no count span yet gets one only when it is not the selected tab; an
                        // existing span is updated in place. An empty object yields [''], which
                        // matches no tab.
                        __w.Write(@"
                            /* filtertabs */
                            data.TabTicketCount = JSON.stringify(data.TabTicketCount).replace( /\""/g , '').replace('{', '').replace('}', '').split(',');
                            for (var i = 0; i < data.TabTicketCount.length; i++) {
                                data.TabTicketCount[i] = data.TabTicketCount[i].split(':');
                                if ($('#filtertab' + data.TabTicketCount[i][0]).length > 0) {
                                    if ($('#filtertab' + data.TabTicketCount[i][0] + ' .otherfilteramount').length == 0) {
                                        if (!$('#filtertab' + data.TabTicketCount[i][0]).parent().hasClass('selectedtab')) $('#filtertab' + data.TabTicketCount[i][0]).append('<span class=""otherfilteramount""> (' + data.TabTicketCount[i][1] + ')</span>');
                                    }
                                    else {
                                        $('#filtertab' + data.TabTicketCount[i][0] + ' .otherfilteramount').html('(' + data.TabTicketCount[i][1] + ')');
                                    }
                                }
                            }
                        ");
}
                    // Shows or hides every .buildingindex element according to the BuildingIndex
                    // flag in the reply.
                    __w.Write(@"

                        if (data.BuildingIndex) 
                        {
                            $('.buildingindex').show();
                        }
                        else 
                        {
                            $('.buildingindex').hide();
                        }
                    });
                ");
} else{
                    // Legacy notification path: every list is rebuilt in the browser from the
                    // RefreshCache reply.
                    __w.Write(@"
                $.getJSON('");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write(@"helpdesk/RefreshCache.aspx', function(data) {
                    ");
                    // The notification, unassigned, filter-tab and event lists are built only for
                    // agents.
                    if ((Request["agent"] == "1")){
                        // Keeps the list's scroll position across the rebuild by reading it before
                        // the rows are removed and restoring it afterwards.
                        __w.Write(@"

                    /* notifications */
                    var notificationScrollPosition = $('#notificationsdiv').scrollTop();
                    $('#notificationsdiv table tbody tr').remove();
                    var lastdate = '';
                    var text;
                    var curu = '");
                        // The current user's id is HTML-encoded and compared with each
                        // notification's UserID.
                        __w.Write(System.Web.HttpUtility.HtmlEncode((LS.User.Current().UserId)));
                        // Notifications are sorted newest first. A ticket is ignored from the
                        // point where the current user's own entry appears. Example: three entries
                        // for ticket 7 at 10:00 by someone else, 9:00 by the user and 8:00 by
                        // someone else. The 10:00 entry shows, the 9:00 entry adds 7 to ignore,
                        // and the 8:00 entry is skipped. count starts at 1, so at most 200 rows
                        // are drawn.
                        __w.Write(@"';
                    var ignore = new Array();
                    var notificationCount;
                    
                    var sortedNotifiations = new Array();
                    $.each(data.Notifications, function () {       
                        sortedNotifiations.push(this);
                    });
                    sortedNotifiations.sort(function(a, b) {return Date.parse(new Date(b.Date)) - Date.parse(new Date(a.Date))});
                    
                    var count = 1;
                    $.each(sortedNotifiations, function() {
                        if(count > 200) return true;
                        if ($.inArray(this.TicketID, ignore) != -1) {
                            return true;
                        }
                        if (this.UserID == curu) {
                            ignore.push(this.TicketID);
                            return true;
                        }
                        var tr;
                        tr = $('<tr class=""popup"" rel=""hdi||' + this.TicketID + '"" data-tid=""' + this.TicketID + '""><td valign=""top""><img alt="""" src=""");
                        __w.Write(LS.General.PathPrefix());
                        // The first cell holds a hidden spacer icon and the tick image with class
                        // notificationcheck, which the clear handler uses.
                        __w.Write("images/notification.png\" align=\"top\" style=\"margin: 1px 7px 7px; visibility: hidden;\"\\/><br\\/><img title=\"clear\" alt=\"\" src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/tick.png\" class=\"notificationcheck btn\" align=\"top\" style=\"margin: 1px 7px 7px;\"\\/><\\/td><\\/tr>');\n                        text = '<td width=\"100%\"><a class=\"stoppropagation\" style=\"display: block;\" href=\"");
                        __w.Write(LS.General.PathPrefix());
                        // The subject has its apostrophes removed before htmlEncode. The hidden
                        // notificationhistoryid div carries the id that both the single and the
                        // clear-all handlers read back.
                        __w.Write("helpdesk/Ticket.aspx?tid=' + this.TicketID + '\"><div><b class=\"notificationtitle\" style=\"margin-bottom: 4px;\";>#' + this.TicketID + ': ' + htmlEncode(this.Subject.replace( /'/g , '')) + '<\\/b><\\/div><div>';\n                        text += makeTicketHistoryItem(this.TypeID, this.Action, this.ActionName, this.Type, this.IconColor, '', '', this.RuleName);\n                        text += '<\\/div><div class=\"notificationhistoryid\">' + this.HistoryID + '<\\/div>';\n\n                        tr.append(text + '<div>' + ((this.TypeID == historyType.DispatcherRuleApplied ? '' : ' ' + htmlEncode('");
                        // This text goes before the author's name. DispatcherRuleApplied entries
                        // show no author at all.
                        __w.Write(LS.Tr.Do("by", LS.Tr.TranslationEncoding.HtmlEncode));
                        // lastdate stays '' throughout, so every row formats its own date with the
                        // user's DateTimeFormat.
                        __w.Write(@"') + ' <b>' + htmlEncode(this.Name) + '<\/b>') + '<\/div><div style=""font-size: 11px;"">@' + (lastdate == '' ? $.dateFormat.date(this.Date, """);
                        __w.Write(LS.User.Current().DateTimeFormat);
                        // The badge counts every key in data.Notifications, including entries
                        // skipped or beyond 200. It can therefore exceed the number of rows drawn.
                        __w.Write(@""") : lastdate) + '<\/div><\/a><\/td>') + '<\/div>');
                        $('#notificationsdiv table tbody').append(tr);
                        count++;
                    });

                    $('#notificationsdiv').scrollTop(notificationScrollPosition);
                    notificationCount = Object.keys(data.Notifications).length;
                    $('#notifications span').html(notificationCount > 0 ? notificationCount : '');
                    if (notificationCount > 0) $('#notifications span').show();
                    else {
                        $('#notifications span').hide();
                        $('#notificationsdiv table tbody').append('<tr><td style=""padding-left:5px"">' + htmlEncode('");
                        __w.Write(LS.Tr.Do("No notifications", LS.Tr.TranslationEncoding.HtmlEncode));
                        // With no notifications, a single message row is added. The badge image is
                        // then reset to the plain notification icon either way.
                        __w.Write("') + '.<\\/td><\\/tr>');\n                    }\n                    \n                    \n                    $('#notifications > a img').attr('src', '");
                        __w.Write(LS.General.PathPrefix());
                        // The unassigned list is built as one HTML string. Each row shows a star
                        // icon, a link to the ticket, the type icon and name, the date, and a 5 px
                        // bar in the priority color.
                        __w.Write(@"images/notification.png');

                    /* unassigned */
                    var table = '<div><table cellpadding=""1"" style=""width: 100%;""><tbody>';
                    $.each(data.Unassigned, function(key, value) {
                        table += '<tr class=""popup"" rel=""hdi||' + this.TicketID + '"" data-tid=""' + this.TicketID + '""><td valign=""top""><img style=""margin: 1px 7px 7px;"" src=""");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/full-star.png\" alt=\"New\"\\/><\\/td>';\n                        table += '<td width=\"100%\"><a class=\"stoppropagation\" style=\"display: block;\" href=\"");
                        __w.Write(LS.General.PathPrefix());
                        // TypeName is escaped by passing it through jQuery text() and then reading
                        // html().
                        __w.Write("helpdesk/Ticket.aspx?tid=' + this.TicketID + '\"><b style=\"width: 100%;\">#' + this.TicketID + ': ' + htmlEncode(this.Subject) + '<\\/b>';\n                        table += '<div style=\"margin-top: 5px; color:' + this.TypeColor + ';\"><img align=\"absbottom\" alt=\"\" src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("helpdesk/icons/' + this.Icon + '\"\\/>&nbsp;' + $('<div/>').text(this.TypeName).html() + '<\\/div>';\n                        table += '<div style=\"font-size: 11px; margin-top: 5px;\">@' + $.dateFormat.date(this.Date, \"");
                        __w.Write(LS.User.Current().DateTimeFormat);
                        // As with notifications, the scroll position is read before the old list
                        // is removed, and the badge shows the key count of data.Unassigned.
                        __w.Write(@""") + '<\/div><\/a><\/td>';
                        table += '<td height=""100%""><div style=""min-height: 56px; height: 100%; width: 5px; height: 100%; background-color: ' + this.Priority.Color + '; color: ' + this.Priority.Color + '; margin: 0px;"">.<\/div><\/td><\/tr>';
                    });

                    var unassignedScrollPosition = $('#unassignedticketsdiv div').scrollTop();
                    $('#unassignedticketsdiv div').remove();
                    $('#unassignedtickets span').html(Object.keys(data.Unassigned).length > 0 ? Object.keys(data.Unassigned).length : '');
                    if (Object.keys(data.Unassigned).length > 0) {
                        $('#unassignedtickets span').show();
                    } else {
                        $('#unassignedtickets span').hide();
                        table += '<tr><td>' + htmlEncode('");
                        __w.Write(LS.Tr.Do("No new tickets", LS.Tr.TranslationEncoding.HtmlEncode));
                        // With no unassigned tickets, a message row is added before the table is
                        // closed and appended.
                        __w.Write("') + '.<\\/td><\\/tr>';\n                    }\n                    $('#unassignedticketsdiv').append(table + '<\\/tbody><\\/table><\\/div>');\n                    $('#unassignedticketsdiv div').scrollTop(unassignedScrollPosition);\n                    $('#unassignedtickets > a img').attr('src', '");
                        __w.Write(LS.General.PathPrefix());
                        // Legacy agents parse TabTicketCount exactly as the modernized branch
                        // does, so both give the same tab badges.
                        __w.Write(@"images/full-star.png');


                    /* filtertabs */
                    data.TabTicketCount = JSON.stringify(data.TabTicketCount).replace( /\""/g , '').replace('{', '').replace('}', '').split(',');
                    for (var i = 0; i < data.TabTicketCount.length; i++) {
                        data.TabTicketCount[i] = data.TabTicketCount[i].split(':');
                        if ($('#filtertab' + data.TabTicketCount[i][0]).length > 0) {
                            if ($('#filtertab' + data.TabTicketCount[i][0] + ' .otherfilteramount').length == 0) {
                                if (!$('#filtertab' + data.TabTicketCount[i][0]).parent().hasClass('selectedtab')) $('#filtertab' + data.TabTicketCount[i][0]).append('<span class=""otherfilteramount""> (' + data.TabTicketCount[i][1] + ')</span>');
                            }
                            else {
                                $('#filtertab' + data.TabTicketCount[i][0] + ' .otherfilteramount').html('(' + data.TabTicketCount[i][1] + ')');
                            }
                        }
                    }

                    if (!eventsOpen) {
                        /* events */
                        $('#eventremindersdiv table tr').remove();
                        if (data.EventReminders.length == 0) {
                            eventsOpen = false;
                        } else $('#eventreminders').css('visibility', '');

                        var nextDateFormat;
                        for (var j = 0; j < data.EventReminders.length; j++) {
                            
                            if(data.EventReminders[j].Event.IsAllDay) {
                                nextDateFormat = '");
                        // All-day events use the user's date format; other events use the long
                        // date-time format. Both come from the user's moment settings.
                        __w.Write(LS.User.Current().GetJMoment(LS.Enums.DateTimeFormats.DateFormat, false, true, false));
                        __w.Write(@"';
                            }else {
                                nextDateFormat = '");
                        __w.Write(LS.User.Current().GetJMoment(LS.Enums.DateTimeFormats.DateTimeFormatLong, false, true, false));
                        // A reminder whose ReminderTypes contains 4 or 5 is drawn as a removed
                        // event, with no popup and no link. Containing 0 marks it as a reminder
                        // rather than event info.
                        __w.Write(@"';
                            }
                            
                            var reminderOrInfo = $.inArray(0, data.EventReminders[j].ReminderTypes) != -1 ? 'reminder' : 'eventInfo';
                            var event = '<tr title=""' + htmlEncode(data.EventReminders[j].Event.Title).replace(/""/g, '&quot;') + '"" ';
                            if($.inArray(5, data.EventReminders[j].ReminderTypes) == -1 && $.inArray(4, data.EventReminders[j].ReminderTypes) == -1) event += 'class=""popup eventRow '+reminderOrInfo+'"" data-id=""' + data.EventReminders[j].Event.EventID + '"" rel=""cal||' + data.EventReminders[j].Event.EventID + '""';
                            else event += 'class=""removedevent eventRow '+reminderOrInfo+'"" style=""cursor: default; background-color: #ffffff;""';
                            event += '><td valign=""top""><img src=""");
                        __w.Write(LS.General.PathPrefix());
                        // Icon suffix: without 0, it is _delete when 5 is present and _edit
                        // otherwise. With 0, it is _repeat for repeating events and none
                        // otherwise. Only rows without 4 or 5 get a link to the event editor.
                        __w.Write("images/date';\n                            event += $.inArray(0, data.EventReminders[j].ReminderTypes) == -1 ? ($.inArray(5, data.EventReminders[j].ReminderTypes) != -1 ? \"_delete\" : \"_edit\") : (data.EventReminders[j].Event.IsRepeating ? \"_repeat\" : \"\");\n                            event += '.png\" align=\"absbottom\" width=\"16\" height=\"16\" style=\"padding-top: 1px;\"/></td><td style=\"padding-right: 7px;white-space: nowrap;\">';\n                            if ($.inArray(5, data.EventReminders[j].ReminderTypes) == -1 && $.inArray(4, data.EventReminders[j].ReminderTypes) ==-1) event += '<a class=\"stoppropagation\" style=\"display: inline-block;vertical-align: middle; width: 313px;\" href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write(@"Calendar/Default.aspx?reid=' + data.EventReminders[j].Event.EventID + '&edit=1"">';
                            if($.inArray(0, data.EventReminders[j].ReminderTypes) == -1) {
                                event += '<div style=""display: inline-block; max-width: 290px;width: 290px;vertical-align: middle"">';

                                event += '<div><b style=""white-space: nowrap;text-overflow: ellipsis;max-width: 310px;overflow: hidden;display: inline-block;"">' + htmlEncode(data.EventReminders[j].Event.Title) + '</b></div>';
                                event += '<div style=""max-width: 310px;"">' + (new moment(data.EventReminders[j].Event.Start).format(nextDateFormat) + (data.EventReminders[j].Event.IsAllDay ? (' (' + htmlEncode('");
                        // Event-info rows (no 0) show the start, the all-day label text and the
                        // summary, which is skipped when empty or null. They also show the change
                        // type, who made it, and when.
                        __w.Write(LS.Tr.Do("all day", LS.Tr.TranslationEncoding.HtmlEncode));
                        __w.Write(@"') + ')') : '')) + (data.EventReminders[j].Event.Summary != '' && data.EventReminders[j].Event.Summary != null ? (', ' + htmlEncode(data.EventReminders[j].Event.Summary)) : '') + '</div>';
                                event += '<div style=""max-width: 310px;white-space: normal""><b style=""color: #334499; font-weight: normal;"">';
                                event += htmlEncode(data.EventReminders[j].ReminderTypeString) + ' ' + htmlEncode('");
                        __w.Write(LS.Tr.Do("by", LS.Tr.TranslationEncoding.HtmlEncode));
                        // The change date is formatted with the same long date-time format used
                        // for timed events.
                        __w.Write(@"') + ' ' + htmlEncode(data.EventReminders[j].User.Name) + '.</b>&nbsp;';
                                event += '<b style=""color: #334499; font-weight: normal; font-size: 11px;"">@' + new moment(data.EventReminders[j].ChangeDate).format(""");
                        __w.Write(LS.User.Current().GetJMoment(LS.Enums.DateTimeFormats.DateTimeFormatLong, false, true, false));
                        __w.Write(@""") + '</b>';
                                event += '</div>';
                                event += '</div>';
                                if ($.inArray(5, data.EventReminders[j].ReminderTypes) == -1 && $.inArray(4, data.EventReminders[j].ReminderTypes) == -1) event += '</a>';
                                event += '<div style=""text-align: right; width: 70px; vertical-align: middle; display: inline-block"">';
                                event += '<b class=""btn checkevent"" style=""display:inline-block; margin-left: 10px;"" data-id=""' + data.EventReminders[j].Event.EventID + '"" data-info=""' + data.EventReminders[j].ReminderID + '"" title=""clear""><img alt="""" src=""");
                        // The tick button carries the event id and the reminder id. The checkevent
                        // handler posts both and removes every row with that event id.
                        __w.Write(LS.General.PathPrefix());
                        // Reminder rows (type 0) show the reminder date, and the due text turns
                        // red once the start has passed. They get snooze and dismiss controls
                        // instead of a tick.
                        __w.Write("images/tick.png\"/></b>';\n                                event += '</div>';\n\t\t                    } else\n\t\t                    {\n                                event += '<b style=\"white-space: nowrap;text-overflow: ellipsis;max-width: 300px;overflow: hidden;display: inline-block;\">' + htmlEncode(data.EventReminders[j].Event.Title) + '</b>';\n                                event += '<div style=\"max-width: 300px;\">' + (new moment(data.EventReminders[j].Date).format(nextDateFormat) + (data.EventReminders[j].Event.IsAllDay ? ' (' + htmlEncode('");
                        __w.Write(LS.Tr.Do("all day", LS.Tr.TranslationEncoding.HtmlEncode));
                        __w.Write(@"') + ')' : '')) + (data.EventReminders[j].Event.Summary != '' && data.EventReminders[j].Event.Summary != null ? (', ' + htmlEncode(data.EventReminders[j].Event.Summary)) : '') + '</div>';
                                event += '<div style=""max-width: 300px;' + (new moment(data.EventReminders[j].Event.Start) < new Date() ? 'color: red;' : '') + '"">' + data.EventReminders[j].DueString + '</div>';
                                if ($.inArray(5, data.EventReminders[j].ReminderTypes) == -1 && $.inArray(4, data.EventReminders[j].ReminderTypes) == -1) event += '</a>';
                                event += '<div ");
                        // The fixed 383 px width is written only when the modernized notifications
                        // UI is not active.
                        if (!ApplicationProperties.IsUiModernizationEnabled() || !Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled){
                            __w.Write("style=\"width: 383px;\"");
}
                        // Each snooze select is filled with a copy of the #snoozeselect options,
                        // so all reminders offer the same choices.
                        __w.Write(@">';
                                event += '<select class=""snoozeselect stylish"" style=""width: 175px; float: left;"">' + $('#snoozeselect').clone().html() + '</select>';
                                event += '<div style=""margin-left: 5px; float: left;"" href=""#"" rel=""' + data.EventReminders[j].Event.EventID + '"" class=""snoozeevent btn""><b style=""font-weight: normal;"">' + $('<div/>').text('");
                        __w.Write(LS.Tr.Do("Snooze", LS.Tr.TranslationEncoding.HtmlEncode));
                        __w.Write(@"').html() + '</b></div>';
                                event += '<div style=""text-align: right; width: 88px; float: right;"">';
                                event += '<div href=""#"" rel=""' + data.EventReminders[j].Event.EventID + '"" class=""dismissevent btn""><b style=""font-weight: normal;"">' + $('<div/>').text('");
                        __w.Write(LS.Tr.Do("Dismiss", LS.Tr.TranslationEncoding.HtmlEncode));
                        // Once a row is added, a reminder whose date has already passed loses its
                        // .removableoptgroup, and the following group's label is cleared. A badge
                        // and visible icon mean at least one row; an empty list gets a message
                        // row.
                        __w.Write(@"').html() + '</b></div>';
                                event += '</div>';
                                event += '</div>';
                            }
                            
                            event += '</td></tr>';
                            
                            $('#eventremindersdiv > div > table > tbody').append(event);
                            if (new moment(data.EventReminders[j].Date) < new moment()) {
                                $('#eventremindersdiv table tbody tr:last-child .removableoptgroup').next().attr('label', '');
                                $('#eventremindersdiv table tbody tr:last-child .removableoptgroup').remove();
                            }
                        }
                        $('#eventreminders span').html(data.EventReminders.length > 0 ? data.EventReminders.length : '');

                        if (data.EventReminders.length > 0) {
                            $('#eventreminders').css('visibility', '');
                        }
                        else {
                            $('#eventreminders span').css('display', 'none');
                            notificationsListDisplay();
                            $('#eventreminders tbody').append('<tr><td style=\""padding-left: 5px\"">No events</td></tr>');
                            eventsOpen = false;
                        }
                    }
                    ");
}
                    // The scan-server panel is rebuilt for agent or canconfigure requests.
                    if ((Request["agent"] == "1" || Request["canconfigure"] == "1")){
                        // Keeps the first paragraph of the panel and removes every other paragraph
                        // and article before rebuilding.
                        __w.Write(@"
                        /* scanserver errors */
                        $('#scanservernotificationsdiv p').not(':first-child').remove();
                        $('#scanservernotificationsdiv article').remove();
    
                        ");
                        // pingerdata is the UTF-8 bytes of a query-like string holding the license
                        // fields and the session's asset count, encoded as Base64. The result is
                        // written unchanged into tracking links.
                        System.Text.Encoding u8 = System.Text.Encoding.UTF8;
                        // Concatenation turns a null field, or a missing assetcount session entry,
                        // into an empty string.
                        byte[] bytes =u8.GetBytes("pid=" + license.OrderReference + "&email=" + license.Orderedby + "&licensetype=" + license.Edition + "&assetlimit=" + license.Assets + "&assetcount=" + LS.User.Current().SessionObjects["assetcount"]);
                        string pingerdata = System.Convert.ToBase64String(bytes);
                        // Enum.GetValues returns a plain Array, so Cast is needed before foreach
                        // can read the values as typed enum members.
                        var notificationCategories = Enum.GetValues(typeof(LS.Enums.Notification.Category)).Cast<LS.Enums.Notification.Category>();
                        var notificationCriticalities = Enum.GetValues(typeof(LS.Enums.Notification.Criticality)).Cast<LS.Enums.Notification.Criticality>();

                        // counter is declared once, before the unrolled category blocks, and
                        // totals the shown items across all of them.
                        __w.Write(@"
                            var counter = 0;
                            ");
                        // The C# loop unrolls: each category gets its own JavaScript block with
                        // its number written in. Adding an enum member therefore adds one block to
                        // the script.
                        foreach (var notificationCategory in notificationCategories){
                            // concat() copies the notification array before filtering. The filter
                            // keeps the entries whose Category equals this block's number.
                            __w.Write(@"
                                var scanServerNotificationsToHandle = data.ScanServerNotifications.concat().filter(function(x) {
                                    return x.Category === "); __w.Write(System.Web.HttpUtility.HtmlEncode (((int)notificationCategory)));
                            __w.Write(@"; 
                                });

                                var assetCount = data.AssetCount;
                                        
                                if((");
                            // A header paragraph is pushed only when this is category 3 and the
                            // asset limit is exceeded, or when the category has notifications.
                            __w.Write(System.Web.HttpUtility.HtmlEncode (((int)notificationCategory)));
                            __w.Write(@" === 3 && data.AboveAssetLimit) || scanServerNotificationsToHandle.length > 0) 
                                {
                                    var scanservernotificationstodisplay = [];
                                    scanservernotificationstodisplay.push(""<p style=\""background-color: #ffffff\"">");
                            // The category's description text is HTML-encoded before it is written
                            // as the header.
                            __w.Write(System.Web.HttpUtility.HtmlEncode (notificationCategory.GetDescription()));
                            __w.Write(@"</p>"");
                                }
        
                               if("); __w.Write(System.Web.HttpUtility.HtmlEncode (((int)notificationCategory))); __w.Write(@" === 3 && data.AboveAssetLimit)
                               {
                                    var href = 'https://ralvorix.example/upgradelicense/limit'; 

                                    if(data.Above10PercentOfAssetLimitMargin)
                                    { 
                                    href += 'exceeded';
                                    } else{
                                    href += 'reached';
                                    }
                                                    
                                    href += '?data="); __w.Write(System.Web.HttpUtility.HtmlEncode (pingerdata)); __w.Write(@"'; 

                                    scanservernotificationstodisplay.push(""<article style=\""overflow-y: auto; overflow-x: hidden;\"">"",
                                                                    ""<table style=\""border-collapse: collapse; width: 100%;\"">"",
                                                                    ""<tbody>"",
                                                                    ""<table id=\""aboveAssetLimitTable\"" style=\""background-color: #f2f2f2; width: 100%; border-spacing: 5px; border-collapse: separate\"">"",
                                                                    ""<tr>"",
                                                                    ""<td class=\""NotificationBorderError\"">"",
                                                                    ""<table style=\""width: 100%\"">"",
                                                                    ""<tr id=\""aboveassetlimitdetails\"">"",
                                                                    ""<td style=\""padding-top: 10px; padding-bottom: 10px\"">"",
                                                                    ""<img alt=\""\"" src=\""");
                            // For category 3 above the limit, the upgrade link ends in 'exceeded'
                            // when Above10PercentOfAssetLimitMargin is set and 'reached'
                            // otherwise. pingerdata is then appended as the data parameter. The
                            // block shows an error icon with these links.
                            __w.Write(LS.General.PathPrefix());
                            __w.Write(@"images/Error.png\"" width=\""30\"" height=\""30\"" />"",
                                                                    ""</td>"",
                                                                    ""<td style=\""vertical-align: middle;\"">"",
                                                                    ""<dl>"",
                                                                    ""<dd class=\""notificationTitle\"">"",
                                                                    ""<strong>Asset limit reached</strong>"",
                                                                    ""</dd>"",
                                                                    ""<dd class=\""notificationDescription\"">You\'ve reached your asset limit. To continue scanning, please upgrade your license.</dd>"",
                                                                    ""</dl>"",
                                                                    ""</td> "",
                                                                    ""<td>"",
                                                                    ""</td>"",
                                                                    ""</tr>"",
                                                                    ""<tr id=\""aboveassetlimitlinks\"">"",
                                                                    ""<td colspan=\""3\"">"",
                                                                    ""<table>"",
                                                                    ""<tr>"",
                                                                    ""<td>"",
                                                                    ""<table>"",
                                                                    ""<tr>"",
                                                                    ""<td><a href=\""");
                            __w.Write(LS.General.PathPrefix());
                            // Notifications are drawn in reverse, from the last index down to 0.
                            __w.Write(@"Configuration\"" target=\""_blank\"" class=\""btn\""><b>View license</b></a></td>"",
                                                                    ""<td><a href=\"""",
                                                                    href,
                                                                    ""\"" target=\""_blank\"" class=\""btn\""><b>Upgrade</b></a></td>"", 
                                                                    ""</tr>"",
                                                                    ""</table>"",
                                                                    ""</td>"",
                                                                    ""</tr>"",
                                                                    ""</table>"",
                                                                    ""</td>"",
                                                                    ""</tr>"",
                                                                    ""</table>"",
                                                                    ""</td>"",
                                                                    ""</tr>"",
                                                                    ""</table>"",
                                                                    ""</tbody>"",
                                                                    ""</table>"",
                                                                    ""</article>"");       
                            }
                                    
                            if(scanServerNotificationsToHandle.length > 0)
                            {
                                scanservernotificationstodisplay.push(""<article style=\""overflow-y: auto; overflow-x: hidden;\"">"",
                               ""<table style=\""border-collapse: collapse; width: 100%;\"">"",
                               ""<tbody>"");
        
                               for (var j = scanServerNotificationsToHandle.length - 1; j > -1; j--)  
                               {
                                    var notificationBorderClass = """";
                                    ");
                            // This C# loop also unrolls, into one if per criticality. A
                            // notification matches at most one value, so notificationBorderClass
                            // gets exactly one name, or stays empty when none matches.
                            foreach(var notificationCriticality in notificationCriticalities){
                                __w.Write("   \n                                            if(");
                                __w.Write(System.Web.HttpUtility.HtmlEncode (((int)notificationCriticality)));
                                __w.Write(@" === scanServerNotificationsToHandle[j].Criticality)
                                            {
                                            notificationBorderClass = ""NotificationBorder");
                                // The CSS class is NotificationBorder followed by the enum
                                // member's name. A member named Error would yield
                                // NotificationBorderError, the class the asset-limit block uses
                                // directly.
                                __w.Write(System.Web.HttpUtility.HtmlEncode (notificationCriticality));
                                __w.Write(@""";
                                            }
                                    ");
}
                            // Icon, Title and FullDescription go into the markup as received. A
                            // KbUrl gets a More info button, with ?data= and pingerdata added when
                            // Tracking is set. A MenuUrl gets a View config button. Both buttons
                            // are skipped for empty or null URLs.
                            __w.Write(@"

                                scanservernotificationstodisplay.push(""<table style=\""background-color: #f2f2f2; width: 100%; border-spacing: 5px; border-collapse: separate\"">"",
                                                                ""<tr>"",
                                                                ""<td class="",
                                                                notificationBorderClass,
                                                                "">"",
                                                                ""<table style=\""width: 100%\"">"",
                                                                ""<tr id=\""serverErrorDetails\"">"",
                                                                ""<td style=\""padding-top: 10px; padding-bottom: 10px\"">"",
                                                                ""<img alt=\""\"" src=\"""",
                                                                scanServerNotificationsToHandle[j].Icon,
                                                                ""\"" width=\""30\"" height=\""30\"" />"",
                                                                ""</td>"",
                                                                ""<td  style=\""vertical-align: middle;\"">"",
                                                                ""<dl>"",
                                                                ""<dd class=\""notificationTitle\"">"",
                                                                ""<strong>"",
                                                                scanServerNotificationsToHandle[j].Title,
                                                                ""</strong>"",
                                                                ""</dd>"",
                                                                ""<dd class=\""notificationDescription\"">"",
                                                                scanServerNotificationsToHandle[j].FullDescription,  
                                                                ""</dd>"",
                                                                ""</dl>"",
                                                                ""</td> "",
                                                                ""<td>"",
                                                                ""</td>"",
                                                                ""</tr>"",
                                                                ""<tr id=\""serverErrorLinks\"">"",
                                                                ""<td colspan=\""3\"">"",
                                                                ""<table>"",
                                                                ""<tr>"",
                                                                ""<td>"",
                                                                ""<table>"",
                                                                ""<tr>"");
                                    
                                if (scanServerNotificationsToHandle[j].KbUrl != """" && scanServerNotificationsToHandle[j].KbUrl != null)
                                {
                                    var href = scanServerNotificationsToHandle[j].KbUrl;
                                    if(scanServerNotificationsToHandle[j].Tracking)
                                    { 
                                        href += '?data="); __w.Write(System.Web.HttpUtility.HtmlEncode (pingerdata)); __w.Write(@"' ; 
                                    }
                                        scanservernotificationstodisplay.push(""<td><a href=\"""", href, ""\"" target=\""_blank\"" class=\""btn\""><b>More info</b></a></td>"");
                                    }

                                    if (scanServerNotificationsToHandle[j].MenuUrl != """" && scanServerNotificationsToHandle[j].MenuUrl != null)
                                    {
                                        scanservernotificationstodisplay.push(""<td><a href=\"""", scanServerNotificationsToHandle[j].MenuUrl, ""\"" target=\""_blank\"" class=\""btn\""><b>View config</b></a></td>"");
                                    } 
                                        scanservernotificationstodisplay.push(""</tr>"",
                                                                        ""</table>"",
                                                                        ""</td>"",
                                                                        ""</tr>"",
                                                                        ""</table>"",
                                                                        ""</td>"",
                                                                        ""</tr>"",
                                                                        ""</table>"",
                                                                        ""</td>"",
                                                                        ""</tr>"",
                                                                        ""</table>"");
                                }
                                scanservernotificationstodisplay.push(""</tbody>"",
                                                               ""</table>"",
                                                               ""</article>"");
                            }
                                    
                            if(");
                            __w.Write(System.Web.HttpUtility.HtmlEncode (((int)notificationCategory)));
                            // Category 4 with a cloud config whose first entry has a listed Status
                            // gets a configuration error block, showing the FeedbackMessage
                            // without its "ERROR: " prefix. This assigns a new array, so anything
                            // pushed earlier for this category is replaced.
                            __w.Write(@" === 4 && data.DsCloudConfig != null && data.DsCloudConfig.length > 0 && data.DsCloudConfig[0] != null && CloudConfigurationErrorStatuses.includes(data.DsCloudConfig[0][""Status""]))
                               {
                                    var scanservernotificationstodisplay = [];
                                    scanservernotificationstodisplay.push(""<p id=\""cloudConfigErrorNotificationHeader\"" style=\""background-color: #ffffff\"">"); __w.Write(System.Web.HttpUtility.HtmlEncode (notificationCategory.GetDescription())); __w.Write(@"</p>"",
                                                                    ""<article style=\""overflow-y: auto; overflow-x: hidden;\"">"",
                                                                    ""<table style=\""border-collapse: collapse; width: 100%;\"">"",
                                                                    ""<tbody>"",
                                                                    ""<table style=\""background-color: #f2f2f2; width: 100%; border-spacing: 5px; border-collapse: separate\"">"",
                                                                    ""<tr>"",
                                                                    ""<td class=\""NotificationBorderError\"">"",
                                                                    ""<table style=\""width: 100%\"">"",
                                                                    ""<tr id=\""cloudConfigErrorDetails\"">"",
                                                                    ""<td style=\""padding-top: 10px; padding-bottom: 10px\"">"",
                                                                    ""<img alt=\""\"" src=\""");
                            __w.Write(LS.General.PathPrefix());
                            // Uses the same error icon as the asset-limit block.
                            __w.Write(@"images/Error.png\"" width=\""30\"" height=\""30\"" />"",
                                                                    ""</td>"",
                                                                    ""<td style=\""vertical-align: middle;\"">"",
                                                                    ""<dl>"",
                                                                    ""<dd class=\""notificationTitle\"">"",
                                                                    ""<strong>Configuration Error</strong>"",
                                                                    ""</dd>"",
                                                                    ""<dd class=\""notificationDescription\"">"",
                                                                    data.DsCloudConfig[0][""FeedbackMessage""].replace(""ERROR: "", """"),
                                                                    ""</dd>"",
                                                                    ""</dl>"",
                                                                    ""</td> "",
                                                                    ""<td>"",
                                                                    ""</td>"",
                                                                    ""</tr>"",
                                                                    ""<tr id=\""cloudConfigErrorLinks\"">"",
                                                                    ""<td colspan=\""3\"">"",
                                                                    ""<table>"",
                                                                    ""<tr>"",
                                                                    ""<td>"",
                                                                    ""<table>"",
                                                                    ""<tr>"",
                                                                    ""<td><a href=\""");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write(@"Configuration/");
                            // The enum member is written by its name, HTML-encoded, as the last
                            // part of the Configuration path.
                            __w.Write(System.Web.HttpUtility.HtmlEncode (LS.Enums.Configuration.LinkWithCloudSite));
                            __w.Write(@"\"" target=\""_blank\"" class=\""btn\""><b>View config</b></a></td>"",
                                                                    ""</tr>"",
                                                                    ""</table>"",
                                                                    ""</td>"",
                                                                    ""</tr>"",
                                                                    ""</table>"",
                                                                    ""</td>"",
                                                                    ""</tr>"",
                                                                    ""</table>"",
                                                                    ""</td>"",
                                                                    ""</tr>"",
                                                                    ""</table>"",
                                                                    ""</tbody>"",
                                                                    ""</table>"",
                                                                    ""</article>"");    
                            }

                            if((");
                            __w.Write(System.Web.HttpUtility.HtmlEncode (((int)notificationCategory)));
                            // The append condition is the union of the three conditions above, so
                            // the array is added to the panel only when this category pushed
                            // something.
                            __w.Write(@" === 3 && data.AboveAssetLimit) || scanServerNotificationsToHandle.length > 0
                                || ("); __w.Write(System.Web.HttpUtility.HtmlEncode (((int)notificationCategory))); __w.Write(@" === 4 && data.DsCloudConfig != null && data.DsCloudConfig.length > 0 && data.DsCloudConfig[0] != null && CloudConfigurationErrorStatuses.includes(data.DsCloudConfig[0][""Status""]))) 
                            {
                                $('#scanservernotificationsdiv').append(scanservernotificationstodisplay.join(""""));
            
                                if((");
                            __w.Write(System.Web.HttpUtility.HtmlEncode (((int)notificationCategory)));
                            // The asset-limit and cloud-config cases each add one to counter, and
                            // each listed notification adds one more. Example: limit exceeded plus
                            // two notifications gives 3.
                            __w.Write(@" === 3 && data.AboveAssetLimit) || ("); __w.Write(System.Web.HttpUtility.HtmlEncode (((int)notificationCategory))); __w.Write(@" === 4 && data.DsCloudConfig != null && data.DsCloudConfig.length > 0 && data.DsCloudConfig[0] != null && CloudConfigurationErrorStatuses.includes(data.DsCloudConfig[0][""Status""])))
                                {
                                    counter++;
                                }
            
                                if(scanServerNotificationsToHandle.length > 0) 
                                {
                                    counter += scanServerNotificationsToHandle.length;
                                }
                            }
                        ");
}
                        // The count is written into the second child of the first child of
                        // #scanservernotifications. The icon stays visible while there are
                        // notifications, error tables or cloud config entries, or while the asset
                        // limit is exceeded. With no notifications, only the license and
                        // cloud-config headers stay visible.
                        __w.Write(@"

                        if(document.getElementById('scanservernotifications') != null)
                        {
                            document.getElementById('scanservernotifications').children[0].children[1].innerHTML = counter;
                        }

                        if(data.ScanServerNotifications.length > 0 || $('table#licenseErrorNotification').length > 0 || $('table#cloudConfigErrorNotification').length > 0 || data.AboveAssetLimit  || data.DsCloudConfig.length > 0) 
                        {
                            $('#scanservernotifications').css('display', 'inline-block');
                        }
                        else 
                        {
                            $('#scanservernotifications').css('display', 'none');
                        }
                        if(data.ScanServerNotifications.length > 0) 
                        {
                            $('#scanservernotifications p').show();
                        }
                        else 
                        {
                            $('#scanservernotifications p:not(#licenseErrorNotificationHeader):not(#cloudConfigErrorNotificationHeader)').hide();
                        }
                        var userwidth = $('#userdetails').prev().width();
                    ");
}
                    // This closes the RefreshCache callback. The building-index markers are
                    // updated for every role that reaches this branch, and the dropdowns are
                    // repositioned after each refresh.
                    __w.Write(@"

                    if (data.BuildingIndex) 
                    {
                        $('.buildingindex').show();
                    }
                    else 
                    {
                        $('.buildingindex').hide();
                    }

                    notificationsListDisplay();
            });
            ");
}
            }
            else{
                // Requests without agent or canconfigure get a heartbeat that only keeps the
                // session alive.
                __w.Write("\n                $.get('");
                __w.Write(LS.General.PathPrefix());
                __w.Write("helpdesk/SessionHeartbeat.ashx');\n            ");
}
            __w.Write(@"
        }
        else $.get('");
            // An inactive tab sends only the session heartbeat, so hidden tabs do no list
            // rebuilding.
            __w.Write(LS.General.PathPrefix());
            __w.Write("helpdesk/SessionHeartbeat.ashx');\n}\n\n");
            // Dropdown toggles, event actions and the clear handlers are emitted only when the
            // modernized notifications UI is off.
            if ((!ApplicationProperties.IsUiModernizationEnabled() || !Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)){
                // Clicking an icon toggles the div whose id is the parent's id plus 'div'. Opening
                // sets eventsOpen and blanks the badge. It caps height at min(window,500)-10 and
                // the inner list at min(window,470)-40; a 400 px window gives 390 and 360. A click
                // outside each area, and outside .stoppropagation, closes it. Closing the event
                // list clears eventsOpen.
                __w.Write(@"                                      
	$(document).on('click', '#notifications > a, #scanservernotifications > a, #unassignedtickets > a, #eventreminders > a, #licensewarnings > a', function(e) {
        e.preventDefault();
        var id = '#' + $(this).parent().attr('id') + 'div';
        if($(this).parent().find(id).css('display') == 'none') {
            eventsOpen = true;
            $(this).parent().find(id).show();
            $(id + ' span').html('');
            $(id).css('max-height', ($(window).height() > 500 ? 500 : $(window).height()) - 10 + 'px');
            $(id + ' > div').css('max-height', ($(window).height() > 470 ? 470 : $(window).height()) - 40 + 'px');
            if(id == '#notificationsdiv') $.post('");
                __w.Write(LS.General.PathPrefix());
                // Opening the notification list posts notificationschecked. Hovering a tick scales
                // it to 1.1, and clicks in the first column do not reach the row's link.
                __w.Write(@"helpdesk/helpdeskactions.aspx?action=notificationschecked');
        }
        else {
            eventsOpen = false;
            $(this).parent().find(id).hide();
        }
    });
    
    $(document).on('click', function(e) {
        if ($(e.target).parents(""#notifications"").length == 0 && $(e.target).parents("".stoppropagation"").length == 0) $('#notificationsdiv').hide();
        if ($(e.target).parents(""#unassignedtickets"").length == 0 && $(e.target).parents("".stoppropagation"").length == 0) $('#unassignedticketsdiv').hide();
        if ($(e.target).parents(""#eventreminders"").length == 0 && $(e.target).parents("".stoppropagation"").length == 0) {
            eventsOpen = false;
            $('#eventremindersdiv').hide();
        }
        if ($(e.target).parents(""#scanservernotifications"").length == 0 && $(e.target).parents("".stoppropagation"").length == 0) $('#scanservernotifications div').hide();
        if ($(e.target).parents(""#licensewarnings"").length == 0 && $(e.target).parents("".stoppropagation"").length == 0) $('#licensewarnings > div').hide();
    });

    $(document).on('mouseover', '.notificationcheck', function(e) {
        $(this).css({ '-ms-transform': 'scale(1.1,1.1)', '-webkit-transform': 'scale(1.1,1.1)', 'transform': 'scale(1.1,1.1)' });
    });
    $(document).on('mouseout', '.notificationcheck', function(e) {
        $(this).css({ '-ms-transform': 'scale(1,1)', '-webkit-transform': 'scale(1,1)', 'transform': 'scale(1,1)' });
    });

    $(document).on('click', '#notificationsdiv table tr td:nth-child(1)', function(e) {
        e.stopPropagation();
    });
    $(document).on('click', '.notificationcheck', function(e) {
        e.preventDefault();
        e.stopPropagation();
        var element = $(this);
        var id = '';
        element.parent().parent().find('.notificationhistoryid').each(function() {
            if (id != '') id += ',';
            id += $(this).html();
        });
        element.parent().parent().remove();
        $('#hvr').remove();
        $('#load').hide();          //remove hover info
        
        $.post('");
                __w.Write(LS.General.PathPrefix());
                // Clearing a row collects its history ids, removes the row and any hover info, and
                // then posts. On success, AddedRows[0] becomes the new count; zero or less hides
                // both the badge and the list.
                __w.Write(@"helpdesk/HelpdeskActions2.aspx?action=checknotification', { id: id }, function(data) {
            data = JSON.parse(data);
            if (!data.Error) {
                var notificationCount  = data.AddedRows[0];
                $('#notifications span').html(notificationCount > 0 ? notificationCount : '');
                if(notificationCount <= 0) {
                    $('#notifications span').hide();
                    $('#notificationsdiv').hide();
                }
                $('#notifications > a img').attr('src', '");
                __w.Write(LS.General.PathPrefix());
                // The same count is also written into the span just before #notificationsdiv, so
                // both places show the same number.
                __w.Write(@"images/notification.png');
                $('#notificationsdiv').prev().find('span').html(notificationCount);
            }

        });
    });

    $(document).on('click', '.snoozeevent', function(e) {
        e.preventDefault();
        e.stopPropagation();
        var id = $(this).attr('rel');
        var min = $(this).prev().val();
        $('.snoozeevent[rel=""' + id + '""]').closest('tr').remove();
        $('#load').hide();              //remove hover info
        setEventsAmount();
        $.post('");
                __w.Write(LS.General.PathPrefix());
                // Snooze reads the minutes from the select right before the button. It removes
                // every row for that event before posting, and the badge is recounted at once.
                __w.Write(@"helpdesk/HelpdeskActions2.aspx?action=snoozeevent', {eid:id, min:min});
        return false;
    });

    $(document).on('click', '.dismissevent', function(e) {
        e.preventDefault();
        e.stopPropagation();
        var id = $(this).attr('rel');
        $('.dismissevent[rel=""' + id + '""]').closest('tr').remove();
        $('#load').hide();              //remove hover info
        $.post('");
                __w.Write(LS.General.PathPrefix());
                // Dismiss removes the rows and posts without waiting for a reply, then recounts
                // the badge.
                __w.Write(@"helpdesk/HelpdeskActions.aspx?action=dismissevent', {eid:id});
        setEventsAmount();
        return false;
    });

     $(document).on('click', '#eventremindersdiv select', function(e) {
         e.stopPropagation();
         e.preventDefault();
    });

    function setEventsAmount() {
        $('#eventreminders span').html($('#eventremindersdiv > div > table > tbody > tr').length > 0 ? $('#eventremindersdiv > div > table > tbody > tr').length : '');
        if($('#eventremindersdiv > div > table > tbody > tr:not(#noEventsRow)').length > 0) $('#eventreminders').css('visibility', '');
        else {
            $('#eventreminders span').css('display', 'none');
        
            ");
                // setEventsAmount counts every row, including #noEventsRow, for the badge text,
                // but excludes that row when deciding visibility. The modernized UI then shows
                // #noEventsRow and hides the list.
                if ((ApplicationProperties.IsUiModernizationEnabled() && Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)){
                    __w.Write(@"
                $('#noEventsRow').show();
                $('#eventremindersdiv').hide();
            ");
} else{
                    // The legacy UI appends a new 'No events' row instead.
                    __w.Write("\n                $('#eventreminders tbody').append('<tr><td style=\\\"padding-left: 5px\\\">No events</td></tr>');\n            ");
}
                // notificationsListDisplay sets each dropdown arrow's right edge to the window
                // width minus the item's left offset, minus 17 or 22. Example: window 1280, item
                // left 1000, legacy: 1280-1000-22 = 258 px. parseInt stops at the trailing space
                // after the number.
                __w.Write(@"
            notificationsListDisplay();
        }
    }

    function notificationsListDisplay() {
        $('#menunotifications > div').each(function() {
            $(this).find('.rightmenuitemarrow').css({'right' : (parseInt($(window).width()) - parseInt($(this).offset().left)) - parseInt('");
                __w.Write(System.Web.HttpUtility.HtmlEncode((ApplicationProperties.IsUiModernizationEnabled() ? 17 : 22)));
                __w.Write(@" ') + 'px'});
            $(this).find('> div').css({'right' : '");
                // Each dropdown panel is placed 60 px from the right in the modernized UI and 130
                // px otherwise.
                __w.Write(System.Web.HttpUtility.HtmlEncode((ApplicationProperties.IsUiModernizationEnabled() ? 60 : 130)));
                __w.Write(@"px'});
        });
    }
     
    $(document).on('click', '#clearallnotifications', function(e) {
        e.preventDefault();
        var ids = new Array();       
        $(""#notificationsdiv table tr:not(#noNotificationsRow)"").each(function(){ids.push($(this).find("".notificationhistoryid"").text());});
        $.post('");
                __w.Write(LS.General.PathPrefix());
                // Clear all posts every history id except the placeholder row. After the reply,
                // the rows are removed and the badge is reduced by the number cleared; zero or
                // less calls disableNotifications. heartbeat then runs to refresh the lists.
                __w.Write(@"helpdesk/HelpdeskActions2.aspx?action=clearallnotifications', {ids: ids.join()}, function(){
                $('#notificationsdiv tr:not(#noNotificationsRow)').remove();
                var count = parseInt($('#notifications span').text());
                if(count - ids.length <= 0){
                    disableNotifications();
                }else{
                    $('#notifications span').text(count - ids.length);
                }
                heartbeat();                            
        });
    });

    function disableNotifications() {
        $('#notifications span').hide();
        ");
                // With the notifications UI on, disableNotifications shows the existing empty row
                // instead of adding one.
                if ((ApplicationProperties.IsUiModernizationEnabled() && Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)){
                    __w.Write(@"
            $('#noNotificationsRow').show();
        ");
} else{
                    // The legacy UI appends a new empty-list row.
                    __w.Write("\n            $('#notificationsdiv table tbody').append('<tr><td style=\"padding-left:5px\"><div>");
                    __w.Write(LS.Tr.Do("No notifications", LS.Tr.TranslationEncoding.HtmlEncode));
                    __w.Write(".</div><\\/td><\\/tr>');\n        ");
}
                // checkevent posts the event and reminder ids, removes every row with that event
                // id, and recounts the badge.
                __w.Write(@"
        notificationsListDisplay();
    }
     
    $(document).on('click', '.checkevent', function(e) {
        e.preventDefault();
        e.stopPropagation();
        var id = $(this).attr('data-id');
        var info = $(this).attr('data-info'); 
        $.post('");
                __w.Write(LS.General.PathPrefix());
                __w.Write(@"helpdesk/HelpdeskActions2.aspx?action=checkevent', {eid:id, iid:info});
        $('.checkevent[data-id=""' + id + '""]').parents("".eventRow"").remove();
        $('#hvr').remove();
        $('#load').hide();              //remove hover info
        setEventsAmount();
    });
");
}
            // In ticket search, '#' followed by a number jumps straight to that ticket: '#123'
            // opens tid=123. Otherwise, more than two characters after removing % and * opens the
            // list search; the text is HTML-escaped, then URI-encoded. Anything shorter shows an
            // error that fades over 5 s.
            __w.Write(@"
    
$(document).on('click', '#ticketsearchbtninmenu', function(e) {
    e.preventDefault();
    performTicketSearch();
});
    
$(document).on('keypress', '#ticketsearchinmenu', function(e) {
    if (e.which == 13) {
        e.preventDefault();
        performTicketSearch();
    }
});

function performTicketSearch() {
    if($('#ticketsearchinmenu').val()[0] == '#' && $.isNumeric($('#ticketsearchinmenu').val().substring(1, $('#ticketsearchinmenu').val().length))) {
        var srchlnk = '");
            __w.Write(LS.General.PathPrefix());
            __w.Write(@"helpdesk/ticket.aspx?tid=' + $('#ticketsearchinmenu').val().substring(1, $('#ticketsearchinmenu').val().length);
        window.location = srchlnk;
    }
    else if($('#ticketsearchinmenu').val().replace(/[%*]/g,'').length > 2) {
        var srchlnk = '");
            __w.Write(LS.General.PathPrefix());
            // Example: 'ab*' has only two characters left after % and * are removed, so it shows
            // the error instead.
            __w.Write(@"helpdesk/Tickets.aspx?srch=' + encodeURIComponent($('<div/>').text($('#ticketsearchinmenu').val()).html());
        window.location = srchlnk;
    }
    else {
        if ($('#ticketsearchinmenu').val().length > 0) {
            $('#ticketsearcherrinmenu').text('");
            __w.Write(LS.Tr.Do("Not enough characters", LS.Tr.TranslationEncoding.HtmlEncode));
            // The error text is 'Empty' when the field is blank and 'Not enough characters'
            // otherwise.
            __w.Write(@"!');
        } else {
            $('#ticketsearcherrinmenu').text('");
            __w.Write(LS.Tr.Do("Empty", LS.Tr.TranslationEncoding.HtmlEncode));
            // Knowledge base search needs at least three characters. Otherwise it shows a message
            // that fades over 5 s.
            __w.Write(@"!');
        }
        $('#ticketsearcherrinmenu').show();
        $('#ticketsearcherrinmenu').fadeOut(5000, function () {$('#ticketsearcherrinmenu').hide();});
    }
}
    
$(document).on('click', '#kbsearchinmenubtn', function (e) {
    e.preventDefault();
    doKBSearch();
});
$(document).on('keypress', '#kbsearchinmenu', function(e) {
    if (e.which == 13) {
        e.preventDefault();
        doKBSearch();
    }
}); 
function doKBSearch() {
    if($('#kbsearchinmenu').val().length < 3) {
        $('#kbsearchinmenuerr').html('3-letter minimum');
        $('#kbsearchinmenuerr').show();
        $('#kbsearchinmenuerr').fadeOut(5000, function () {$('#kbsearchinmenuerr').hide();});
    }
    else {
        $('#kbsearchinmenuerr').html('<img alt="""" src=""");
            __w.Write(LS.General.PathPrefix());
            // A spinner is shown while the search text is posted. The page moves to the results
            // only after the server accepts it; a failure shows the response text in an alert.
            __w.Write(@"img/spinnerSmall.gif""/>');
        $('#kbsearchinmenuerr').show();
        $.post('");
            __w.Write(LS.General.PathPrefix());
            // The search text is HTML-escaped and URI-encoded in the browser before it is posted.
            __w.Write(@"Knowledgebase/KnowledgebasePageActions.aspx?action=setkbsearch', 
        {
            search: encodeURIComponent($('<div/>').text($('#kbsearchinmenu').val()).html())
        }).done( function(msg) { 
                window.location = '");
            __w.Write(LS.General.PathPrefix());
            // Holding the pointer in the menu band (y 40 to 70) within 35 px of the left edge, or
            // 30 px of the right, scrolls the top menu by 3 px every 45 ms, about 67 px per
            // second. It stops at the end of the menu, while a mouse button is down, or when the
            // pointer leaves. Dragging buttons and images is blocked, and hovering KB links
            // enlarges their dots from 7 to 9 px.
            __w.Write(@"Knowledgebase/Default.aspx?srch=1';
        }).fail( function(xhr, textStatus, errorThrown) {
            CustomAlert(xhr.responseText, 'Error', 'error');
        });
    }
}
    
var down = false;
$(document).mousedown(function() {
    down = true;
}).mouseup(function() {
    down = false;  
});
$(document).mousemove(function(e){
    if(down) menuscroll = 0;
    else if(e.pageX < 35 && e.pageY > 40 && e.pageY < 70) menuscroll = -1;
    else if($(window).width() > e.pageX && ($(window).width() - e.pageX) < 30 && e.pageY > 40 && e.pageY < 70) menuscroll = 1;
    else menuscroll = 0;
    if(menuscroll == 1 || menuscroll == -1) movemenu();
});
$('#mainlsmenu').mouseout(function() {
    menuscroll = 0;
});
            
function movemenu() {
    $('.menubox').hide();
    if(menuscroll == 1 && $('#mainlsmenu li:last').offset().left + $('#mainlsmenu li:last').width() > $(window).width()) {
        $('#mainlsmenu').css('margin-left', parseInt($('#mainlsmenu').css('margin-left')) - 3 + 'px');
    }
    else if(menuscroll == -1 && $('#mainlsmenu li:first-child').offset().left < 0) {
        $('#mainlsmenu').css('margin-left', parseInt($('#mainlsmenu').css('margin-left')) + 3 + 'px');
    }
    if(menuscroll == 1 || menuscroll == -1) setTimeout(movemenu, 45);
}

$(document).on('dragstart', '.btn, img:not(.ui-draggable):not(.draggable), .nextbtn, .prevbtn', function() {
    return false;
});

$(document).on('mouseover', '#kbmenutbl a', function() {
    $(this).parent().parent().find('.kbmenudot').css({ 'width': '9px', 'height': '9px' });
});
$(document).on('mouseout', '#kbmenutbl a', function() {
    $(this).parent().parent().find('.kbmenudot').css({ 'width': '7px', 'height': '7px' });
});
                        
$(document).on('mouseenter', '#cloudTab', function(e) {
    $(""#cloudTab"").css(""background-color"", ""rgb(51, 51, 51)"").css(""display"", ""block"").css(""position"", ""relative"");
});
$(document).on('mouseleave', '#cloudTab', function(e) {
    $(""#cloudTab"").css(""background-color"", ""inherit"").css(""display"", ""inherit"").css(""position"", ""inherit"");
});

");
            // The side flyouts are emitted only for the legacy UI when servers parses above 1.
            // Convert.ToInt32 turns a missing value into 0, and a non-numeric value throws
            // FormatException.
            if ((!ApplicationProperties.IsUiModernizationEnabled() && Convert.ToInt32(Request["servers"]) > 1)){
                // Each flyout opens just right of its item: item right edge plus 12 px, or plus 5
                // px for scanning items, at item top minus 6 minus scrollTop. If it would pass the
                // window edge, it moves left to item left minus total table width minus 5, and its
                // arrow div is hidden. Leaving starts a 200 or 100 ms hide that parks it at
                // -999px; entering the flyout cancels the hide and keeps the parent menubox open.
                // The email alerts flyout is raised by its own height minus 20, so it opens
                // upward.
                __w.Write(@"
        $(document).on('mouseenter', '.serverlogmenuitem', function(e) {
            clearTimeout(window.serverlogtimeout);
            var left = $(this).offset().left + $(this).width() + 12;
            var top = $(this).offset().top - 6 - $(window).scrollTop();
            $('#serverlogstbl').css({ 'left': left + 'px', 'top': top + 'px' });
            $('#serveroptionstbl').hide();
            $('#serverlogstbl').show();
            $('#serverlogstbl').removeClass();
            var fullwidth = 0;
            $('#serverlogstbl table').each(function() {
                fullwidth += parseInt($(this).width());
            });
            if (left + fullwidth + 5 > $(window).width()) {
                $('#serverlogstbl').css({ 'left': ($(this).offset().left - fullwidth - 5) + 'px' });
                $('#serverlogstbl').addClass('serverlogstblleft');
                $('#serverlogstbl div').hide();
            } else {
                $('#serverlogstbl').addClass('serverlogstblright');
                $('#serverlogstbl div').show();
            }
        });
        $(document).on('mouseleave', '.serverlogmenuitem', function(e) {
            window.serverlogtimeout = setTimeout(function() {
                $('#serverlogstbl').hide();
                $('#serverlogstbl').css('left', '-999px');
            }, 200);
        });
        $(document).on('mouseenter', '#serverlogstbl', function(e) {
            clearTimeout(window.serverlogtimeout);
            $(""#configmenubox"").show();
            $(""#configMenuItem"").find("".wspan"").css(""background-color"", ""rgb(51, 51, 51)"").css(""display"", ""block"").css(""position"", ""relative"");
        });
        $(document).on('mouseleave', '#serverlogstbl', function(e) {
                $('#serverlogstbl').hide();
                $('#serverlogstbl').css('left', '-999px');
                $(""#configmenubox"").hide();
                $(""#configMenuItem"").find("".wspan"").css(""background-color"", ""inherit"").css(""display"", ""inherit"").css(""position"", ""inherit"");
        });


        $(document).on('mouseenter', '.serveroptionsmenuitem', function(e) {
            clearTimeout(window.serveroptionstimeout);
            var left = $(this).offset().left + $(this).width() + 12;
            var top = $(this).offset().top - 6 - $(window).scrollTop();
            $('#serveroptionstbl').css({ 'left': left + 'px', 'top': top + 'px' });
            $('#serverlogstbl').hide();
            $('#serveroptionstbl').show();
            $('#serveroptionstbl').removeClass();
            var fullwidth = 0;
            $('#serveroptionstbl table').each(function() {
                fullwidth += parseInt($(this).width());
            });
            if (left + fullwidth + 5 > $(window).width()) {
                $('#serveroptionstbl').css({ 'left': ($(this).offset().left - fullwidth - 5) + 'px' });
                $('#serveroptionstbl').addClass('serverlogstblleft');
                $('#serveroptionstbl div').hide();
            } else {
                $('#serveroptionstbl').addClass('serverlogstblright');
                $('#serveroptionstbl div').show();
            }
        });
        $(document).on('mouseleave', '.serveroptionsmenuitem', function(e) {
            window.serveroptionstimeout = setTimeout(function() {
                $('#serveroptionstbl').hide();
                $('#serveroptionstbl').css('left', '-999px');
            }, 100);
        });
        $(document).on('mouseenter', '#serveroptionstbl', function(e) {
            clearTimeout(window.serveroptionstimeout);
            $(""#configmenubox"").show();
            $(""#configMenuItem"").find("".wspan"").css(""background-color"", ""rgb(51, 51, 51)"").css(""display"", ""block"").css(""position"", ""relative"");
        });
        $(document).on('mouseleave', '#serveroptionstbl', function(e) {
                $('#serveroptionstbl').hide();
                $('#serveroptionstbl').css('left', '-999px');
                $(""#configmenubox"").hide();
                $(""#configMenuItem"").find("".wspan"").css(""background-color"", ""inherit"").css(""display"", ""inherit"").css(""position"", ""inherit"");
        });
         
                                    

        $(document).on('mouseenter', '.scanningtargetsmenuitem', function(e) {
            clearTimeout(window.scanningtargetstimeout);
            var left = $(this).offset().left + $(this).width() + 5;
            var top = $(this).offset().top - 6 - $(window).scrollTop();
            $('#scanningtargetstbl').css({ 'left': left + 'px', 'top': top + 'px' });
            $('#scanningtargetstbl').show();
            $('#scanningtargetstbl').removeClass();
            var fullwidth = 0;
            $('#scanningtargetstbl table').each(function() {
                fullwidth += parseInt($(this).width());
            });
            if (left + fullwidth + 5 > $(window).width()) {
                $('#scanningtargetstbl').css({ 'left': ($(this).offset().left - fullwidth - 5) + 'px' });
                $('#scanningtargetstbl').addClass('serverlogstblleft');
                $('#scanningtargetstbl div').hide();
            } else {
                $('#scanningtargetstbl').addClass('serverlogstblright');
                $('#scanningtargetstbl div').show();
            }
        });
        $(document).on('mouseleave', '.scanningtargetsmenuitem', function(e) {
            window.scanningtargetstimeout = setTimeout(function() {
                $('#scanningtargetstbl').hide();
                $('#scanningtargetstbl').css('left', '-999px');
            }, 100);
        });
                                    
         $(document).on('mouseenter', '#scanningtargetstbl', function(e) {
            clearTimeout(window.scanningtargetstimeout);
            $(""#scanningmenubox"").show();
            $(""#scanningMenuItem"").find("".wspan"").css(""background-color"", ""rgb(51, 51, 51)"").css(""display"", ""block"").css(""position"", ""relative"");
        });
        $(document).on('mouseleave', '#scanningtargetstbl', function(e) {
                $('#scanningtargetstbl').hide();
                $('#scanningtargetstbl').css('left', '-999px');
                $(""#scanningmenubox"").hide();
                $(""#scanningMenuItem"").find("".wspan"").css(""background-color"", ""inherit"").css(""display"", ""inherit"").css(""position"", ""inherit"");
        });
    
    
    
    
        $(document).on('mouseenter', '.assetradarmenuitem', function(e) {
            clearTimeout(window.assetradartimeout);
            var left = $(this).offset().left + $(this).width() + 5;
            var top = $(this).offset().top - 6 - $(window).scrollTop();
            $('#assetradartbl').css({ 'left': left + 'px', 'top': top + 'px' });
            $('#assetradartbl').css({ 'left': left + 'px', 'top': top + 'px' });
            $('#assetradartbl').show();
            $('#assetradartbl').removeClass();
            var fullwidth = 0;
            $('#assetradartbl table').each(function() {
                fullwidth += parseInt($(this).width());
            });
            if (left + fullwidth + 5 > $(window).width()) {
                $('#assetradartbl').css({ 'left': ($(this).offset().left - fullwidth - 5) + 'px' });
                $('#assetradartbl').addClass('serverlogstblleft');
                $('#assetradartbl div').hide();
            } else {
                $('#assetradartbl').addClass('serverlogstblright');
                $('#assetradartbl div').show();
            }
        });
        $(document).on('mouseleave', '.assetradarmenuitem', function(e) {
            window.assetradartimeout = setTimeout(function() {
                $('#assetradartbl').hide();
                $('#assetradartbl').css('left', '-999px');
            }, 100);
        });
    
        $(document).on('mouseenter', '.assetradarlogmenuitem', function(e) {
            clearTimeout(window.assetradarlogtimeout);
            var left = $(this).offset().left + $(this).width() + 5;
            var top = $(this).offset().top - 6 - $(window).scrollTop();
            $('#assetradarlogtbl').css({ 'left': left + 'px', 'top': top + 'px' });
            $('#assetradarlogtbl').css({ 'left': left + 'px', 'top': top + 'px' });
            $('#assetradarlogtbl').show();
            $('#assetradarlogtbl').removeClass();
            var fullwidth = 0;
            $('#assetradarlogtbl table').each(function() {
                fullwidth += parseInt($(this).width());
            });
            if (left + fullwidth + 5 > $(window).width()) {
                $('#assetradarlogtbl').css({ 'left': ($(this).offset().left - fullwidth - 5) + 'px' });
                $('#assetradarlogtbl').addClass('serverlogstblleft');
                $('#assetradarlogtbl div').hide();
            } else {
                $('#assetradarlogtbl').addClass('serverlogstblright');
                $('#assetradarlogtbl div').show();
            }
        });
        $(document).on('mouseleave', '.assetradarlogmenuitem', function(e) {
            window.assetradarlogtimeout = setTimeout(function() {
                $('#assetradarlogtbl').hide();
                $('#assetradarlogtbl').css('left', '-999px');
            }, 100);
        });
                                    
         $(document).on('mouseenter', '#assetradartbl', function(e) {
            clearTimeout(window.assetradartimeout);
            $(""#scanningmenubox"").show();
            $(""#scanningMenuItem"").find("".wspan"").css(""background-color"", ""rgb(51, 51, 51)"").css(""display"", ""block"").css(""position"", ""relative"");
        });
        $(document).on('mouseleave', '#assetradartbl', function(e) {
            $('#assetradartbl').hide();
            $('#assetradartbl').css('left', '-999px');
            $(""#scanningmenubox"").hide();
            $(""#scanningMenuItem"").find("".wspan"").css(""background-color"", ""inherit"").css(""display"", ""inherit"").css(""position"", ""inherit"");
        });    
                                    
         $(document).on('mouseenter', '#assetradarlogtbl', function(e) {
            clearTimeout(window.assetradarlogtimeout);
            $(""#scanningmenubox"").show();
            $(""#scanningMenuItem"").find("".wspan"").css(""background-color"", ""rgb(51, 51, 51)"").css(""display"", ""block"").css(""position"", ""relative"");
        });
        $(document).on('mouseleave', '#assetradarlogtbl', function(e) {
            $('#assetradarlogtbl').hide();
            $('#assetradarlogtbl').css('left', '-999px');
            $(""#scanningmenubox"").hide();
            $(""#scanningMenuItem"").find("".wspan"").css(""background-color"", ""inherit"").css(""display"", ""inherit"").css(""position"", ""inherit"");
        });    


        
        
        $(document).on('mouseenter', '.Emailalertsmenuitem', function(e) {
            clearTimeout(window.Emailalertstimeout);
            var left = $(this).offset().left + $(this).width() + 12;
            var top = $(this).offset().top - 6 - $(window).scrollTop();
            $('#Emailalertstbl').show();
            $('#Emailalertstbl').css({ 'left': left + 'px', 'top': (top - $('#Emailalertstbl').height() + 20) + 'px' });
            $('#Emailalertstbl').removeClass();
            var fullwidth = 0;
            $('#Emailalertstbl table').each(function() {
                fullwidth += parseInt($(this).width());
            });
            if (left + fullwidth + 5 > $(window).width()) {
                $('#Emailalertstbl').css({ 'left': ($(this).offset().left - fullwidth - 5) + 'px' });
                $('#Emailalertstbl').addClass('Emailalertstblleft');
                $('#Emailalertstbl div').hide();
            } else {
                $('#Emailalertstbl').addClass('Emailalertstblright');
                $('#Emailalertstbl div').show();
            }
        });
        $(document).on('mouseleave', '.Emailalertsmenuitem', function(e) {
            window.Emailalertstimeout = setTimeout(function() {
                $('#Emailalertstbl').hide();
                $('#Emailalertstbl').css('left', '-999px');
            }, 100);
        });
        $(document).on('mouseenter', '#Emailalertstbl', function(e) {
            clearTimeout(window.Emailalertstimeout);
            $(""#configmenubox"").show();
            $(""#configMenuItem"").find("".wspan"").css(""background-color"", ""rgb(51, 51, 51)"").css(""display"", ""block"").css(""position"", ""relative"");
        });
        $(document).on('mouseleave', '#Emailalertstbl', function(e) {
            $('#Emailalertstbl').hide();
            $('#Emailalertstbl').css('left', '-999px');
            $(""#configmenubox"").hide();
            $(""#configMenuItem"").find("".wspan"").css(""background-color"", ""inherit"").css(""display"", ""inherit"").css(""position"", ""inherit"");
        });
");
}
            // The go-to-ticket dialog posts jumptoticket. When the reply has no error, Emsg holds
            // the ticket id: a middle click opens that ticket in a new tab, and any other button
            // navigates.
            __w.Write(@"
     
$(document).on('mousedown', '#gototicket', function(e) {
    e.preventDefault();
    StandardDialog('");
            __w.Write(LS.General.PathPrefix());
            __w.Write("helpdesk/HelpdeskActions.aspx?action=jumptoticket', '");
            __w.Write(LS.Tr.Do("Go to ticket", LS.Tr.TranslationEncoding.HtmlEncode));
            __w.Write(@"', function (data) {
        var dat = JSON.parse(data);
        if (!dat.Error) {
            if(e.which == 2) window.open('");
            __w.Write(LS.General.PathPrefix());
            __w.Write(@"helpdesk/ticket.aspx?tid=' + dat.Emsg, '_blank');
            else window.location = '");
            __w.Write(LS.General.PathPrefix());
            // On error, the message is added to an existing .verror in the dialog's button pane,
            // or prepended in a new one. Returning false keeps the dialog open.
            __w.Write(@"helpdesk/ticket.aspx?tid=' + dat.Emsg;
        }  
        else {
            $('.verror').html('');
            if ($('#DialogLoader').parent().find('.ui-dialog-buttonpane .verror').length > 0) $('#DialogLoader').parent().find('.ui-dialog-buttonpane .verror').html($('#DialogLoader').parent().find('.ui-dialog-buttonpane .verror').html() + '<span class=""rred"">' + dat.Emsg + '</span>');
            else $('#DialogLoader').parent().find('.ui-dialog-buttonpane').prepend('<div class=""verror"" data-cy=""errormessage"" style=""float: left;""><span class=""rred"">' + dat.Emsg + '</span><br></div>');
            return false;
        }
    });
});

$(document).on('click', '#inactiveagenterror a.btn', function(e) {
    e.preventDefault();
    $.post('");
            __w.Write(LS.General.PathPrefix());
            // The inactive-agent notice is removed without waiting for the post. Clicking the
            // knowledge base field re-shows the preview only when its table reports a data-amount
            // above zero. KBSearchCloseinMenu hides the preview unless its z-index is '5', in
            // which case it checks again every 5 s. Any click outside the field hides the preview.
            __w.Write(@"helpdesk/HelpdeskActions2.aspx?action=inactiveagenterror');
    $(this).parent().remove();
});

$(document).on('keyup', '#kbsearchinmenu', function() {
    clearTimeout(kbsearchpr2);
    clearTimeout(kbsearchclose2);
    if($('#kbsearchinmenu').val().length > 2) kbsearchpr2 = setTimeout(KBSearchPreviewInMenu, 700);
    else $('#kbsearchpreviewinmenu').hide();
});

$(document).on('click', '#kbsearchinmenu', function() {
    clearTimeout(kbsearchclose2);
    if($('#kbsearchpreviewinmenu table').attr('data-amount') > 0) {
        $('#kbsearchpreviewinmenu').css('left', $('#kbsearchinmenu').offset().left + 'px').show();
        //kbsearchclose2 = setTimeout(KBSearchCloseinMenu, 5000);
    }
});

function KBSearchPreviewInMenu() {
    if(false && !kbsearchbusy2) {
        kbsearchbusy2 = true;
        $.post('");
            __w.Write(LS.General.PathPrefix());
            __w.Write(@"Knowledgebase/KnowledgebasePageActions.aspx?action=kbsearchpreview', {search: $('#kbsearchinmenu').val()}, function(data) {
            data = JSON.parse(data);
            if(!data.Error) {
                var slist = '<table cellpadding=""3"" cellspacing=""1"" data-amount=""' + data.AddedRows.length + '""><tbody>';
                for(var i = 0; i < data.AddedRows.length; i++) {
                    slist += '<tr data-kbid=""' + data.AddedRows[i][0] + '""><td><a href=""");
            __w.Write(LS.General.PathPrefix());
            __w.Write(@"Knowledgebase/Default.aspx?kbid=' + data.AddedRows[i][0] + '"" title=""' + $('<div/>').html(data.AddedRows[i][1]).text() + '"">' + data.AddedRows[i][1] + '</a></td></tr>';
                }
                $('#kbsearchpreviewinmenu').html(slist + '</tbody></table>').css('left', $('#kbsearchinmenu').offset().left + 'px').show().find('span').css({'background':'none', 'font-weight':'bold'});
                kbsearchclose2 = setTimeout(KBSearchCloseinMenu, 5000);
            }
            else $('#kbsearchpreviewinmenu').hide();

            kbsearchbusy2 = false;
        });
    }
}

function KBSearchCloseinMenu() {
    if($('#kbsearchpreviewinmenu').css('z-index') != '5') $('#kbsearchpreviewinmenu').hide();
    else kbsearchclose2 = setTimeout(KBSearchCloseinMenu, 5000);
}

$(document).on('click', function (e) {
    if (e.target.id != 'kbsearchinmenu') {
        $('#kbsearchpreviewinmenu').hide();
    }
});
                    
$(document).on('click', '#closeLicenseWarning', function() {
    $.post('");
            __w.Write(LS.General.PathPrefix());
            // Hides the warning bar at once, while the post records the choice.
            __w.Write(@"GlobalActions.aspx?action=hidelicensewarning');
    $('#licenseWarningBar').remove();
});

$(document).on('click', '.closeFeatureInfo', function(e) {
    var element = $(this);
    var featureId = element.attr('data-featureid');
    ");
            // With the notifications UI on, a feature notice is removed only after the server
            // confirms. A table left with no rows is removed along with its header, and the
            // counter is then recounted.
            if ((ApplicationProperties.IsUiModernizationEnabled() && Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)){
                __w.Write(@"
        var thisTable = element.closest('table');

        $.post('");
                __w.Write(LS.General.PathPrefix());
                __w.Write(@"GlobalActions.aspx?action=closefeatureinfo&featureid=' + featureId, function(data) {
            data = JSON.parse(data);
            if(data.Error) {
                CustomAlert('An error occurred', 'Error', 'error');
            }
            else {
                element.closest('tr').remove();
                if(thisTable.find('tr').length === 0) {
                    thisTable.prev().remove();
                    thisTable.remove();
                }
                UpdateLicenseWarningCounter();
            }
        }); 
    ");
} else{
                // The legacy UI removes the notice table right away, without waiting for the
                // reply. The counter is decremented before removal, so it can inspect neighbouring
                // tables.
                __w.Write(@"
        var thisTable = $('#newfeaturetable' + featureId);

        $.post('");
                __w.Write(LS.General.PathPrefix());
                __w.Write(@"GlobalActions.aspx?action=closefeatureinfo&featureid=' + featureId, function(data) {
            data = JSON.parse(data);
            if(data.Error) {
                CustomAlert('An error occurred', 'Error', 'error');
            }
        }); 
    
        UpdateLicenseWarningCounter(thisTable);
        thisTable.remove();
    ");
}
            __w.Write(@"
});

$(document).on('click', '.closeLocalInstallationNotification', function() {
    var element = $(this);
    var id = element.attr('data-id');
    ");
            // Local installation notices follow the same route as feature notices: removed on a
            // confirmed reply, then recounted.
            if ((ApplicationProperties.IsUiModernizationEnabled() && Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)){
                __w.Write(@"
        var thisTable = element.closest('table');
                        
        $.post('");
                __w.Write(LS.General.PathPrefix());
                __w.Write(@"GlobalActions.aspx?action=closelocalinstallationnotificationinfo&localinstallationnotificationId=' + id, function(data) {
            data = JSON.parse(data);
            if(data.Error) {
                CustomAlert('An error occurred', 'Error', 'error');
            }
            else {
                element.closest('tr').remove();
                if(thisTable.find('tr').length === 0) {
                    thisTable.prev().remove();
                    thisTable.remove();
                }
                UpdateLicenseWarningCounter();
            }
        });
    ");
} else{
                // The legacy local installation route also removes the table at once, after
                // updating the counter.
                __w.Write(@"
        var thisTable = $('#localInstallationNotificationTable' + id);
                        
        $.post('");
                __w.Write(LS.General.PathPrefix());
                __w.Write(@"GlobalActions.aspx?action=closelocalinstallationnotificationinfo&localinstallationnotificationId=' + id, function(data) {
            data = JSON.parse(data);
            if(data.Error) {
                CustomAlert('An error occurred', 'Error', 'error');
            }
        });
                        
        UpdateLicenseWarningCounter(thisTable);
        thisTable.remove();
    ");
}
            __w.Write(@"
});

function UpdateLicenseWarningCounter(thisTable)
{
    ");
            // With the notifications UI on, the counter is recounted from the remaining rows. At
            // zero, the counter is removed, the empty-state table and paragraph are shown and the
            // dropdown is hidden.
            if ((ApplicationProperties.IsUiModernizationEnabled() && Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)){
                __w.Write(@"
        var licenseWarningCount = $('#licensewarningsdiv tr:not(#noInstallationStatusesRow)').length;
        if(licenseWarningCount > 0) {
            $('.licenseWarningCount').text(licenseWarningCount);
            var firstParagraph = $('#licensewarningsdiv > div p:not(#noInstallationStatusesParagraph)').first();
            if(firstParagraph !== undefined) {
                firstParagraph.css({'background-color':'', 'border-bottom':'', 'padding-top':'', 'padding-bottom':''});
            }
        }
        else {
            $('.licenseWarningCount').remove();
            $('#noInstallationStatusesTable').show();
            $('#noInstallationStatusesParagraph').show();
            $('#licensewarningsdiv').hide();
        }
        notificationsListDisplay();
    ");
} else{
                // In the legacy UI, the counter is decremented and the title table before the
                // closed one is hidden if nothing is left under it. Example: Title, Notice, Title;
                // closing Notice leaves the first title with another title next to it, so it is
                // hidden. At zero, the whole #licensewarnings block is removed.
                __w.Write(@"
        var licenseWarningCount = parseInt($('.licenseWarningCount').html());
        licenseWarningCount -= 1;

        if(licenseWarningCount > 0)
        {
            $('.licenseWarningCount').text(licenseWarningCount);

            var prevTable = thisTable.prev('table');
            var nextTable = thisTable.next('table');

            if((prevTable.attr('id').includes('Title') && nextTable.length === 0) || (prevTable.attr('id').includes('Title') && nextTable.attr('id').includes('Title')) )
            {
                prevTable.hide();
            }
        }
        else
        { 
            $('#licensewarnings').remove(); 
        }
    ");
}
            // Closing the 95 percent notice also removes its title table. closeinfoblock posts the
            // block id and its global flag. On success, it removes the block and calls the
            // function that the data-func text evaluates to.
            __w.Write(@"
}

$(document).on('click', '.closeAbove95Percent', function() {
    var thisTable = $('#above95PercentTable');
    UpdateLicenseWarningCounter(thisTable);
    thisTable.prev('table').remove();  
    thisTable.remove();
});

$(document).on('click', '.closeinfoblock', function(e) {
    e.preventDefault();
    var parent = $(this).closest('.infoBlock').parent();
    var func = parent.attr('data-func');
    $.post('");
            __w.Write(LS.General.PathPrefix());
            __w.Write(@"GlobalActions.aspx?action=closeinfoblock', {infoblockid: $(this).attr('data-infoblockid'), global: $(this).attr('data-global')}, function(data) {
        data = JSON.parse(data);
        if(data.Error) {
            CustomAlert('An error occurred', 'Error', 'error');
        }
        else {
            parent.remove();
            if(func !== undefined && func !== '') {
                var closeFunction = eval(func)();
            }
        }
    });
});

function cloudInfoLinkClick(href, rel, text, newTab, localInfo) {
    var clickType = localInfo ? '");
            __w.Write(System.Web.HttpUtility.HtmlEncode((int)LS.Enums.WebsiteClick.WebsiteClickType.LocalInfoLinkClicked));
            __w.Write(@"' : '");
            // Links marked LocalInfo are counted under one click type, all others under another.
            // Both are written as integers.
            __w.Write(System.Web.HttpUtility.HtmlEncode((int)LS.Enums.WebsiteClick.WebsiteClickType.CloudInfoLinkClicked));
            __w.Write(@"';
    if (href === '#') {
        StandardDialog('");
            __w.Write(LS.General.PathPrefix());
            // An href of '#' opens the info dialog and records no click.
            __w.Write(@"MainMaster/CloudInfo.aspx?type=' + rel);
    }
    else if (rel) {
        $.post('");
            __w.Write(LS.General.PathPrefix());
            // With a rel, the section is the URI-encoded rel, and the page follows the link after
            // the post completes unless a new tab was requested.
            __w.Write(@"GlobalActions.aspx?action=addwebsiteclick&section=' + encodeURIComponent(rel) + '&clicktype=' + clickType + '&isNotification=false', function () {
            if(!newTab) window.location = href;
        });
    }
    else {
        $.post('");
            __w.Write(LS.General.PathPrefix());
            // Without a rel, the section is the link text, trimmed and HTML-encoded.
            __w.Write(@"GlobalActions.aspx?action=addwebsiteclick&section=' + htmlEncode(text.trim()) + '&clicktype=' + clickType + '&isNotification=false', function () {
            if(!newTab) window.location = href;
        });
    }
}

$(document).on('mouseup', 'div.cloudInfo a, article.cloudInfo a', function (e) {
    e.preventDefault();
    var text = $(this).text();
    var localInfo = $(this).parent().hasClass('LocalInfo');
    ");
            if ((ApplicationProperties.IsUiModernizationEnabled())){
                // In the modernized UI, the tracked text comes from the title attribute instead of
                // the link text.
                __w.Write("\n        text = $(this).attr('title');\n    ");
}
            // Left click tracks, with Ctrl or target _blank counting as a new tab. Middle click
            // always counts as a new tab. Right click returns without tracking.
            __w.Write(@"
    var newTab = e.ctrlKey || $(this).attr('target') === '_blank';
    switch (e.which)
    {
        case 1:
            cloudInfoLinkClick($(this).attr('href'), $(this).parent().attr('rel'), text, newTab, localInfo);
            break;
        case 2:
            cloudInfoLinkClick($(this).attr('href'), $(this).parent().attr('rel'), text, true, localInfo);
            break;
        case 3:
            return;
    }
    return true;
});

$(document).on('mouseup', 'a.cloudInfo', function (e) {
    e.preventDefault();
    var text = $(this).text();
    var localInfo = $(this).hasClass('LocalInfo');
    ");
            if ((ApplicationProperties.IsUiModernizationEnabled())){
                // For a.cloudInfo in the modernized UI, the text comes from the inner span that is
                // neither newMenuItem nor cloudMenuItem.
                __w.Write("\n        text = $(this).find('span:not(.newMenuItem):not(.cloudMenuItem)').text();\n    ");
}
            // Here only Ctrl makes a left click count as a new tab. The click handler cancels the
            // link's own navigation.
            __w.Write(@"
    switch (e.which)
    {
        case 1:
            cloudInfoLinkClick($(this).attr('href'), $(this).attr('rel'), text, e.ctrlKey, localInfo);
            break;
        case 2:
            cloudInfoLinkClick($(this).attr('href'), $(this).attr('rel'), text, true, localInfo);
            break;
        case 3:
            return;
    }
    return true;
});

$(document).on('click', 'a.cloudInfo', function(e) {e.preventDefault();});

$(document).on('mouseup', 'a.websiteClickNotification', function (e) {
    var rel = $(this).attr('rel');
    $.post('");
            __w.Write(LS.General.PathPrefix());
            __w.Write(@"GlobalActions.aspx?action=addwebsiteclick&section=' + encodeURIComponent(rel) + '&clicktype=");
            __w.Write(System.Web.HttpUtility.HtmlEncode((int)LS.Enums.WebsiteClick.WebsiteClickType.NotificationInfoLinkClicked));
            // Notification links post their rel as the section with the notification click type,
            // and the link's own navigation is left unchanged.
            __w.Write(@"');
});

$(document).on('mouseup', 'a.websiteClickInfoBlock', function (e) {
    var rel = $(this).attr('rel');
    $.post('");
            __w.Write(LS.General.PathPrefix());
            __w.Write(@"GlobalActions.aspx?action=addwebsiteclick&section=' + encodeURIComponent(rel) + '&clicktype=");
            __w.Write(System.Web.HttpUtility.HtmlEncode((int)LS.Enums.WebsiteClick.WebsiteClickType.BottomBarMenuInfoLinkClicked));
            // Bottom-bar info links post their rel with their own click type.
            __w.Write(@"');
});
");
        }
    }
}
