/*
 * Serves a JavaScript file for the client master page. The page builds no control tree.
 * FrameworkInitialize calls __BuildControlTree, which sets script output options and points
 * rendering at __Render__control1. That method writes literal script text with server values
 * spliced in: PathPrefix() before each relative URL, Tr.Do strings, and User.Current() fields such
 * as UserId and date patterns. Server-side checks on the modernization switch, the UI
 * notifications toggle and IsAgent() decide which script blocks are written, so the browser
 * receives different heartbeat, panel and click-handler code depending on those values. The static
 * dependency list is built by the first instance and then reused by every request.
 */
namespace ASP
{
    using System;
    using System.Web;
    using System.Web.Profile;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;

    /// <summary>
    /// A page that answers with script instead of HTML. Implementing IReadOnlySessionState gives
    /// the handler read-only access to session state, so User.Current() can be read during
    /// rendering.
    /// </summary>
    public class js_client_master_js_aspx : global::System.Web.UI.Page, global::System.Web.SessionState.IReadOnlySessionState, global::System.Web.SessionState.IRequiresSessionState, global::System.Web.IHttpHandler
    {
        /// <summary>
        /// Casts the request's profile to DefaultProfile. The explicit cast throws if the
        /// configured profile object is of another type.
        /// </summary>
        protected global::System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Returning false stops methods named like Page_Load from being bound to page events by
        /// name. Output comes from the render delegate that __BuildControlTree installs.
        /// </summary>
        protected override bool SupportAutoEvents
        {
            get
            {
                return false;
            }
        }
        
        /// <summary>
        /// Typed access to the running application object. The cast assumes the application class
        /// is ASP.global_asax and throws otherwise.
        /// </summary>
        protected global::ASP.global_asax ApplicationInstance
        {
            get
            {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// Static, so it is shared by every instance in the application domain. It stays false only
        /// until the first constructor has built the dependency list.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// Result of GetWrappedFileDependencies, kept statically and handed to
        /// AddWrappedFileDependencies in FrameworkInitialize. Every instance therefore registers
        /// the same dependency set.
        /// </summary>
        private static object @__fileDependencies;
        
        /// <summary>
        /// Runs for every instance. Each one gets the same app-relative path, while the dependency
        /// list is computed only while __initialized is still false; later instances reuse the
        /// stored object.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public js_client_master_js_aspx()
        {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/js/Client.master.js.aspx";
            if ((@__initialized == false))
            {
                // The only dependency is the page's own .aspx path, the same value assigned to
                // AppRelativeVirtualPath above.
                dependencies = new string[1];
                dependencies[0] = "~/js/Client.master.js.aspx";
                @__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                @__initialized = true;
            }
        }

        /// <summary>
        /// Configures the response for script output and routes rendering to __Render__control1.
        /// FrameworkInitialize calls it before anything is rendered, so these settings are in place
        /// when the script is written.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(js_client_master_js_aspx @__ctrl)
        {
            // The response is declared as text/javascript in UTF-8, so the browser treats the body
            // as script, not markup.
            @__ctrl.ContentType = "text/javascript";
            
            @__ctrl.ResponseEncoding = "utf-8";
            
            // View state and event validation are off because the body is plain script with no
            // form fields or postback controls to persist or check.
            @__ctrl.EnableViewState = false;
            
            @__ctrl.EnableEventValidation = false;
            
            // InitializeCulture is given its chance to set the request culture before the render
            // delegate is attached and any text is written.
            this.InitializeCulture();
            
            // From here on, rendering the page calls __Render__control1 with the page's
            // HtmlTextWriter instead of rendering child controls.
            @__ctrl.SetRenderMethodDelegate(new global::System.Web.UI.RenderMethod(this.@__Render__control1));

        }

        /// <summary>
        /// Writes the whole script in one fixed order. Literal pieces alternate with server values,
        /// so each value must fit the quoting around it: PathPrefix() lands inside single- or
        /// double-quoted URL literals, Tr.Do strings inside single-quoted literals, and numbers
        /// inside parseInt('…'). C# if blocks wrapped around Write calls decide which functions and
        /// handlers exist in the output, so a change to one branch must keep its braces balanced
        /// with the script text on both sides.
        /// </summary>
        private void @__Render__control1(global::System.Web.UI.HtmlTextWriter @__w, global::System.Web.UI.Control parameterContainer)
        {
            
            #line 1 "js/Client.master.js.aspx"
            // The browser must not cache this script. Everything written below depends on the
            // current user or on feature flags: the user id, date formats, the agent check and the
            // modernization switches.
            Response.Cache.SetCacheability(System.Web.HttpCacheability.NoCache);

            
            #line 2 "js/Client.master.js.aspx"
            @__w.Write("\n\n");

            
            #line 4 "js/Client.master.js.aspx"
            // Global flags shared by the emitted functions. window.isActive gates heartbeat
            // polling. eventsOpen stops the heartbeat from rebuilding the event-reminder list
            // while a panel is open. Clicking #userdetails loads usersettings.aspx into
            // #userdetailsdiv while it is hidden and hides it otherwise.
            @__w.Write("var shorcutignore = false;\nwindow.isActive = true;\nvar eventsOpen = false;\n\n$(document).on(\"click\", \"a#userdetails\", function (event) {\n    event.preventDefault();\n\n    if ($(\"#userdetailsdiv\").css(\"display\") == \"none\") {\n        $(\"#userdetailsdiv\").load(\"");

            
            #line 9 "js/Client.master.js.aspx"
            // PathPrefix() output is written unchanged directly in front of the file name that
            // follows, here completing the usersettings.aspx address.
            @__w.Write(LS.General.PathPrefix());

            
            #line 9 "js/Client.master.js.aspx"
            // The mouseup handler hides #userdetailsdiv whenever the press lands outside it, which
            // also closes it after a click elsewhere. Document ready then starts with a GET to
            // CachedPageCheck.aspx.
            @__w.Write("usersettings.aspx\", function (data) {\n            $(\"#userdetailsdiv\").css('right', '5px');\n            $(\"#userdetailsdiv\").show();\n        });\n    } else {\n        $(\"#userdetailsdiv\").hide();\n    }\n});\n        \n//hide userdetailspopup\n    $(document).mouseup(function (e) {\n        var container = $(\"#userdetailsdiv\");\n\n        if (container.has(e.target).length === 0) {\n            container.hide();\n        }\n    });\n\n$(document).ready(function() {\n\n    $.get('");

            
            #line 32 "js/Client.master.js.aspx"
            @__w.Write(LS.General.PathPrefix());

            
            #line 32 "js/Client.master.js.aspx"
            // Any reply other than the exact string '0' sends the browser to login.aspx. A reply
            // of '1' redirects, and so does an empty reply, because '' != '0'.
            @__w.Write("CachedPageCheck.aspx', function(cacheResult) {\n        if(cacheResult != '0') window.location = '");

            
            #line 33 "js/Client.master.js.aspx"
            @__w.Write(LS.General.PathPrefix());

            
            #line 33 "js/Client.master.js.aspx"
            // The three panels are placed relative to the width of the element before
            // #userdetails: plus 70, 110 and 150 px. A width of 120 puts them at 190, 230 and 270
            // px from the right. Heartbeat runs every 80000 ms (80 s). It also runs at once when
            // the tab becomes visible again, because the visibility handler sets window.isActive
            // before calling it.
            @__w.Write("login.aspx';\n    });\n\n    $('.grtop').css('z-index', '60');\n    var userwidth = $('#userdetails').prev().width();\n    setPositionRightMenuItemArrow();\n\n    $('#eventremindersdiv').css({'right': userwidth + 70 + 'px'});\n    $('#notificationsdiv').css({'right': userwidth + 110 + 'px'});\n    $('#unassignedticketsdiv').css({'right' : userwidth + 150 + 'px'});\n\n    Visibility.change(function (e, state) {\n        window.isActive = 'visible' == Visibility.state();\n        if(window.isActive) {\n            heartbeat();\n        }\n    });\n            \n    setInterval(function () {\n        heartbeat();\n    }, 80000);\n\n    notificationsInit();\n\n    //datepicker translated\n    $.datepicker.setDefaults($.datepicker.regional[\"variable\"]);\n    ");

            
            #line 58 "js/Client.master.js.aspx"
            // This block needs both the modernization switch and the UI notifications toggle. The
            // same pair is tested again inside heartbeat, and its negation further down decides
            // whether the older panel handlers are written.
            if ((LS.Utility.ApplicationProperties.IsUiModernizationEnabled() && Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)) {

            
            #line 58 "js/Client.master.js.aspx"
            // In this mode the notification list is laid out first, then each of the three panels
            // is moved into #minwidth. Every move is guarded by a length check, so a panel missing
            // from the page is skipped.
            @__w.Write("\n        notificationsListDisplay();\n        if($('#unassignedticketsdiv').length > 0) {\n            $('#unassignedticketsdiv').appendTo('#minwidth');\n        }\n        if($('#eventremindersdiv').length > 0) {\n            $('#eventremindersdiv').appendTo('#minwidth');\n        }\n        if($('#notificationsdiv').length > 0) {\n            $('#notificationsdiv').appendTo('#minwidth');\n        }\n    ");

            
            #line 68 "js/Client.master.js.aspx"
            }

            
            #line 68 "js/Client.master.js.aspx"
            // heartbeat is the client-side poll. While the tab is visible, its body depends on the
            // server-side checks below. When the tab is hidden, it only sends the session ping
            // written at its end.
            @__w.Write("\n}); \n\n        \n\nfunction heartbeat() {\n        if(window.isActive) {\n            ");

            
            #line 74 "js/Client.master.js.aspx"
            // The IsAgent() result decides the visible-tab body. Agents get the ticket and
            // notification refresh. Every other user gets only a GET to SessionHeartbeat.ashx.
            if (LS.User.Current().IsAgent()) {

                
            #line 75 "js/Client.master.js.aspx"
                // For agents with both switches on, the menu fragment is reloaded and
                // RefreshCache.aspx is used only for tab counts and the index flag. Otherwise
                // heartbeat rebuilds every panel itself from RefreshCache.aspx.
                if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled() && Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled) {

            
            #line 75 "js/Client.master.js.aspx"
                    // The menu is reloaded only while all three panels are hidden, so a panel the
                    // user is reading is not replaced. After the load, any copy already inside
                    // #minwidth is removed before the new panel is appended, so each panel id
                    // appears once there.
                    @__w.Write("\n                    if(!$('#unassignedticketsdiv').is(\":visible\") && !$('#eventremindersdiv').is(\":visible\") && !$('#notificationsdiv').is(\":visible\")) {\n                        $('#BarTool').load('");
            
            #line 76 "js/Client.master.js.aspx"
                    @__w.Write(LS.General.PathPrefix());
            
            #line 76 "js/Client.master.js.aspx"
                    @__w.Write("MainMaster/MenuNotifications.aspx', function() {\n                            notificationsListDisplay();\n                            if($('#unassignedticketsdiv').length > 0) {\n                                $('#minwidth > #unassignedticketsdiv').remove();\n                                $('#unassignedticketsdiv').appendTo('#minwidth');\n                            }\n                            if($('#eventremindersdiv').length > 0) {\n                                $('#minwidth > #eventremindersdiv').remove();\n                                $('#eventremindersdiv').appendTo('#minwidth');\n                            }\n                            if($('#notificationsdiv').length > 0) {\n                                $('#minwidth > #notificationsdiv').remove();\n                                $('#notificationsdiv').appendTo('#minwidth');\n                            }\n                        });\n                    }\n                    \n                    $.getJSON('");

            
            #line 89 "js/Client.master.js.aspx"
                    @__w.Write(LS.General.PathPrefix());

            
            #line 89 "js/Client.master.js.aspx"
                    // TabTicketCount is turned into [id, count] pairs by stripping quotes and
                    // braces from its JSON and splitting. For example {"7":3,"9":12} becomes
                    // "7:3,9:12", then [["7","3"],["9","12"]]. This expects a flat object whose
                    // keys and values hold no quotes, commas, colons or braces. A count span is
                    // added only to a tab that exists and whose parent is not .selectedtab; an
                    // existing span is always updated.
                    @__w.Write("helpdesk/RefreshCache.aspx', function(data) {\n                        /* filtertabs */\n                        data.TabTicketCount = JSON.stringify(data.TabTicketCount).replace(/\\\"/g,'').replace('{','').replace('}','').split(',');\n                        for(var i = 0; i < data.TabTicketCount.length; i++) {\n                            data.TabTicketCount[i] = data.TabTicketCount[i].split(':');\n                            if($('#filtertab' + data.TabTicketCount[i][0]).length > 0) {\n                                if ($('#filtertab' + data.TabTicketCount[i][0] + ' .otherfilteramount').length == 0) {\n                                    if (!$('#filtertab' + data.TabTicketCount[i][0]).parent().hasClass('selectedtab')) $('#filtertab' + data.TabTicketCount[i][0]).append('<span class=\"otherfilteramount\"> (' + data.TabTicketCount[i][1] + ')</span>');\n                                }\n                                else {\n                                    $('#filtertab' + data.TabTicketCount[i][0] + ' .otherfilteramount').html('(' + data.TabTicketCount[i][1] + ')');\n                                }\n                            }\n                        }\n\n                        if (data.BuildingIndex) \n");

            
            #line 109 "js/Client.master.js.aspx"
                    // A truthy BuildingIndex shows every .buildingindex element; a falsy one hides
                    // them.
                    @__w.Write("                        {\n" +
                    "                            $('.buildingindex').show();\n                        }\n                        else \n");

            
            #line 112 "js/Client.master.js.aspx"
                    // This closes the RefreshCache callback for the new-UI agent branch. Nothing
                    // else is refreshed there.
                    @__w.Write("                        {\n" +
                    "                            $('.buildingindex').hide();\n                        }\n                    });\n                ");

            
            #line 116 "js/Client.master.js.aspx"
                } else {

            
            #line 117 "js/Client.master.js.aspx"
                    // Older layout, or an agent without the UI notifications toggle. One
                    // RefreshCache.aspx call rebuilds the notifications, unassigned tickets, tab
                    // counts and event reminders.
                    @__w.Write("\n\n                $.getJSON('");

            
            #line 119 "js/Client.master.js.aspx"
                    @__w.Write(LS.General.PathPrefix());

            
            #line 119 "js/Client.master.js.aspx"
                    // The notification rows are removed before rebuilding, so each heartbeat
                    // replaces the list instead of adding to it.
                    @__w.Write("helpdesk/RefreshCache.aspx', function(data) {\n                \n                    /* notifications */\n                    $('#notificationsdiv table tbody tr').remove();\n                    var lastdate = '';\n                    var text;\n                    var curu = '");

            
            #line 124 "js/Client.master.js.aspx"
                    // UserId is HTML-encoded and placed in a single-quoted script string. The
                    // later this.UserID == curu test uses loose equality, so a numeric 42 from
                    // JSON matches the string '42'.
                    @__w.Write(System.Web.HttpUtility.HtmlEncode(LS.User.Current().UserId));

            
            #line 124 "js/Client.master.js.aspx"
                    // ignore collects ticket ids that must not be shown again in this pass. Every
                    // notification is first copied into an array so it can be sorted.
                    @__w.Write("';\n                    var ignore = new Array();\n                    var notificationCount;\n                    \n                    var sortedNotifiations = new Array();\n                    $.each(data.Notifications, function () ");
            
            #line 128 "js/Client.master.js.aspx"
                    @__w.Write("{       \n                        sortedNotifiations.push(this);\n                    });\n                    sortedNotifiations.sort(function(a, b) ");
            
            #line 130 "js/Client.master.js.aspx"
                    // Newest first: the comparator returns date(b) minus date(a). With a at 10:00
                    // and b at 11:00 the result is positive, so b is placed before a.
                    @__w.Write("{return Date.parse(new Date(b.Date)) - Date.parse(new Date(a.Date))}");
            
            #line 130 "js/Client.master.js.aspx"
                    @__w.Write(");\n                    \n                    var count = 1;\n                    $.each(sortedNotifiations, function() ");
            
            #line 132 "js/Client.master.js.aspx"
                    // At most 200 rows are shown. Once count passes 200, each remaining item is
                    // skipped (returning true in $.each continues the loop). count grows only when
                    // a row is appended, so skipped items do not use up the limit.
                    @__w.Write("{\n                        if(count > 200) return true;\n                        if ($.inArray(this.TicketID, ignore) != -1) ");
            
            #line 134 "js/Client.master.js.aspx"
                    // Because the list is sorted newest first, a notification written by the
                    // current user puts its ticket into ignore. All older notifications for that
                    // ticket are then skipped. For example, ticket 5 with a newest entry by the
                    // current user and an older entry by someone else shows neither row.
                    @__w.Write("{\n                            return true;\n                        }\n                        if (this.UserID == curu) ");
            
            #line 137 "js/Client.master.js.aspx"
                    // Each row carries the ticket id twice: in rel as 'hdi||' plus the id, and in
                    // data-tid. The first cell holds a hidden spacer image and the tick image with
                    // class notificationcheck, which the clear handler further down reacts to.
                    @__w.Write("{\n                            ignore.push(this.TicketID);\n                            return true;\n                        }\n\n                        var tr = $('<tr class=\"popup\" rel=\"hdi||' + this.TicketID + '\" data-tid=\"' + this.TicketID + '\"><td valign=\"top\"><img alt=\"\" src=\"");
            
            #line 142 "js/Client.master.js.aspx"
                    @__w.Write(LS.General.PathPrefix());
            
            #line 142 "js/Client.master.js.aspx"
                    @__w.Write("images/notification.png\" align=\"top\" style=\"margin: 1px 7px 7px; visibility: hidden;\"\\/><br\\/><img title=\"clear\" alt=\"\" src=\"");
            
            #line 142 "js/Client.master.js.aspx"
                    @__w.Write(LS.General.PathPrefix());
            
            #line 142 "js/Client.master.js.aspx"
                    @__w.Write("images/tick.png\" class=\"notificationcheck btn\" align=\"top\" style=\"margin: 1px 7px 7px;\"\\/><\\/td><\\/tr>');\n\n                        text = '<td width=\"100%\"><a class=\"stoppropagation\" style=\"display: block;\" href=\"");
            
            #line 144 "js/Client.master.js.aspx"
                    @__w.Write(LS.General.PathPrefix());
            
            #line 144 "js/Client.master.js.aspx"
                    // The subject has its single quotes removed and is then HTML-encoded. The
                    // notificationhistoryid div holds the history id that the clear and clear-all
                    // handlers read back and post.
                    @__w.Write("helpdesk/Ticket.aspx?tid=' + this.TicketID + '\"><div><b class=\"notificationtitle\" style=\"margin-bottom: 4px;\">#' + this.TicketID + ': ' + htmlEncode(this.Subject.replace( /'/g , '')) + '<\\/b><\\/div><div>';\n                        text += makeTicketHistoryItem(this.TypeID, this.Action, this.ActionName, this.Type, this.IconColor, '', '', this.RuleName);\n                        text += '<\\/div><div class=\"notificationhistoryid\">' + this.HistoryID + '<\\/div>';\n                        tr.append(text + '<div>' + ((this.TypeID == historyType.DispatcherRuleApplied ? '' : ' ' + htmlEncode('");
            
            #line 147 "js/Client.master.js.aspx"
                    // Tr.Do is asked for JavaScript encoding because its result sits inside a
                    // single-quoted script literal; htmlEncode then runs in the browser. Rows
                    // whose TypeID equals historyType.DispatcherRuleApplied get no 'by name' part.
                    @__w.Write(LS.Tr.Do("by", LS.Tr.TranslationEncoding.JavaScript));
            
            #line 147 "js/Client.master.js.aspx"
                    @__w.Write("') + ' <b>' + htmlEncode(this.Name) + '<\\/b>') + '<\\/div><div style=\"font-size: 11px;\">@' + (lastdate == '' ? $.dateFormat.date(this.Date, \"");
            
            #line 147 "js/Client.master.js.aspx"
                    // The user's DateTimeFormat is written inside a double-quoted literal as the
                    // pattern for $.dateFormat.date. lastdate stays '', so every row formats its
                    // own date.
                    @__w.Write(LS.User.Current().DateTimeFormat);
            
            #line 147 "js/Client.master.js.aspx"
                    // The badge shows the number of keys in data.Notifications, not the number of
                    // rows built. Capped or ignored items still count, so 250 notifications with
                    // 200 rows shows 250. Whether the badge is visible depends on the rows: if all
                    // items were ignored, the badge text is set but hidden, and a placeholder row
                    // is added.
                    @__w.Write("\") : lastdate) + '<\\/div><\\/a><\\/td>') + '<\\/div>');\n                        $('#notificationsdiv table tbody').append(tr);\n                        count++;\n                    });\n\n                    notificationCount = Object.keys(data.Notifications).length;\n                    $('#notifications span').html(notificationCount > 0 ? notificationCount : '');\n                    if($('#notificationsdiv table tbody tr').length > 0) $('#notifications span').show();\n                    else ");
            
            #line 153 "js/Client.master.js.aspx"
                    @__w.Write("{\n                        $('#notifications span').hide();\n                        $('#notificationsdiv table tbody').append('<tr><td style=\"padding-left:5px\">' + htmlEncode('");
            
            #line 154 "js/Client.master.js.aspx"
                    @__w.Write(LS.Tr.Do("No notifications", LS.Tr.TranslationEncoding.JavaScript));
            
            #line 154 "js/Client.master.js.aspx"
                    @__w.Write("') + '.<\\/td><\\/tr>');\n                    }\n\n                    $('#notifications a img').attr('src', '");
            
            #line 157 "js/Client.master.js.aspx"
                    @__w.Write(LS.General.PathPrefix());
            
            #line 157 "js/Client.master.js.aspx"
                    // Unassigned tickets are built as one HTML string and appended once. The key
                    // and value parameters go unused; this refers to each ticket object.
                    @__w.Write("images/notification.png');\n\n                    /* unassigned */\n                    var table = '<div><table cellpadding=\"1\" style=\"width: 100%;\"><tbody>';\n                    $.each(data.Unassigned, function(key, value) ");
            
            #line 160 "js/Client.master.js.aspx"
                    @__w.Write("{\n                        table += '<tr class=\"popup\" rel=\"hdi||' + this.TicketID + '\" data-tid=\"' + this.TicketID + '\"><td valign=\"top\"><img style=\"margin: 1px 7px 7px;\" src=\"");
            
            #line 161 "js/Client.master.js.aspx"
                    @__w.Write(LS.General.PathPrefix());
            
            #line 161 "js/Client.master.js.aspx"
                    @__w.Write("images/full-star.png\" alt=\"New\" width=\"16\" height=\"16\"\\/><\\/td>';\n                        table += '<td width=\"100%\"><a class=\"stoppropagation\" style=\"display: block;\" href=\"");
            
            #line 162 "js/Client.master.js.aspx"
                    @__w.Write(LS.General.PathPrefix());
            
            #line 162 "js/Client.master.js.aspx"
                    @__w.Write("helpdesk/Ticket.aspx?tid=' + this.TicketID + '\"><b style=\"width: 100%;\">#' + this.TicketID + ': ' + htmlEncode(this.Subject) + '<\\/b>';\n                        table += '<div style=\"margin-top: 5px; color:' + this.TypeColor + ';\"><img align=\"absbottom\" alt=\"\" src=\"");
            
            #line 163 "js/Client.master.js.aspx"
                    @__w.Write(LS.General.PathPrefix());
            
            #line 163 "js/Client.master.js.aspx"
                    // TypeName is escaped by setting it as the text of a detached div and reading
                    // html() back. The icon file name from data is joined to the helpdesk/icons/
                    // path.
                    @__w.Write("helpdesk/icons/' + this.Icon + '\" width=\"16\" height=\"16\"\\/>&nbsp;' + $('<div/>').text(this.TypeName).html() + '<\\/div>';\n                        table += '<div style=\"font-size: 11px; margin-top: 5px;\">@' + $.dateFormat.date(this.Date, \"");
            
            #line 164 "js/Client.master.js.aspx"
                    @__w.Write(LS.User.Current().DateTimeFormat);
            
            #line 164 "js/Client.master.js.aspx"
                    // Priority.Color fills a 5 px strip in the last cell. The panel's old inner
                    // div is removed before the new table is appended, so repeated heartbeats do
                    // not stack tables. The badge shows the key count of data.Unassigned, blank
                    // when zero.
                    @__w.Write("\") + '<\\/div><\\/a><\\/td>';\n                        table += '<td height=\"100%\"><div style=\"min-height: 56px; height: 100%; width: 5px; height: 100%; background-color: ' + this.Priority.Color + '; color: ' + this.Priority.Color + '; margin: 0px;\">.<\\/div><\\/td><\\/tr>';\n                    });\n                    \n                    $('#unassignedticketsdiv div').remove();\n                    $('#unassignedtickets span').html(Object.keys(data.Unassigned).length > 0 ? Object.keys(data.Unassigned).length : '');\n                    if (Object.keys(data.Unassigned).length > 0) ");
            
            #line 168 "js/Client.master.js.aspx"
                    @__w.Write("{\n                        $('#unassignedtickets span').show();\n                    } else ");
            
            #line 170 "js/Client.master.js.aspx"
                    @__w.Write("{\n                        $('#unassignedtickets span').hide();\n                        table += '<tr><td>' + htmlEncode('");
            
            #line 171 "js/Client.master.js.aspx"
                    @__w.Write(LS.Tr.Do("No new tickets", LS.Tr.TranslationEncoding.JavaScript));
            
            #line 171 "js/Client.master.js.aspx"
                    // This is the same tab-count parsing and update as in the new-UI branch, for
                    // example "7:3" adding " (3)" to #filtertab7 unless its parent is the selected
                    // tab.
                    @__w.Write("') + '.<\\/td><\\/tr>';\n                    }\n                    $('#unassignedticketsdiv').append(table + '<\\/tbody><\\/table><\\/div>');\n\n                    /* filtertabs */\n                    data.TabTicketCount = JSON.stringify(data.TabTicketCount).replace(/\\\"/g,'').replace('{','').replace('}','').split(',');\n                    for(var i = 0; i < data.TabTicketCount.length; i++) ");
            
            #line 175 "js/Client.master.js.aspx"
                    @__w.Write("{\n                        data.TabTicketCount[i] = data.TabTicketCount[i].split(':');\n                        if($('#filtertab' + data.TabTicketCount[i][0]).length > 0) ");
            
            #line 177 "js/Client.master.js.aspx"
                    @__w.Write("{\n                            if ($('#filtertab' + data.TabTicketCount[i][0] + ' .otherfilteramount').length == 0) ");
            
            #line 178 "js/Client.master.js.aspx"
                    @__w.Write("{\n                                if (!$('#filtertab' + data.TabTicketCount[i][0]).parent().hasClass('selectedtab')) $('#filtertab' + data.TabTicketCount[i][0]).append('<span class=\"otherfilteramount\"> (' + data.TabTicketCount[i][1] + ')</span>');\n                            }\n                            else ");
            
            #line 180 "js/Client.master.js.aspx"
                    @__w.Write("{\n                                $('#filtertab' + data.TabTicketCount[i][0] + ' .otherfilteramount').html('(' + data.TabTicketCount[i][1] + ')');\n                            }\n                        }\n                    }\n                \n                    /* events */\n                    if(!eventsOpen) ");
            
            #line 186 "js/Client.master.js.aspx"
                    // The event list is rebuilt only while eventsOpen is false. An open reminder
                    // panel therefore keeps its rows, including any snooze choice, between
                    // heartbeats.
                    @__w.Write("{\n                        $('#eventremindersdiv table tr').remove();\n                        if (data.EventReminders.length == 0) ");
            
            #line 188 "js/Client.master.js.aspx"
                    @__w.Write("{\n                            eventsOpen = false;\n                        }");
            
            #line 189 "js/Client.master.js.aspx"
                    // With at least one reminder, #eventreminders is made visible by clearing its
                    // visibility style.
                    @__w.Write(" else $('#eventreminders').css('visibility', '');\n\n                        var nextDateFormat;\n                        for (var j = 0; j < data.EventReminders.length; j++) ");
            
            #line 191 "js/Client.master.js.aspx"
                    @__w.Write("{\n                            if(data.EventReminders[j].Event.IsAllDay) ");
            
            #line 192 "js/Client.master.js.aspx"
                    @__w.Write("{\n                                nextDateFormat = '");
            
            #line 193 "js/Client.master.js.aspx"
                    // GetJMoment output is placed in a single-quoted literal and later passed to
                    // moment's format. All-day events get the date-only pattern; other events get
                    // date and time.
                    @__w.Write(LS.User.Current().GetJMoment(LS.Enums.DateTimeFormats.Date, false, true, false));
            
            #line 193 "js/Client.master.js.aspx"
                    @__w.Write("';\n                            }");
            
            #line 194 "js/Client.master.js.aspx"
                    @__w.Write("else {\n                                nextDateFormat = '");
            
            #line 195 "js/Client.master.js.aspx"
                    @__w.Write(LS.User.Current().GetJMoment(LS.Enums.DateTimeFormats.DateTime, false, true, false));
            
            #line 195 "js/Client.master.js.aspx"
                    // reminderOrInfo is 'reminder' when ReminderTypes contains 0 and 'eventInfo'
                    // otherwise. Rows whose types contain neither 4 nor 5 become .popup rows with
                    // data-id and rel 'cal||' plus EventID. Rows with 4 or 5 get class
                    // removedevent, a default cursor and a white background.
                    @__w.Write("';\n                            }\n                            var reminderOrInfo = $.inArray(0, data.EventReminders[j].ReminderTypes) != -1 ? 'reminder' : 'eventInfo';\n                            var event = '<tr title=\"' + htmlEncode(data.EventReminders[j].Event.Title) + '\" ';\n                            if($.inArray(5, data.EventReminders[j].ReminderTypes) == -1 && $.inArray(4, data.EventReminders[j].ReminderTypes) == -1) event += 'class=\"popup eventRow '+reminderOrInfo+'\" data-id=\"' + data.EventReminders[j].Event.EventID + '\" rel=\"cal||' + data.EventReminders[j].Event.EventID + '\"';\n                            else event += 'class=\"removedevent eventRow '+reminderOrInfo+'\" style=\"cursor: default; background-color: #ffffff;\"';\n                            event += '><td valign=\"top\"><img src=\"");
            
            #line 199 "js/Client.master.js.aspx"
                    @__w.Write(LS.General.PathPrefix());
            
            #line 199 "js/Client.master.js.aspx"
                    // The icon suffix follows the types. Without 0: '_delete' if 5 is present,
                    // else '_edit'. With 0: '_repeat' for repeating events, else nothing. So types
                    // [5] give date_delete.png, and [0] on a repeating event gives
                    // date_repeat.png.
                    @__w.Write("images/date';\n                            event += $.inArray(0, data.EventReminders[j].ReminderTypes) == -1 ? ($.inArray(5, data.EventReminders[j].ReminderTypes) != -1 ? \"_delete\" : \"_edit\") : (data.EventReminders[j].Event.IsRepeating ? \"_repeat\" : \"\");\n                            event += '.png\" align=\"absbottom\" width=\"16\" height=\"16\" style=\"padding-top: 1px;\"/></td><td style=\"padding-right: 7px;white-space: nowrap;\">';\n                            if ($.inArray(5, data.EventReminders[j].ReminderTypes) == -1 && $.inArray(4, data.EventReminders[j].ReminderTypes) == -1) event += '<a class=\"stoppropagation\" style=\"display: inline-block; vertical-align: middle; width: 310px;\" href=\"");
            
            #line 201 "js/Client.master.js.aspx"
                    @__w.Write(LS.General.PathPrefix());
            
            #line 201 "js/Client.master.js.aspx"
                    // The link to Calendar/Default.aspx with reid and edit=1 is opened only for
                    // rows without 4 or 5 and closed under the same test. Rows without type 0 show
                    // title, start, summary, who changed it and when, plus a tick button. Rows
                    // with type 0 show due text and snooze and dismiss controls.
                    @__w.Write("Calendar/Default.aspx?reid=' + data.EventReminders[j].Event.EventID + '&edit=1\">';\n                            if($.inArray(0, data.EventReminders[j].ReminderTypes) == -1) ");
            
            #line 202 "js/Client.master.js.aspx"
                    @__w.Write("{\n                                event += '<div style=\"display: inline-block; max-width: 307px;width: 307px;vertical-align: middle\">';\n\n                                event += '<div><b style=\"white-space: nowrap;text-overflow: ellipsis;max-width: 310px;overflow: hidden;display: inline-block;\">' + htmlEncode(data.EventReminders[j].Event.Title) + '</b></div>';\n                                event += '<div style=\"max-width: 307px;\">' + (new moment(data.EventReminders[j].Event.Start).format(nextDateFormat) + (data.EventReminders[j].Event.IsAllDay ? ' (' + htmlEncode('");
            
            #line 205 "js/Client.master.js.aspx"
                    @__w.Write(LS.Tr.Do("all day", LS.Tr.TranslationEncoding.JavaScript));
            
            #line 205 "js/Client.master.js.aspx"
                    // The summary is added after a comma only when it is neither '' nor null.
                    // All-day events get the Tr.Do 'all day' text in brackets after the formatted
                    // start.
                    @__w.Write("') + ')' : '')) + (data.EventReminders[j].Event.Summary != '' && data.EventReminders[j].Event.Summary != null ? (', ' + htmlEncode(data.EventReminders[j].Event.Summary)) : '') + '</div>';\n                                event += '<div style=\"max-width: 307px;white-space: normal\"><b style=\"color: #334499; font-weight: normal;\">';\n                                event += htmlEncode(data.EventReminders[j].ReminderTypeString) + ' ' + htmlEncode('");
            
            #line 207 "js/Client.master.js.aspx"
                    @__w.Write(LS.Tr.Do("by", LS.Tr.TranslationEncoding.JavaScript));
            
            #line 207 "js/Client.master.js.aspx"
                    @__w.Write("') + ' ' + htmlEncode(data.EventReminders[j].User.Name) + '.</b>&nbsp;';\n                                event += '<b style=\"color: #334499; font-weight: normal; font-size: 11px;\">@' + new moment(data.EventReminders[j].ChangeDate).format(\"");
            
            #line 208 "js/Client.master.js.aspx"
                    // ChangeDate is formatted with the date-and-time pattern, inside a
                    // double-quoted literal.
                    @__w.Write(LS.User.Current().GetJMoment(LS.Enums.DateTimeFormats.DateTime, false, true, false));
            
            #line 208 "js/Client.master.js.aspx"
                    // The tick button carries EventID in data-id and ReminderID in data-info. The
                    // .checkevent handler posts both values.
                    @__w.Write("\") + '</b>';\n                                event += '</div>';\n                                event += '</div>';\n                                if ($.inArray(5, data.EventReminders[j].ReminderTypes) == -1 && $.inArray(4, data.EventReminders[j].ReminderTypes) == -1) event += '</a>';\n                                event += '<div style=\"text-align: right; width: 70px; vertical-align: middle; display: inline-block\">';\n                                event += '<b class=\"btn checkevent\" style=\"display:inline-block; margin-left: 10px;\" data-id=\"' + data.EventReminders[j].Event.EventID + '\" data-info=\"' + data.EventReminders[j].ReminderID + '\" title=\"clear\"><img alt=\"\" src=\"");
            
            #line 211 "js/Client.master.js.aspx"
                    @__w.Write(LS.General.PathPrefix());
            
            #line 211 "js/Client.master.js.aspx"
                    @__w.Write("images/tick.png\"/></b>';\n                                event += '</div>';\n\t\t                    ");
            
            #line 213 "js/Client.master.js.aspx"
                    @__w.Write("} else\n\t\t                    ");
            
            #line 214 "js/Client.master.js.aspx"
                    @__w.Write("{\n                                event += '<b style=\"white-space: nowrap;text-overflow: ellipsis;max-width: 300px;overflow: hidden;display: inline-block;\">' + htmlEncode(data.EventReminders[j].Event.Title) + '</b>';\n                                event += '<div style=\"max-width: 300px;\">' + (new moment(data.EventReminders[j].Date).format(nextDateFormat) + (data.EventReminders[j].Event.IsAllDay ? ' (' + htmlEncode('");
            
            #line 216 "js/Client.master.js.aspx"
                    @__w.Write(LS.Tr.Do("all day", LS.Tr.TranslationEncoding.JavaScript));
            
            #line 216 "js/Client.master.js.aspx"
                    // In reminder rows the date shown is the reminder's Date, not the event start.
                    // The due text turns red once the event start is earlier than the current
                    // time.
                    @__w.Write("') + ')' : '')) + (data.EventReminders[j].Event.Summary != '' && data.EventReminders[j].Event.Summary != null ? (', ' + htmlEncode(data.EventReminders[j].Event.Summary)) : '') + '</div>';\n                                event += '<div style=\"max-width: 300px;' + (new moment(data.EventReminders[j].Event.Start) < new Date() ? 'color: red;' : '') + '\">' + data.EventReminders[j].DueString + '</div>';\n                                if ($.inArray(5, data.EventReminders[j].ReminderTypes) == -1 && $.inArray(4, data.EventReminders[j].ReminderTypes) == -1) event += '</a>';\n                                event += '<div style=\"width: 380px;\">';\n                                event += '<select class=\"snoozeselect stylish\" style=\"width: 175px; float: left;\">' + $('#snoozeselect').clone().html() + '</select>';\n                                event += '<div style=\"margin-left: 5px;float: left;\" href=\"#\" rel=\"' + data.EventReminders[j].Event.EventID + '\" class=\"snoozeevent btn\"><b style=\"font-weight: normal;\">' + $('<div/>').text('");
            
            #line 221 "js/Client.master.js.aspx"
                    // Each row gets its own select, filled with a copy of the options in the
                    // page's #snoozeselect. The Snooze and Dismiss labels are escaped through a
                    // detached div.
                    @__w.Write(LS.Tr.Do("Snooze", LS.Tr.TranslationEncoding.JavaScript));
            
            #line 221 "js/Client.master.js.aspx"
                    @__w.Write("').html() + '</b></div>';\n                                event += '<div style=\"text-align: right; float: right;\">';\n                                event += '<div href=\"#\" rel=\"' + data.EventReminders[j].Event.EventID + '\" class=\"dismissevent btn\"><b style=\"font-weight: normal;\">' + $('<div/>').text('");
            
            #line 223 "js/Client.master.js.aspx"
                    @__w.Write(LS.Tr.Do("Dismiss", LS.Tr.TranslationEncoding.JavaScript));
            
            #line 223 "js/Client.master.js.aspx"
                    // After each row is appended, a reminder whose Date is already past has its
                    // .removableoptgroup removed from that row's snooze list, and the element
                    // after the group loses its label.
                    @__w.Write("').html() + '</b></div>';\n                                event += '</div>';\n                                event += '</div>';\n                            }\n                            \n                            event += '</td><td><div style=\"width: 10px;\">&nbsp;</div></td></tr>';\n                            \n\t\n\t                        $('#eventremindersdiv > div > table > tbody').append(event);\n\t                        if (new moment(data.EventReminders[j].Date) < new moment()) ");
            
            #line 231 "js/Client.master.js.aspx"
                    // The badge shows the number of reminders. With none, it is hidden, the arrows
                    // are repositioned and eventsOpen is reset.
                    @__w.Write("{\n\t\t                        $('#eventremindersdiv table tbody tr:last-child .removableoptgroup').next().attr('label', '');\n\t\t                        $('#eventremindersdiv table tbody tr:last-child .removableoptgroup').remove();\n\t                        }\n                        }\n                        $('#eventreminders span').html(data.EventReminders.length > 0 ? data.EventReminders.length : '');\n\n                        if (data.EventReminders.length > 0) ");
            
            #line 237 "js/Client.master.js.aspx"
                    @__w.Write("{\n\t                        $('#eventreminders').css('visibility', '');\n                        }");
            
            #line 239 "js/Client.master.js.aspx"
                    @__w.Write("\n                        else ");
            
            #line 240 "js/Client.master.js.aspx"
                    @__w.Write("{\n                            $('#eventreminders span').css('display', 'none');\n                            setPositionRightMenuItemArrow();\n                            eventsOpen = false;\n                        }\n                    }\n                    \n                    if (data.BuildingIndex) $('.buildingindex').show();\n                    else $('.buildingindex').hide();\n                });\n            ");
            
            #line 249 "js/Client.master.js.aspx"
                }
            }
            else
            {

            
            #line 253 "js/Client.master.js.aspx"
                // Users for whom IsAgent() is false send only this session ping on each
                // visible-tab heartbeat.
                @__w.Write("\n                $.get('");

            
            #line 254 "js/Client.master.js.aspx"
                @__w.Write(LS.General.PathPrefix());

            
            #line 254 "js/Client.master.js.aspx"
                @__w.Write("helpdesk/SessionHeartbeat.ashx'); \n            ");
            
            #line 255 "js/Client.master.js.aspx"
            }

            
            #line 255 "js/Client.master.js.aspx"
            // When the tab is hidden, every user's heartbeat sends only the session ping, whatever
            // branch was written above.
            @__w.Write("\n        }\n        else $.get('");

            
            #line 257 "js/Client.master.js.aspx"
            @__w.Write(LS.General.PathPrefix());

            
            #line 257 "js/Client.master.js.aspx"
            @__w.Write("helpdesk/SessionHeartbeat.ashx'); \n    }\n\n");

            
            #line 260 "js/Client.master.js.aspx"
            // Written only when either switch is off. This block holds the click-to-open panels,
            // outside-click closing, clear, snooze and dismiss handlers. It also defines
            // setEventsAmount, setPositionRightMenuItemArrow, disableNotifications and
            // notificationsListDisplay.
            if (!LS.Utility.ApplicationProperties.IsUiModernizationEnabled() || !Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)
            {

            
            #line 261 "js/Client.master.js.aspx"
                @__w.Write("\n    $(document).on('click', '#scanservernotifications > a, #notifications > a, #unassignedtickets > a, #eventreminders a', function(e) ");
            
            #line 261 "js/Client.master.js.aspx"
                // Clicking a menu link toggles the panel whose id is the parent's id plus 'div';
                // for example, parent #notifications opens #notificationsdiv. Opening sets
                // eventsOpen and clears the badge text inside the panel. Opening the notifications
                // panel also posts notificationschecked.
                @__w.Write("{\n        e.preventDefault();\n        var id = '#' + $(this).parent().attr('id') + 'div';\n        if($(id).css('display') == 'none') ");
            
            #line 264 "js/Client.master.js.aspx"
                // Panel height is capped: the panel gets min(window height, 500) minus 10 and its
                // inner div min(height, 470) minus 40. An 800 px window gives 490 and 430; a 400
                // px window gives 390 and 360.
                @__w.Write("{\n            eventsOpen = true;\n            $(id).show();\n            $(id + ' span').html('');\n            $(id).css('max-height', ($(window).height() > 500 ? 500 : $(window).height()) - 10 + 'px');\n            $(id).css('*height', ($(window).height() > 500 ? 500 : $(window).height()) - 10 + 'px');\n            $(id + ' > div').css('max-height', ($(window).height() > 470 ? 470 : $(window).height()) - 40 + 'px');\n            $(id + ' > div').css('*height', ($(window).height() > 470 ? 470 : $(window).height()) - 40 + 'px');\n            if(id == '#notificationsdiv') $.post('");
            
            #line 270 "js/Client.master.js.aspx"
                @__w.Write(LS.General.PathPrefix());
            
            #line 270 "js/Client.master.js.aspx"
                @__w.Write("helpdesk/helpdeskactions.aspx?action=notificationschecked');\n        }\n        else ");
            
            #line 271 "js/Client.master.js.aspx"
                // A click on an open panel's link hides it again and clears eventsOpen, so the
                // next heartbeat may rebuild reminders.
                @__w.Write("{\n            eventsOpen = false;\n            $(this).parent().find(id).hide();\n        }\n    });\n    $(document).on('click', function(e) ");
            
            #line 274 "js/Client.master.js.aspx"
                // A document click hides each panel unless the target's parent or grandparent is
                // that panel's menu item, or the target's parent has class stoppropagation. The
                // reminder panel also stays open for clicks on or inside the snooze, dismiss and
                // snooze-select elements; closing it resets eventsOpen.
                @__w.Write("{\n        if ($(e.target).parent().attr('id') != 'notifications' && $(e.target).parent().parent().attr('id') != 'notifications' && !$(e.target).parent().hasClass('stoppropagation')) $('#notificationsdiv').hide();\n        if ($(e.target).parent().attr('id') != 'unassignedtickets' && $(e.target).parent().parent().attr('id') != 'unassignedtickets' && !$(e.target).parent().hasClass('stoppropagation')) $('#unassignedticketsdiv').hide();\n        if ($(e.target).parent().attr('id') != 'eventreminders' && $(e.target).parent().parent().attr('id') != 'eventreminders' && !$(e.target).hasClass('snoozeevent') && !$(e.target).hasClass('dismissevent') && !$(e.target).hasClass('snoozeselect') && !$(e.target).parent().hasClass('snoozeselect') && !$(e.target).parent().parent().hasClass('snoozeselect') && !$(e.target).parent().hasClass('snoozeevent') && !$(e.target).parent().hasClass('dismissevent')) ");
            
            #line 277 "js/Client.master.js.aspx"
                @__w.Write("{\n            $('#eventremindersdiv').hide(); \n            eventsOpen = false;\n        } \n    });\n    \n    $(document).on('mouseover', '.notificationcheck', function(e) ");
            
            #line 280 "js/Client.master.js.aspx"
                // Hovering a tick image scales it to 1.1 with the prefixed and standard transform
                // properties; mouseout restores scale 1.
                @__w.Write("{\n        $(this).css({ '-ms-transform': 'scale(1.1,1.1)', '-webkit-transform': 'scale(1.1,1.1)', 'transform': 'scale(1.1,1.1)' });\n    });\n    $(document).on('mouseout', '.notificationcheck', function(e) ");
            
            #line 283 "js/Client.master.js.aspx"
                @__w.Write("{\n        $(this).css({ '-ms-transform': 'scale(1,1)', '-webkit-transform': 'scale(1,1)', 'transform': 'scale(1,1)' });\n    });\n\n    $(document).on('click', '#notificationsdiv table tr td:nth-child(1)', function(e) ");
            
            #line 286 "js/Client.master.js.aspx"
                // Clicks in a notification row's first cell stop propagating, so the document
                // click handler above does not process them.
                @__w.Write("{\n            e.stopPropagation();\n    });\n\n    $(document).on('click', '.notificationcheck', function(e) ");
            
            #line 289 "js/Client.master.js.aspx"
                @__w.Write("{\n        e.stopPropagation();\n        e.preventDefault();\n        var element = $(this);\n        var id = '';\n        element.parent().parent().find('.notificationhistoryid').each(function() ");
            
            #line 292 "js/Client.master.js.aspx"
                // Every history id in the row is collected comma-joined, for example '31,32'. The
                // row, #hvr and #load are cleared before the post is sent, so the row disappears
                // without waiting for the server.
                @__w.Write("{\n            if (id != '') id += ',';\n            id += $(this).html();\n        });\n        element.parent().parent().remove();\n        $('#hvr').remove();\n        $('#load').hide();              //remove hover info\n        \n        $.post('");
            
            #line 297 "js/Client.master.js.aspx"
                @__w.Write(LS.General.PathPrefix());
            
            #line 297 "js/Client.master.js.aspx"
                @__w.Write("helpdesk/HelpdeskActions2.aspx?action=checknotification', { id: id }, function(data) ");
            
            #line 297 "js/Client.master.js.aspx"
                @__w.Write("{\n            data = JSON.parse(data);\n            if (!data.Error) ");
            
            #line 299 "js/Client.master.js.aspx"
                // On a reply without Error, AddedRows[0] is read as the new notification count.
                // Zero or less hides the badge and the panel; the span before the panel gets the
                // count even when it is zero.
                @__w.Write("{\n                var notificationCount  = data.AddedRows[0];\n                $('#notifications span').html(notificationCount > 0 ? notificationCount : '');\n                if(notificationCount <= 0) ");
            
            #line 301 "js/Client.master.js.aspx"
                @__w.Write("{\n                    $('#notifications span').hide();\n                    $('#notificationsdiv').hide();\n                }\n\n                $('#notifications > a img').attr('src', '");
            
            #line 305 "js/Client.master.js.aspx"
                @__w.Write(LS.General.PathPrefix());
            
            #line 305 "js/Client.master.js.aspx"
                @__w.Write("images/notification.png');\n                $('#notificationsdiv').prev().find('span').html(notificationCount);\n            }\n        });\n    });\n    \n    $(document).on('click', '.snoozeevent', function(e) ");
            
            #line 310 "js/Client.master.js.aspx"
                // The minutes come from the select just before the button. Every row holding a
                // snooze button with the same rel is removed. The post is not awaited, and the
                // badge is recounted from the rows that remain.
                @__w.Write("{\n        e.preventDefault();\n        e.stopPropagation();\n        var id = $(this).attr('rel');\n        var min = $(this).prev().val();\n        $('.snoozeevent[rel=\"' + id + '\"]').closest('tr').remove();\n        $('#load').hide();              //remove hover info\n        $.post('");
            
            #line 315 "js/Client.master.js.aspx"
                @__w.Write(LS.General.PathPrefix());
            
            #line 315 "js/Client.master.js.aspx"
                @__w.Write("helpdesk/HelpdeskActions2.aspx?action=snoozeevent', {eid:id, min:min});\n        setEventsAmount();\n        return false;\n    });\n    $(document).on('click', '.dismissevent', function(e) ");
            
            #line 318 "js/Client.master.js.aspx"
                // Dismiss works like snooze but posts only the event id, to HelpdeskActions.aspx
                // rather than HelpdeskActions2.aspx.
                @__w.Write("{\n        e.preventDefault();\n        e.stopPropagation();\n        var id = $(this).attr('rel');\n        $('.dismissevent[rel=\"' + id + '\"]').closest('tr').remove();\n        $('#load').hide();              //remove hover info\n        $.post('");
            
            #line 322 "js/Client.master.js.aspx"
                @__w.Write(LS.General.PathPrefix());
            
            #line 322 "js/Client.master.js.aspx"
                @__w.Write("helpdesk/HelpdeskActions.aspx?action=dismissevent', {eid:id});\n        setEventsAmount();\n        return false;\n    });\n    $(document).on('click', '#eventremindersdiv select', function(e) ");
            
            #line 325 "js/Client.master.js.aspx"
                // Clicks on a reminder's select stop here, so picking a snooze time neither closes
                // the panel nor triggers row handlers.
                @__w.Write("{\n        e.preventDefault();\n        e.stopPropagation();\n    });\n\n    function setEventsAmount() ");
            
            #line 328 "js/Client.master.js.aspx"
                // setEventsAmount recounts the rows left in the reminder table. Three rows set the
                // badge to 3. Zero rows hide the badge, reposition the arrows and hide the panel.
                @__w.Write("{\n        $('#eventreminders span').html($('#eventremindersdiv table tr').length > 0 ? $('#eventremindersdiv table tr').length : '');\n        if($('#eventremindersdiv table tr').length > 0) $('#eventreminders').css('visibility', '');\n        else ");
            
            #line 330 "js/Client.master.js.aspx"
                @__w.Write("{\n            $('#eventreminders span').css('display', 'none');\n            setPositionRightMenuItemArrow();\n            $('#eventremindersdiv').hide();\n        }\n    }\n\n    function setPositionRightMenuItemArrow() ");
            
            #line 334 "js/Client.master.js.aspx"
                // The arrow offsets are the width before #userdetails plus 104, 163 and 234, minus
                // 5, 20 and 25 when modernization is on; the server writes the number and parseInt
                // reads it in the browser. With a width of 100 and modernization on, the offsets
                // are 199, 243 and 309 px.
                @__w.Write("{\n        var userwidth = $('#userdetails').prev().width();\n        $('#eventremindersdiv .rightmenuitemarrow').css({'right': userwidth + 104 - parseInt('");
            
            #line 335 "js/Client.master.js.aspx"
                @__w.Write(System.Web.HttpUtility.HtmlEncode((LS.Utility.ApplicationProperties.IsUiModernizationEnabled() ? 5 : 0)));
            
            #line 335 "js/Client.master.js.aspx"
                @__w.Write("') + 'px'});\n        $('#notificationsdiv .rightmenuitemarrow').css({'right': userwidth + 163 - parseInt('");
            
            #line 336 "js/Client.master.js.aspx"
                @__w.Write(System.Web.HttpUtility.HtmlEncode((LS.Utility.ApplicationProperties.IsUiModernizationEnabled() ? 20 : 0)));
            
            #line 336 "js/Client.master.js.aspx"
                @__w.Write("') + 'px'});\n        $('#unassignedticketsdiv .rightmenuitemarrow').css({'right' : userwidth + 234 - parseInt('");
            
            #line 337 "js/Client.master.js.aspx"
                @__w.Write(System.Web.HttpUtility.HtmlEncode((LS.Utility.ApplicationProperties.IsUiModernizationEnabled() ? 25 : 0)));
            
            #line 337 "js/Client.master.js.aspx"
                @__w.Write("') + 'px'});\n    }\n\n    $(document).on('click', '#clearallnotifications', function(e) ");
            
            #line 340 "js/Client.master.js.aspx"
                // Collects the history-id text of every notification row except
                // #noNotificationsRow; a row without that div adds ''. The ids are posted
                // comma-joined, so ['31','40'] becomes '31,40'.
                @__w.Write("{\n        e.preventDefault();\n        var ids = new Array();       \n        $(\"#notificationsdiv table tr:not(#noNotificationsRow)\").each(function()");
            
            #line 342 "js/Client.master.js.aspx"
                @__w.Write("{");
            
            #line 342 "js/Client.master.js.aspx"
                @__w.Write("ids.push($(this).find(\".notificationhistoryid\").text());");
            
            #line 342 "js/Client.master.js.aspx"
                @__w.Write("}");
            
            #line 342 "js/Client.master.js.aspx"
                @__w.Write(");\n        $.post('");
            
            #line 343 "js/Client.master.js.aspx"
                @__w.Write(LS.General.PathPrefix());
            
            #line 343 "js/Client.master.js.aspx"
                @__w.Write("helpdesk/HelpdeskActions2.aspx?action=clearallnotifications', {ids: ids.join()}, function()");
            
            #line 343 "js/Client.master.js.aspx"
                // After the reply, the rows are removed and the badge is lowered by the number of
                // ids sent. A badge of 5 with 2 ids becomes 3; a badge of 2 with 2 ids calls
                // disableNotifications. heartbeat then runs once to resync the panels.
                @__w.Write("{\n            $('#notificationsdiv tr:not(#noNotificationsRow)').remove();\n            var count = parseInt($('#notifications span').text());\n            if(count - ids.length <= 0)");
            
            #line 346 "js/Client.master.js.aspx"
                @__w.Write("{\n                disableNotifications();\n            }else");
            
            #line 347 "js/Client.master.js.aspx"
                @__w.Write("{\n                $('#notifications span').text(count - ids.length);\n            }\n            heartbeat();\n        });\n    });\n\n    function disableNotifications() ");
            
            #line 352 "js/Client.master.js.aspx"
                // Hides the badge, then shows the empty state. With both switches on, the existing
                // #noNotificationsRow is shown; otherwise a row with the Tr.Do 'No notifications'
                // text is appended. The arrows are laid out again last.
                @__w.Write("{\n        $('#notifications span').hide();\n        ");

            
            #line 353 "js/Client.master.js.aspx"
                if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled() && Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled) {

            
            #line 353 "js/Client.master.js.aspx"
                    @__w.Write("\n            $('#noNotificationsRow').show();\n        ");

            
            #line 355 "js/Client.master.js.aspx"
                } else {

            
            #line 356 "js/Client.master.js.aspx"
                    @__w.Write("\n            $('#notificationsdiv table tbody').append('<tr><td style=\"padding-left:5px\"><div>");
            
            #line 357 "js/Client.master.js.aspx"
                    @__w.Write(LS.Tr.Do("No notifications", LS.Tr.TranslationEncoding.JavaScript));
            
            #line 357 "js/Client.master.js.aspx"
                    @__w.Write(".</div><\\/td><\\/tr>');\n        ");
            
            #line 358 "js/Client.master.js.aspx"
                }

            
            #line 358 "js/Client.master.js.aspx"
                @__w.Write("\n        notificationsListDisplay();\n    }\n\n    function notificationsListDisplay() ");
            
            #line 362 "js/Client.master.js.aspx"
                // For each direct child div of #menunotifications, the arrow's right offset is
                // window width minus the element's left offset minus 17, or 22 without
                // modernization. A 1280 px window with left 1100 gives 163 px. The inner div is
                // pinned at right 60 or 130 px.
                @__w.Write("{\n        $('#menunotifications > div').each(function() ");
            
            #line 363 "js/Client.master.js.aspx"
                @__w.Write("{\n            $(this).find('.rightmenuitemarrow').css({'right' : (parseInt($(window).width()) - parseInt($(this).offset().left)) - parseInt('");
            
            #line 364 "js/Client.master.js.aspx"
                @__w.Write(System.Web.HttpUtility.HtmlEncode((LS.Utility.ApplicationProperties.IsUiModernizationEnabled() ? 17 : 22)));
            
            #line 364 "js/Client.master.js.aspx"
                @__w.Write(" ') + 'px'});\n            $(this).find('> div').css({'right' : '");
            
            #line 365 "js/Client.master.js.aspx"
                @__w.Write(System.Web.HttpUtility.HtmlEncode((LS.Utility.ApplicationProperties.IsUiModernizationEnabled() ? 60 : 130)));
            
            #line 365 "js/Client.master.js.aspx"
                @__w.Write("px'});\n        });\n    }\n    \n    $(document).on('click', '.checkevent', function(e) ");
            
            #line 368 "js/Client.master.js.aspx"
                // Posts the event and reminder ids from the clicked tick, removes every .eventRow
                // holding a tick with that data-id, clears the hover box and recounts the badge.
                // The post is not awaited.
                @__w.Write("{\n        e.preventDefault();\n        e.stopPropagation();\n        var id = $(this).attr('data-id');\n        var info = $(this).attr('data-info'); \n        $.post('");
            
            #line 372 "js/Client.master.js.aspx"
                @__w.Write(LS.General.PathPrefix());
            
            #line 372 "js/Client.master.js.aspx"
                @__w.Write("helpdesk/HelpdeskActions2.aspx?action=checkevent', {eid:id, iid:info});\n        $('.checkevent[data-id=\"' + id + '\"]').parents(\".eventRow\").remove();\n        $('#hvr').remove();\n        $('#load').hide();              //remove hover info\n        setEventsAmount();\n    });\n");
            
            #line 376 "js/Client.master.js.aspx"
            }

            
            #line 376 "js/Client.master.js.aspx"
            // Returning false from dragstart blocks native dragging of buttons, next/prev controls
            // and images, except images with the ui-draggable or draggable class.
            @__w.Write("\n\n$(document).on('dragstart', '.btn, img:not(.ui-draggable):not(.draggable), .nextbtn, .prevbtn', function() ");
            
            #line 378 "js/Client.master.js.aspx"
            @__w.Write("{\n        return false;\n    });\n    \n$(document).on('click', '#gototicket', function(e) ");
            
            #line 380 "js/Client.master.js.aspx"
            // StandardDialog receives the jumptoticket action URL, a Tr.Do string and a callback.
            // The reply is parsed as JSON; without Error, Emsg is used as the ticket id in the
            // redirect URL.
            @__w.Write("{\n    e.preventDefault();\n    StandardDialog('");
            
            #line 381 "js/Client.master.js.aspx"
            @__w.Write(LS.General.PathPrefix());
            
            #line 381 "js/Client.master.js.aspx"
            @__w.Write("helpdesk/HelpdeskActions.aspx?action=jumptoticket', '");
            
            #line 381 "js/Client.master.js.aspx"
            @__w.Write(LS.Tr.Do("Go to ticket nr", LS.Tr.TranslationEncoding.JavaScript));
            
            #line 381 "js/Client.master.js.aspx"
            @__w.Write("', function (data) ");
            
            #line 381 "js/Client.master.js.aspx"
            @__w.Write("{\n        var dat = JSON.parse(data);\n        if (!dat.Error) ");
            
            #line 383 "js/Client.master.js.aspx"
            @__w.Write("{\n            window.location = '");
            
            #line 384 "js/Client.master.js.aspx"
            @__w.Write(LS.General.PathPrefix());
            
            #line 384 "js/Client.master.js.aspx"
            @__w.Write("helpdesk/ticket.aspx?tid=' + dat.Emsg;\n        ");
            
            #line 385 "js/Client.master.js.aspx"
            @__w.Write("}  \n        ");
            
            #line 386 "js/Client.master.js.aspx"
            @__w.Write("else ");
            
            #line 387 "js/Client.master.js.aspx"
            // On error, Emsg is added to the dialog's button pane. It is appended to an existing
            // .verror there, or a new .verror block is prepended if none exists.
            @__w.Write("{\n            $('.verror').html('');\n            if ($('#DialogLoader').parent().find('.ui-dialog-buttonpane .verror').length > 0) $('#DialogLoader').parent().find('.ui-dialog-buttonpane .verror').html($('#DialogLoader').parent().find('.ui-dialog-buttonpane .verror').html() + '<span class=\"rred\">' + dat.Emsg + '</span>');\n            else $('#DialogLoader').parent().find('.ui-dialog-buttonpane').prepend('<div class=\"verror\" data-cy=\"errormessage\"  style=\"float: left;\"><span class=\"rred\">' + dat.Emsg + '</span><br></div>');\n            return false;\n        }\n    });\n});\n\n$(document).on('click', '#inactiveagenterror a.btn', function(e) ");
            
            #line 394 "js/Client.master.js.aspx"
            // Posts inactiveagenterror and removes the clicked button's parent element at once,
            // without waiting for the reply.
            @__w.Write("{\n    e.preventDefault();\n    $.post('");
            
            #line 395 "js/Client.master.js.aspx"
            @__w.Write(LS.General.PathPrefix());
            
            #line 395 "js/Client.master.js.aspx"
            @__w.Write("helpdesk/HelpdeskActions2.aspx?action=inactiveagenterror');\n    $(this).parent().remove();\n});\n");

        }
        
        /// <summary>
        /// The order matters. The base setup runs first, then __BuildControlTree installs the
        /// content type and the render delegate, then the shared dependencies are registered.
        /// ValidateInput last marks the request's input collections for validation when they are
        /// read.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            @__BuildControlTree(this);
            this.AddWrappedFileDependencies(@__fileDependencies);
            this.Request.ValidateInput();
        }

        /// <summary>
        /// Returns a fixed value for this page type, the same for every instance.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode()
        {
            return -1720408801;
        }
        /// <summary>
        /// Adds nothing to the base handler. The base page lifecycle runs FrameworkInitialize and
        /// ends in the render delegate that writes the script.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(global::System.Web.HttpContext context)
        {
            base.ProcessRequest(context);
        }
    }
}
