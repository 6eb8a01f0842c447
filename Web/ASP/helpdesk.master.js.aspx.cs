/*
 * Renders a JavaScript file for the helpdesk pages and fills server values into the script text:
 * the path prefix, translations, the user's language, date formats and agent status, the menu
 * height and feature toggles, plus the request values agent, aa and customheader. The constructor
 * sets the virtual path and builds the shared dependency list once. FrameworkInitialize then calls
 * __BuildControlTree, which sets the response type and registers __Render__control1 as the only
 * render step. In the browser, makeCustomField builds field rows. editAction records each change
 * in alteredCustomfields and inserts linked sub-fields, and RemoveCustomFieldsChained drops the
 * sub-fields whose parent value no longer links them.
 */
namespace ASP
{
    using System;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.Security;
    using System.Web.Profile;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using global::Ralvorix.FeatureToggles;
    using global::LS;
    using global::LS.Enums;

    /// <summary>
    /// This page serves only JavaScript. IReadOnlySessionState lets it read the session without
    /// taking the session write lock, so it does not hold up other requests from the same user.
    /// </summary>
    public class js_helpdesk_master_js_aspx : System.Web.UI.Page, System.Web.SessionState.IReadOnlySessionState, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler
    {
        /// <summary>
        /// This flag is shared by every instance in the application domain, so the dependency list
        /// is built once.
        /// </summary>
        private static bool @__initialized;

        /// <summary>
        /// Holds the object returned by GetWrappedFileDependencies for the page's own markup path.
        /// It is null until the first constructor stores it, and FrameworkInitialize passes it
        /// unchanged to AddWrappedFileDependencies on every request.
        /// </summary>
        private static object @__fileDependencies;

        /// <summary>
        /// A new instance is created for each request. AppRelativeVirtualPath is set on every
        /// instance, but the dependency list is built only while __initialized is still false.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public js_helpdesk_master_js_aspx()
        {
            this.AppRelativeVirtualPath = "~/js/helpdesk.master.js.aspx";
            // The check is not locked. Two first requests may both build the list, and each would
            // store the same result.
            if ((global::ASP.js_helpdesk_master_js_aspx.@__initialized == false))
            {
                // The page lists exactly one dependency, its own app-relative path, which is the
                // same path assigned to AppRelativeVirtualPath above.
                string[] dependencies = new string[1];
                dependencies[0] = "~/js/helpdesk.master.js.aspx";
                // The wrapped dependencies are reused by FrameworkInitialize on every request.
                global::ASP.js_helpdesk_master_js_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                // The flag is set only after the wrapped list has been stored. From then on, new
                // instances skip the block and reuse the stored list.
                global::ASP.js_helpdesk_master_js_aspx.@__initialized = true;
            }
        }
        
        /// <summary>
        /// Gives typed access to the current request's profile. The cast yields null when
        /// Context.Profile is null and throws InvalidCastException if the profile is of another
        /// type.
        /// </summary>
        protected global::System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }

        /// <summary>
        /// With false, Page_Load-style methods are not wired up by name, so none run for this page.
        /// </summary>
        protected override global::System.Boolean SupportAutoEvents
        {
            get
            {
                return false;
            }
        }
        
        /// <summary>
        /// Casts the request's application object to the application's global_asax type so its
        /// members can be reached from the page. An application object of another type would make
        /// the cast throw.
        /// </summary>
        protected global::ASP.global_asax ApplicationInstance
        {
            get
            {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.js_helpdesk_master_js_aspx @__ctrl)
        {
            // The response is served as script, and view state and event validation are off
            // because no form is posted back.
            this.ContentType = "text/javascript";
            // UTF-8 output keeps translated texts with non-ASCII letters intact in the script that
            // the browser receives.
            this.ResponseEncoding = "utf-8";
            this.EnableViewState = false;
            this.EnableEventValidation = false;
            // The culture is set before rendering so translated texts and formats follow the user.
            this.InitializeCulture();
            // With a render delegate set, rendering the page calls __Render__control1 with the
            // response writer instead of rendering child controls, so every byte of the script
            // comes from that method.
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(@__Render__control1));
        }
        
        /// <summary>
        /// This writes the whole script. Server values are written straight into JavaScript
        /// literals, so each must stay inside its quotes.
        /// </summary>
        private void @__Render__control1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer)
        {

    // Response.Expires is in minutes, so 60*24*7 = 10080 minutes, one week. A browser may keep its
    // copy that long, together with the language, agent and query-dependent branches it was built
    // with.
    Response.Expires = 60*24*7;
    
// webaccess is declared with var at top level, so the close-tab handler reads it as webaccess and
// the tab hover code reads it as window.webaccess; both names refer to the same value.
__w.Write(@"

var webaccess = '");
// The value is written inside a single-quoted literal. Only the exact string "1" makes webaccess
// true; a missing or other value gives false.
__w.Write(System.Web.HttpUtility.HtmlEncode(Request["aa"]));
// nrjump, shorcutignore and shuvtabs are page-wide globals. shuvtabs is -1, 0 or 1 and drives the
// tab scrolling in movetab.
__w.Write(@"' == '1' ? true : false;
var nrjump = '';
var shorcutignore = false;
var shuvtabs = 0;

$(document).ready(function() {

    if(window.askforemail) 
    {
        StandardDialog('");
// Every relative URL is prefixed with PathPrefix so it resolves from the application root.
__w.Write(LS.General.PathPrefix());
__w.Write(@"helpdesk/HelpdeskActions.aspx?action=submitemail','");
// Encoding for JavaScript lets the translated title sit inside the single quotes around it without
// ending the literal early.
__w.Write(LS.Tr.Do("Getting Started", LS.Tr.TranslationEncoding.JavaScript));
// The reply is JSON. AddedRows[0][0] of '-1' means the address already exists and '-2' means it
// belongs to another user; anything else reloads the page.
__w.Write(@"',function(data){
            data = JSON.parse(data);
            if (data.AddedRows[0][0] == '-1') {
                var test;
                CustomConfirmdialog('");
// The question is built from two translated pieces joined with ". " and ended with "?".
__w.Write(LS.Tr.Do("This email-address is already found in the database", LS.Tr.TranslationEncoding.JavaScript));
__w.Write(". ");
__w.Write(LS.Tr.Do("Do you want to ask an administrator to assign it to you", LS.Tr.TranslationEncoding.JavaScript));
__w.Write(@"?', function(conf2) {
                    test = conf2;
                    if (conf2) {
                        $.post('");
// Two action pages are used in this script: HelpdeskActions.aspx for submitemail and
// getcustfields, and HelpdeskActions2.aspx for asksubmitemail, closetab and changefiltersorder.
// Each URL starts with the same PathPrefix.
__w.Write(LS.General.PathPrefix());
// The address to request is taken from AddedRows[0][1]. After the request the loader dialog is
// destroyed and the page reloads.
__w.Write(@"helpdesk/HelpdeskActions2.aspx?action=asksubmitemail', { email: data.AddedRows[0][1] }, function() {
                            CustomAlert('");
// CustomAlert takes the message, the title and an icon type. The message gets a period appended
// after translation, and the title is translated separately as "Info".
__w.Write(LS.Tr.Do("A request has been sent", LS.Tr.TranslationEncoding.JavaScript));
__w.Write(@".', '");
__w.Write(LS.Tr.Do("Info", LS.Tr.TranslationEncoding.JavaScript));
__w.Write(@"', 'info');
                            $( ""#DialogLoader"" ).dialog( ""destroy"" );
                            window.location.reload();
                        });
                    } else return false;
                });
                return false;
            } else if (data.AddedRows[0][0] == '-2') {
                CustomAlert('");
// This text ends with the "!" written after it.
__w.Write(LS.Tr.Do("This email-address is already assigned to another user! Please enter another email-address", LS.Tr.TranslationEncoding.JavaScript));
__w.Write(@"!', '");
__w.Write(LS.Tr.Do("Info", LS.Tr.TranslationEncoding.JavaScript));
__w.Write(@"', 'info');
                return false;
            }
            else window.location.reload();
        });
    }

    $('#hdMenuLeft').css('height', $(window).height() - parseInt('");
// The left menu fills the window minus the menu height + 65. For example, a menu height of 61 on a
// 900px window leaves 900 - 126 = 774px. The resize handler uses the same offset.
__w.Write(System.Web.HttpUtility.HtmlEncode((LS.General.GetMenuHeight() + 65)));
// The menu offset is written inside parseInt('...'), so the number arrives in the browser as a
// string and is turned back into a number there. With a menu height of 61 the text is '126'.
__w.Write("\') + \'px\');\r\n                \r\n    ");
 // Agents get the open ticket tab placed before the last tab; everyone else gets it after the last
 // tab.
 if(Request["agent"] == "1") { 
// The tab's li is two levels above .opentickettab, hence parent().parent().
__w.Write("\r\n        $(\'#tickettabs > li:last\').before($(\'.opentickettab\').parent().parent());\r\n    ");
}   else { 
// Both branches move the same list item; only the insertion side differs. If #tickettabs has no
// li, the jQuery set for li:last is empty and neither before nor after inserts anything.
__w.Write("\r\n        $(\'#tickettabs > li:last\').after($(\'.opentickettab\').parent().parent());\r\n    ");
 } 
// The moved tab's inner div is shown. A resize is then triggered so the heights set in the resize
// handler apply at once.
__w.Write(@"
    $('.opentickettab').parent().parent().find('div').show();

                
    $(window).trigger('resize');
                
    if($.browser.chrome) $('#tickstonewtab').remove();
            
    ");
 // Only agents get drag-and-drop ordering of filter tabs. Elements with class nodrag cannot start
 // a drag.
 if (Request["agent"] == "1") { 
// While dragging, window.isActive is false and it goes back to true on stop. The placeholder is
// hidden whenever it would land in position 0.
__w.Write(@"
        $(""#tickettabs"").sortable({

            placeholder: 'ui-state-highlight', 
    	    tolerance: 'pointer',
            items: ""li.filtertab"",
            cancel: "".nodrag"",
            forcePlaceholderSize:true,
            start: function(e, ui){
                ui.helper.height('15');
                ui.helper.width(parseInt($(ui.item).width()) + 10);
                ui.placeholder.height('15');
                window.isActive = false;
            },
            change: function(event, ui){
                if(ui.placeholder.index() == 0){
                        $(ui.placeholder).hide();
                }
            },
    	    stop: function(event, ui) {
                if($(ui.item).prev().attr('id') != undefined) {
                    $(ui.item).prev().attr('id').replace('tabid', '');
                }
	            var order = '';
	            $('#tickettabs li.filtertab').each(function() {
	                if (order != '') order += ',';
	                order += $(this).attr('data-fid');
	            });
	            $.post('");
// The order is posted as the tabs' data-fid values joined by commas in their new DOM order, for
// example "2,0,1".
__w.Write(LS.General.PathPrefix());
// On success each tab is renumbered 0..n-1, covering its id, data-fid and fid link. This keeps
// later drags and links in step with the order just saved.
__w.Write(@"helpdesk/HelpdeskActions2.aspx?action=changefiltersorder', { order: order }, function(data) {
	                data = JSON.parse(data);
	                if (data.Error) CustomAlert(data.Emsg, 'Error', 'error');
	                else {
	                    var teller = 0;
	                    $('#tickettabs li.filtertab').each(function() {
	                        $(this).find('.selecttab').attr('id', 'filtertab' + teller);
	                        $(this).attr('data-fid', teller);
	                        $(this).find('div a:first-child').attr('href', '");
// teller++ runs after the URL is built, so the first tab links to fid=0 and the last to fid=n-1.
__w.Write(LS.General.PathPrefix());
// window.isActive is set back to true right after the post is sent, not in its callback, so it is
// already true while the order request is still running.
__w.Write(@"helpdesk/Tickets.aspx?fid=' + (teller++));
	                    });
	                }
	            });
                window.isActive = true;
	        }
        });
    ");
 } 
// Action and option list items take their hover title from their direct span text. With 30 or more
// filters (window.filtercount > 29) the links for adding a custom filter are removed.
__w.Write(@"

    $('#ticketactionslist li').each(function() {
        $(this).attr('title', $(this).find('> span').text());
    });
    $('#ticketoptions ul li').each(function() {
        $(this).attr('title', $(this).find('> span').text());
    });
    
    if(parseInt(window.filtercount) > 29) $('#selectcustomfilter ul a').remove();
});
            
$(document).on('click', '#newtickettabclose', function (e) {
    e.preventDefault();
    var link = $(this).attr('href');
    var element = $(this);
    CustomConfirmdialog('Are you sure you want to close this tab without saving?', function (data) {
        if (data) {
            if (link == '#') {
                $.post('");
// An href of '#' marks the unsaved new-ticket tab. It is closed on the server with id '0'; any
// other link is followed instead.
__w.Write(LS.General.PathPrefix());
// The tab is only removed from the page after the server has answered.
__w.Write(@"helpdesk/HelpdeskActions2.aspx?action=closetab', { ""id"": '0' }, function (dat) {
                    element.parent().next().remove();
                    element.parent().prev().remove();
                    element.parent().remove();
                });
            }
            else window.location = link;
        }
        else return false;
    });
});

$(document).on('click', '.closetab, .closefiltertab', function (e) {
    e.preventDefault();
    var element = $(this);
    if(webaccess || '");
// This value sits inside a JavaScript string literal, hence JavaScriptStringEncode. The
// neighbouring separators are removed unless customheader is "1" without webaccess.
__w.Write(System.Web.HttpUtility.JavaScriptStringEncode(Request["customheader"]));
// The button's data-id is used twice: to find the matching .hdfiltermenuitem and as the posted id.
// The resize event is triggered right after the DOM removal and before the post, so layout heights
// refresh without waiting for the server.
__w.Write(@"' != '1')
    {
        element.parent().next().remove();
        element.parent().prev().remove();     
    }
    $('.hdfiltermenuitem[data-id=""' + element.data('id') + '""]').remove();
    element.parent().remove();
    $(window).trigger('resize');
    $.post('");
// Type 1 means a ticket tab (closetab) and type 2 a filter tab. The reply is read as the new tab
// count.
__w.Write(LS.General.PathPrefix());
// The matching filter menu item is removed together with the tab, so both lists stay in step.
__w.Write("helpdesk/HelpdeskActions2.aspx?action=closetab&type=\' + (element.hasClass(\'closetab\') ? \'1\' : \'2\'), { \"id\": $(this).data(\'id\') }, function (dat) {\r\n        window.tabscount = parseInt(dat);\r\n    });\r\n});\r\n            \r\n$(window).resize(function() {\r\n    $(\'#hdMenuLeft\').css(\'height\', $(window).height() - parseInt(\'");
// This must stay equal to the offset written at load, or the menu height jumps on the first
// resize.
__w.Write(LS.General.GetMenuHeight() + 65);
// The resize handler holds the numbers computed at render time as fixed text. A change of menu
// height on the server reaches the browser only when the script is fetched again, which the
// Expires setting can delay by up to a week.
__w.Write("\') + \'px\');\r\n    $(\'#filtersdiv\').css(\'height\', $(window).height() - parseInt(\'");
// The filters panel uses an offset one pixel smaller, minus the height of the config table above
// it.
__w.Write(LS.General.GetMenuHeight() + 64);
// This string ends the close-tab handler, holds the whole window resize handler and opens
// makeCustomField. Heights are window height minus fixed offsets. For example, on a 900px window
// the new-ticket content gets 900 - 101 = 799px when the form is shorter than 900 - 115 = 785px;
// otherwise its height is auto.
__w.Write("') - parseInt($('#configtable').height()) + 'px');\r\n                \r\n    if($('#newticketfrm').length != 0 && $('#newticketfrm').height() < ($(window).height() - 115)) $('#hdcontent').css('height', $(window).height() - 101 + 'px');\r\n    else $('#hdcontent').css('height', 'auto');\r\n                \r\n    if($('#ticketcont').height() < ($(window).height() - 115)) $('#ticketcont').css('height', $(window).height() - 140 + 'px');\r\n    else $('#ticketcont').css('height', '');\r\n});\r\n       \r\nfunction makeCustomField(field, editaction) {\r\n    var required = field.Required ? 'req' : '';\r\n    var requiredOnClosing = field.RequiredOnClosing ? 'requiredOnClosing' : '';\r\n    var fieldName;\r\n\r\n    if (field.NameTranslations[\"");
// The user's language code becomes the key into NameTranslations. A missing or empty translation
// is falsy, so the label falls back to field.Name.
__w.Write(System.Web.HttpUtility.HtmlEncode(LS.User.Current().Lang));
// The language code is written between double quotes as an object key. The same code is written
// again for the lookup and for each later key, so all four lookups use one language.
__w.Write(@"""]) {
        fieldName = field.NameTranslations[""");
__w.Write(System.Web.HttpUtility.HtmlEncode(LS.User.Current().Lang));
__w.Write(@"""];
    } else {
        fieldName = field.Name;
    }

    var labelText;

    if (field.LabelTextTranslations[""");
// This is the same per-language lookup, for the info text. An empty result means no help balloon
// is added further down.
__w.Write(System.Web.HttpUtility.HtmlEncode(LS.User.Current().Lang));
__w.Write(@"""]) {
        labelText = field.LabelTextTranslations[""");
__w.Write(System.Web.HttpUtility.HtmlEncode(LS.User.Current().Lang));
// The rest of this literal builds the label cell and the editor for each field type. The label's
// for attribute gets an extra 'c' for checkboxes, so it points at the visible cc_ input. Editors
// get the id c_ plus TypeCustomFieldID and the name c_ plus HDCustomFieldID, and editAction later
// splits the name on '_' to recover the field id. filledInLinked holds the CustomFieldValueID of a
// value named 'filled in' in any letter case, or undefined when there is none. A checkbox is
// paired with a hidden c_ input that carries field.Data and is checked when Data is '1'.
__w.Write(@"""];
    } else {
        labelText = field.LabelText;
    }

    var row = '<tr data-fid=""' + field.TypeCustomFieldID + '"" data-cfid=""'+field.HDCustomFieldID+'""><td valign=""top""><label for=""' + (field.Type == customFieldTypes.Checkbox ? 'c' : '')  + 'c_' + field.TypeCustomFieldID + '"" ' + (field.Type == customFieldTypes.Checkbox ? "" class='checkboxLbl' "" : """")+' style=""white-space:nowrap; float: none;display:inline-block""> ' + fieldName + ' : <\/label><\/td><td style=""  white-space: nowrap;"">';	
    row += '<div class=""displayspan"" style=""display: none;""><\/div>';
                
    var filledInLinked;
    $.each(field.Values, function () {
        if(this.Name.toLowerCase() == ""filled in"") filledInLinked = this.CustomFieldValueID;
    });
    switch (field.Type)
    {
        case customFieldTypes.Textbox:
        case customFieldTypes.Hyperlink:
            row += '<input class=""editfield stylish ' + required + ' ' + requiredOnClosing + '"" data-type=""' + field.Type + '"" id=""c_' + field.TypeCustomFieldID + '"" name=""c_' + field.HDCustomFieldID + '"" value=""' + field.Data + '"" filledInLinked=""'+filledInLinked+'""';
            row += 'style=""width: 252px;"" type=""text"" \/>';
            break;
        case customFieldTypes.Textarea:
            row += '<textarea class=""editfield stylish ' + required + ' ' + requiredOnClosing + '"" data-type=""1"" id=""c_' + field.TypeCustomFieldID + '"" name=""c_' + field.HDCustomFieldID + '"" filledInLinked=""'+filledInLinked+'"" ';
            row += 'style=""width: 230px; height:100px;"" >' + field.Data + '<\/textarea>';
            break;
        case customFieldTypes.Date:   
            row += '<input data-type=""2"" class=""datepicker2 editfield stylish ' + required + ' ' + requiredOnClosing + '"" type=""text""  id=""c_' + field.TypeCustomFieldID + '"" name=""c_' + field.HDCustomFieldID + '"" value=""' + field.Data + '"" filledInLinked=""'+filledInLinked+'""';
            row += 'style=""width: 80px;"" \/>'; 
            break;
        case customFieldTypes.Checkbox:
            var onLinked = """";
            var offLinked = """";
            $.each(field.Values, function () {
                if(this.Name == ""1"") onLinked = this.CustomFieldValueID;
                if(this.Name == ""0"") offLinked = this.CustomFieldValueID;
            });
            row += '<input class=""editfield ' + required + ' ' + requiredOnClosing + '"" data-type=""3"" type=""checkbox"" name=""cc_' + field.HDCustomFieldID + '"" filledInLinked=""'+filledInLinked+'"" onLinked=""'+onLinked+'"" offLinked=""'+offLinked+'"" id=""cc_' + field.TypeCustomFieldID + '"" ' + (field.Data== '1' ? 'checked=""checked"" ' : ' ');
            row += ' \/><input type=""hidden"" name=""c_' + field.HDCustomFieldID + '"" id=""c_' + field.TypeCustomFieldID + '"" value=""' + field.Data + '""\/>';
            break;
        case customFieldTypes.Combobox:
            row += '<select class=""editfield selectp ' + required + ' ' + requiredOnClosing + '"" data-type=""4"" id=""c_' + field.TypeCustomFieldID + '"" name=""c_' + field.HDCustomFieldID + '"" filledInLinked=""'+filledInLinked+'"">';
            row += '<option value="""">' + htmlEncode('");
// The "None selected" option has an empty value. isFilledIn trims it to "", so a required combobox
// left on it is flagged.
__w.Write(LS.Tr.Do("None selected", LS.Tr.TranslationEncoding.JavaScript));
// Values are copied into an array and, when there are at least two, sorted by SortValueByName. The
// option whose name equals field.Data ignoring case is preselected; field.Data must be a string
// here, since toLowerCase is called on it.
__w.Write(@"') + '...<\/option>';
                        
            var values = new Array(); 
            $.each(field.Values, function () {          //omzetten naar array om sortorder om te sorteren
                values.push(this);
            });
            if(values.length > 1) values.sort(SortValueByName);
                        
            $.each(values,function () {
                if(this.Name.toLowerCase() != 'filled in'){
                    row += '<option data-color=""' + this.Color1 + '"" data-color2=""' + this.Color2 + '"" data-fid=""' + field.HDCustomFieldID + '"" value=""' + this.Name + '"" data-fvid=""' + this.CustomFieldValueID + '"" ' + (this.Name.toLowerCase() == field.Data.toLowerCase() ? 'selected=""selected""' : '') + '>' + this.Name + '<\/option>';
                }
            }); 
            row += '<\/select>';
            break;
        case customFieldTypes.ColorCombobox:
            row += '<select class=""editfield selectp ' + required + ' ' + requiredOnClosing + '"" data-type=""10"" id=""c_' + field.TypeCustomFieldID + '"" name=""c_' + field.HDCustomFieldID + '"" filledInLinked=""'+filledInLinked+'""';
            row += '>';
            row += '<option value="""">' + htmlEncode('");
// This is the same empty placeholder option as the plain combobox, with the same required-field
// effect.
__w.Write(LS.Tr.Do("None selected", LS.Tr.TranslationEncoding.JavaScript));
// The data-content attribute is double-quoted, so the image markup inside it uses escaped single
// quotes. Each option also carries data-color, data-color2, data-fid and data-fvid; editAction
// reads data-fvid of the selected option to find linked fields.
__w.Write(@"') + '...<\/option>';
                        
            var values = new Array(); 
            $.each(field.Values, function () {          //omzetten naar array om sortorder om te sorteren
                values.push(this);
            });
            if(values.length > 1) values.sort(SortValueByName);

            $.each(values,function () {
                if(this.Name.toLowerCase() != 'filled in'){
                    row += '<option data-content=""<img style=\'margin-top:1px\' height=\'16\' width=\'16\' align=\'absbottom\' src=\'");
// The option icon is a dynamic image named after Color2 without the '#'. For example, "#FF0000"
// gives images/dynamic/FF0000.png.
__w.Write(LS.General.PathPrefix());
// Options named "filled in" are skipped here. That value only drives the filledInLinked sub-fields
// and is never shown as a choice.
__w.Write(@"images/dynamic/' + this.Color2.replace(""#"","""") + '.png\'> '+this.Name+'"" data-color=""'+ this.Color1 + '"" data-color2=""' + this.Color2 + '"" data-fid=""' + field.HDCustomFieldID + '"" value=""' + this.Name + '"" data-fvid=""' + this.CustomFieldValueID + '"" ' + (this.Name.toLowerCase() == field.Data.toLowerCase() ? 'selected=""selected""' : '') + '>' + this.Name + '<\/option>';
                }
            }); 
            row += '<\/select>';
            break;
        case customFieldTypes.Radiobuttons:
            row += ""<div style='display: inline-block;vertical-align: top;margin-right: 1px;'>"";
            $.each(field.Values,function () {
                if(this.Name.toLowerCase() != 'filled in'){
                    row += '<div style=""margin-bottom: 3px;""><label style=""float:none; margin-top: 3px; display:inline-block; width:100%; max-width:252px;overflow:hidden; text-overflow:ellipsis;"">';
                    row += '<input data-fid=""' + field.HDCustomFieldID + '"" style=""vertical-align: sub;"" class=""radio editfield ' + required + ' ' + requiredOnClosing + '"" data-type=""5"" type=""radio"" name=""c_' + field.HDCustomFieldID + '"" value=""' + this.Name + '"" filledInLinked=""'+filledInLinked+'"" data-fvid=""' + this.CustomFieldValueID + '"" ' + (field.Data.toLowerCase() == this.Name.toLowerCase() ? 'checked=""checked""' : '') + '\/>' + this.Name + '<\/label>';
                    row += ""<\/div>"";
                } 
            }); 
            row += ""</div>"";  
            break;
        case customFieldTypes.Currency:          
            row += '<input data-type=""7"" pattern=""[0-9]*"" class=""numeric editfield stylish ' + required + ' ' + requiredOnClosing + '"" type=""text"" id=""c_' + field.TypeCustomFieldID + '"" name=""c_' + field.HDCustomFieldID + '"" filledInLinked=""'+filledInLinked+'"" value=""' + field.Data + '"" ';
            row += ' style=""width: 237px;"" /><span style=""line-height:21px; display: inline-block; margin: 0 4px"">' + window.currency + '</span>';
            break;
        case customFieldTypes.Numeric:
            row += '<input class=""editfield stylish numeric ' + required + ' ' + requiredOnClosing + '"" data-type=""8"" pattern=""[0-9]*"" type=""text""  id=""c_' + field.TypeCustomFieldID + '"" name=""c_' + field.HDCustomFieldID + '"" value=""' + field.Data + '"" filledInLinked=""'+filledInLinked+'""';
            row += 'style=""width: 252px;"" \/>';
            break;
        case customFieldTypes.Time:
            row += '<input data-type=""9"" class=""timepicker editfield stylish ' + required + ' ' + requiredOnClosing + '"" type=""text""  id=""c_' + field.TypeCustomFieldID + '"" name=""c_' + field.HDCustomFieldID + '"" value=""' + field.Data + '"" filledInLinked=""'+filledInLinked+'""';
            row += 'style=""width: 80px;""\/>';
            break;
        case customFieldTypes.DateTime:
            row += '<input data-type=""11"" class=""datetimepicker editfield stylish ' + required + ' ' + requiredOnClosing + '"" type=""text""  id=""c_' + field.TypeCustomFieldID + '"" name=""c_' + field.HDCustomFieldID + '"" value=""' + field.Data + '"" filledInLinked=""'+filledInLinked+'""';
            row += 'style=""width: 252px;""\/>';
            break;
        case customFieldTypes.MultiSelect:
            row += '<table class=""multiselect"" data-type=""12"" data-id=""c_' + field.TypeCustomFieldID + '"" filledInLinked=""'+filledInLinked+'"">';
            var values = new Array(); 
            $.each(field.Values, function () {          //omzetten naar array om sortorder om te sorteren
                values.push(this);
            });
            if(values.length > 1) values.sort(SortValueByName);
            var enteredValues = field.Data.split("","");
            enteredValues = enteredValues.map(function(elem) { return elem.toLowerCase(); }); 
            $.each(values,function () {
                if(this.Name.toLowerCase() != 'filled in'){
                    row += '<tr><td style=""max-width:245px;overflow:hidden; text-overflow:ellipsis;"" class='+($.inArray(this.Name.toLowerCase(), enteredValues) != -1 ? 'checked' : '')+' value=""' + this.Name + '"" data-fvid=""' + this.CustomFieldValueID + '"" >' + this.Name + '<\/td><\/tr>';
                }
            }); 
            row += '<\/table>';
            row += ""<input data-type='12' class='editfield stylish "" + required + "" "" + requiredOnClosing + ""' type='hidden'  id='c_"" + field.TypeCustomFieldID + ""' name='c_"" + field.HDCustomFieldID + ""' value='"" + field.Data + ""'  filledInLinked='"" + filledInLinked + ""'>"";;
            break;
    }
    if(labelText != '') {
        row += ""<img align='absbottom' class='infoImageBalloon' style='cursor: help;margin-left: 5px;width: 14px;height: 14px;margin-top:2px;vertical-align:top;' src='");
// The help balloon image is added only when the localized label text is not empty. The text is
// carried in its rel attribute.
__w.Write(LS.General.PathPrefix());
// SortValueByName lowercases both sides and uses value when an item has one, otherwise Name. For
// 'beta' and 'Alpha' it compares 'beta' with 'alpha' and returns 1, so Alpha comes first. The
// string makeCustomField returns ends after the last </td> with no closing </tr>, and editAction
// passes it to $() to make the row element.
__w.Write(@"images/unknown16.png' width='12' height='12' rel=\""1"" + labelText  + ""\""/>"";
    }
    row += '<\/td>';
    return row;
}
            
function SortValueByName(a, b) {
    var aName = (a.value === undefined ? a.Name : a.value).toLowerCase();
    var bName = (b.value === undefined ? b.Name : b.value).toLowerCase(); 
    return ((aName < bName) ? -1 : ((aName > bName) ? 1 : 0));
}
            
function setDatePickers() {
    $("".datepicker2"").datepicker({
        dateFormat: '");
// Date pickers use the user's date format. The week start comes from window.firstDayOfWeek.
__w.Write(LS.User.Current().JDateFormat);
// Each set* picker function initializes every matching element on the page, not just new ones.
// That is why editAction calls the matching function again after it inserts a linked field of that
// type.
__w.Write(@"',
        firstDay: window.firstDayOfWeek
    });
}

function setTimePickers() {
    $("".timepicker"").LSTimePicker();
}
            
function setDateTimePickers() {
    var hour = new moment().hour();
    var minutes = new moment().minutes();
    $("".datetimepicker"").datetimepicker({
        dateFormat: '");
// The date-time picker opens preset to the current hour and minute, in a 24-hour HH:mm time
// format.
__w.Write(System.Web.HttpUtility.HtmlEncode(LS.User.Current().JDateFormat));
// setMultiSelect removes its delegated click handler before adding it again, so repeated calls
// leave a single handler. A click toggles 'checked' on the cell, and parents().eq(2) reaches the
// table through tr and tbody. The hidden input named by the table's data-id then gets the checked
// texts joined by commas, for example 'A,C' for cells A and C, and its change event starts
// editAction.
__w.Write(@"', 
		timeFormat: 'HH:mm',
        firstDay: window.firstDayOfWeek,
        hour: hour,
        minute: minutes
    });
}
            
function setMultiSelect() {
    $(document).off(""click"", "".multiselect td"");
    $(document).on(""click"", "".multiselect td"", function (event) {
        var parent = $(this).parents().eq(2);
        var selected = new Array();
        if (!$(this).hasClass(""checked"")) {
            $(this).addClass(""checked"");
        }
        else {
            $(this).removeClass(""checked"");
        }
        $.each(parent.find(""td.checked""),function () {
            selected.push($(this).text());
        });
        var hidden = $(""#"" + parent.data(""id""));
        hidden.val(selected.join("",""));
        hidden.trigger('change');
    });
}

    /* customfield methods for newticket & ticket */
            
function setCustomFields(ticketid, callback, type)   {
    tickettype = type;                      //tickettype is globaal gedefineerd om bij te houden van welk type de velden getoond moeten worden

    $.post('");
// The server returns ready-made HTML rows for the ticket and type. Old custom rows and the edit
// script are removed first so the two types do not mix.
__w.Write(LS.General.PathPrefix());
// After insertion, SetFieldValues reapplies values the user already changed (alteredCustomfields),
// so switching type keeps matching entries. mergeIndependantFields then drops duplicate
// independent rows.
__w.Write(@"helpdesk/HelpdeskActions.aspx?action=getcustfields&typeSwap=true&ticketid='+ticketid+'&typeid='+type, function(html){
        $("".customfield"").remove();
        $("".fieldSeparator"").remove();
        $("".independantCustomField"").remove();
        $(""#editTicketScript"").remove();
        $(""#subjecttd"").css(""width"", $('#newtickettable tbody tr:first-child td:first-child').css(""width""));
        if($("".fieldSeparator"").length != 0){
            $("".fieldSeparator"").before(html);
        }else{
            $(""#newtickettable"").append(html);
        }

        SetFieldValues();
        mergeIndependantFields();
    },'html');
                
}
            
function SetFieldValues() {
    $.each(alteredCustomfields, function (key, value) {
        var field = $("".editfield:not(div)[name='c_""+key+""'],.editfield:not(div)[name='cc_""+key+""']"");
        if(field.length != 0){
            var type = field.data(""type"");
            if(type == customFieldTypes.Checkbox) {                  //checkbox (element wordt niet gevonden omdat name begint met cc_ ipv c_)
                if(value === true || value === false){        
                    field.prop(""indeterminate"",false);
                    field.prop(""checked"",value);
                    field.parent().find(""[name='c_""+key+""']"").val(value ? 1 : 0);
                }else {
                    field.prop(""indeterminate"",true);
                }
            }else if(type == customFieldTypes.Combobox || type == customFieldTypes.ColorCombobox) {
                $(field).next().remove();
                $(field).val(value);
                $(field).LSSlimSelect(false, 'width: 252px;');
            }else if(type == customFieldTypes.Radiobuttons) {
                field = field.filter(""input[value='""+value+""']"");
                field.prop(""checked"",true);
            }else if(type == customFieldTypes.MultiSelect) {
                field.parent().find("".multiselect td"").removeClass(""checked"");
                $.each(value, function() {
                    var dit = this;
                    field.parent().find("".multiselect td"").filter(function() { return $(this).text() == dit; }).addClass(""checked"");
                });
                var selected = new Array();
                $.each(field.parent().find("".multiselect td.checked""),function () {
                    selected.push($(this).html());
                });
                field.val(selected.join("",""));
                field.trigger('change');
            }else {
                field.val(value);
            }
                                            
            if(field.length != 0){          //nog eens checken voor radiobuttons
                editAction(field);
            }
        }
    });
}
            
function mergeIndependantFields() {
    $.each($("".independantCustomField""), function () {
        var dit = $(this);
        var visible = true;
                        
        $("".editfield:not(div)"").each(function () {
            var parent = $(this).parents().eq(1);
            if(dit.data('cfid') == parent.data(""cfid"") && dit[0] !== parent[0]) {
                var type = $(this).data(""type"");
                if(type == customFieldTypes.Combobox || type == customFieldTypes.ColorCombobox) { 
                    $(this).selectpicker('val', dit.find("".editfield:not(div)"").eq(0).val());
                }else {
                    $(this).val(dit.find("".editfield:not(div)"").eq(0).val());
                }
                visible = false;
            }
        });
                        
        if(!visible) {
            dit.remove();
        }

    });
}
            
$(document).on('click', "".deleteCustomField"", function () {
    var row = $(this).parents("".independantCustomField"");
    var id = row.data(""cfid"");
    var deleted = $(""#deletedCustomFields"").val();
    if ($(""#deletedCustomFields"").val() != '') deleted += '|'; 
    deleted += id;
    $(""#deletedCustomFields"").val(deleted);
    row.remove();
});
           
var alteredCustomfields = new Object();
var closing = false;
$(document).on('change', '#newtickettable .editfield:not(div)', function () {
    editAction($(this));
});
            
function editAction(element) {
    if(element.length != 0){
        var fieldid = element.attr(""name"").split(""_"")[1];
        var ticketid = $('#newtickettable').attr('data-tick') == undefined ? 0 : $('#newtickettable').attr('data-tick');
        var tickettype = $(""#ttype"").val();
        var linkedValues = new Array();
        var value = """";
                
        //get linked values
        switch(element.data('type')) {
            case customFieldTypes.Combobox:
            case customFieldTypes.ColorCombobox:
                alteredCustomfields[fieldid] = element.val();
                value = element.val();
                if (element.find('option:selected').attr('data-fvid') != undefined) {
                    if(element.attr('filledInLinked') != undefined) linkedValues.push(element.attr('filledInLinked'));
                    linkedValues.push(element.find('option:selected').attr('data-fvid'));
                } 
                break;
            case customFieldTypes.MultiSelect:
                alteredCustomfields[fieldid] = element.val().split(',');
                value = element.val();
                $.each(element.parent().find("".multiselect td.checked""), function () {
                    if ($(this).attr('data-fvid') != undefined) {
                        if(element.attr('filledInLinked') != undefined) linkedValues.push(element.attr('filledInLinked'));
                        linkedValues.push($(this).attr('data-fvid'));
                    } 
                });
                break;
            case customFieldTypes.Checkbox:
                alteredCustomfields[fieldid] = element.prop(""indeterminate"") ? """" : element.is("":checked"");
                value = element.prop(""indeterminate"") ? """" : (element.is("":checked"") ? ""1"" : ""0"");
                if(!element.prop(""indeterminate"") && element.attr('filledInLinked') != undefined && element.attr('filledInLinked') != """") {
                    linkedValues.push(element.attr('filledInLinked'));
                } 
                if(element.is("":checked"")) {
                    if(element.attr('onLinked') != undefined && element.attr('onLinked') != """") {
                        linkedValues.push(element.attr('onLinked'));
                    }
                }else {
                    if(element.attr('offLinked') != undefined && element.attr('offLinked') != """") {
                        linkedValues.push(element.attr('offLinked'));
                    }
                }
                break;
            case customFieldTypes.Radiobuttons:
                var selected = element.filter("":checked"");
                if(selected.length != 0){
                    alteredCustomfields[fieldid] = selected.val();
                    value = selected.val();
                    if(selected.attr('filledInLinked') != undefined && selected.attr('filledInLinked') != """") {
                        linkedValues.push(selected.attr('filledInLinked'));
                    }
                    if (selected.attr('data-fvid') != undefined && selected.attr('data-fvid') != """" ) {
                        linkedValues.push(selected.attr('data-fvid'));
                    }
                }
                break;
            default:
                alteredCustomfields[fieldid] = element.val();
                value = element.val();
                if(element.val() != """"){
                    if(element.attr('filledInLinked') != undefined && element.attr('filledInLinked') != """") {
                        linkedValues.push(element.attr('filledInLinked'));
                    }
                }
                break;
        }
        var field = searchCustomField(customFieldCollection[tickettype].CustomFields, fieldid);
        if(field != undefined){
            RemoveCustomFieldsChained(fieldid, field, value);
            $(""#subjecttd"").css(""width"", $('#newtickettable tbody tr:first-child td:first-child').css(""width""));
                    
            $.each(linkedValues, function (){
                var linkedFields = field.Values[this] === undefined ? new Array() : field.Values[this].LinkedFields;         //customFieldCollection is gedefinieerd in helpdeskactions savefrm
 
                var sortedFields = new Array();
                $.each(linkedFields, function () {       
                    sortedFields.push(this);
                });
                sortedFields.sort(function(a, b) {return a.OrderIndex - b.OrderIndex});

                $.each(sortedFields, function () {
                    var linkedField = this;
                    var exists = $(""tr.customfield .editfield:not(div)"").filter(function() {                       //Is het veld al aanwezig in de form: ja -> laten staan , nee -> toevoegen
                        if ($(this).attr(""name"") != undefined && $(this).attr('name') != '') {
                            if($(this).attr(""name"").split('_')[1] == linkedField.HDCustomFieldID) {
                                return true;
                            } 
                        }
                        return false;
                    }).length != 0;
                            
                    if(!exists && (this.AgentsOnly == false || this.AgentsOnly == (""");
// IsAgent() is a .NET bool, so it is written as "True" or "False". Comparing it with "True" lets
// AgentsOnly linked fields appear only for agents.
__w.Write(LS.User.Current().IsAgent());
// A linked field is added only when no row with that HDCustomFieldID is already present. This is
// what stops a value that is picked again from duplicating its sub-fields.
__w.Write(@""" === ""True""))){
                            var newrow = $(makeCustomField(linkedField, element.hasClass('selectpdropup')));
                            newrow.addClass('customfield');
                            var marginforparent = element.closest('td').prev().find('> label:first-child img').length <= 0 ? 0 : parseInt(element.closest('td').prev().find('img:first-child').css('margin-left')) + 20;
                            newrow.find('td:first-child > label:first-child').prepend('<img style=""margin-left: ' + marginforparent + 'px; margin-right: 5px;vertical-align: top;"" alt="""" src=""");
// Each nested linked field gets an arrow whose margin is the parent's arrow margin + 20. Top-level
// children get 0px, grandchildren 20px, the next level 40px, so the depth shows as indentation.
__w.Write(LS.General.PathPrefix());
// The new row is tagged with the parent's "c_"+fieldid class. RemoveCustomFieldsChained relies on
// that tag to find and drop the row when the parent value changes.
__w.Write(@"images/ar3.gif""  width=""16"" height=""16""/>');

                            newrow.addClass(""c_""+fieldid);
                        
                            if($(""#newtickettable tr.customfield.c_""+fieldid).length == 0){
                                $(""#newtickettable tr.customfield[data-cfid='"" + fieldid + ""']"").after(newrow);
                            }else{
                                $(""#newtickettable tr.customfield.c_""+fieldid).last().after(newrow);
                            }

                            $(""#subjecttd"").css(""width"", $('#newtickettable tbody tr:first-child td:first-child').css(""width""));
                                
                            var field = $("".editfield:not(div)[name='c_""+linkedField.HDCustomFieldID+""'],.editfield:not(div)[name='cc_""+linkedField.HDCustomFieldID +""']"");
                            if(field.length != 0){
                                var type = field.data(""type"");
                                if(type == customFieldTypes.Checkbox) {                  //checkbox (element wordt niet gevonden omdat name begint met cc_ ipv c_)
                                    if(alteredCustomfields[linkedField.HDCustomFieldID ] === true || alteredCustomfields[linkedField.HDCustomFieldID] === false){        
                                        field.prop(""indeterminate"",false);
                                        field.prop(""checked"",alteredCustomfields[linkedField.HDCustomFieldID]);
                                        field.parent().find(""[name='c_""+linkedField.HDCustomFieldID+""']"").val(alteredCustomfields[linkedField.HDCustomFieldID] ? 1 : 0);
                                    }else {
                                        field.prop(""indeterminate"",true);
                                    }
                                }else if(type == customFieldTypes.Combobox || type == customFieldTypes.ColorCombobox) {
                                    $(field).val(alteredCustomfields[linkedField.HDCustomFieldID]);
                                    $(field).next().remove();
                                    $(field).LSSlimSelect(false, 'width: 252px;'); 
                                }else if(type == customFieldTypes.Radiobuttons) {
                                    field = field.filter(""input[value='""+alteredCustomfields[linkedField.HDCustomFieldID]+""']"");
                                    field.prop(""checked"",true);
                                }else if(type == customFieldTypes.MultiSelect) {
                                    if(alteredCustomfields[linkedField.HDCustomFieldID] != undefined && alteredCustomfields[linkedField.HDCustomFieldID] != """") {
                                        var selectedValues = alteredCustomfields[linkedField.HDCustomFieldID];
                                        $.each(selectedValues, function () {
                                            var dit = this;
                                            field.parent().find("".multiselect td"").filter(function() { return $(this).text() == dit; }).addClass(""checked"");
                                        });
                                        field.val(alteredCustomfields[linkedField.HDCustomFieldID].join(','));
                                        field.trigger('change');
                                    }
                                }else {
                                    field.val(alteredCustomfields[linkedField.HDCustomFieldID]);
                                }
                                        
                                if(field.length != 0){          //nog eens checken voor radiobuttons
                                    editAction(field);
                                }
                            }
                                
                            if (linkedField.Type == customFieldTypes.Date) setDatePickers();
                            else if (linkedField.Type == customFieldTypes.Time) setTimePickers();
                            else if (linkedField.Type == customFieldTypes.DateTime) setDateTimePickers();
                            else if (linkedField.Type == customFieldTypes.MultiSelect) setMultiSelect();
                            else if (linkedField.Type == customFieldTypes.Numeric || linkedField.Type == customFieldTypes.Currency) $("".numeric"").numeric();

                            if(ticketid != 0){
                                if(linkedField.Type != customFieldTypes.Radiobuttons) {
                                    editAction(newrow.find('.editfield'));
                                }else{
                                    editAction(newrow.find('.editfield:checked'));
                                }
                            }
                            newrow.find('input:checkbox.editfield').each(function() {
                                if($(this).parent().find(""[name='c_""+linkedField.HDCustomFieldID+""']"").val() == '' || $(this).parent().find(""[name='c_""+linkedField.HDCustomFieldID+""']"").val() == undefined) $(this).prop(""indeterminate"", true);
                            });
                    }
                });

                mergeIndependantFields();
                            
                $(window).trigger('resize');
                declareCustomFields();
            });               
        }

        if(closing) {
            checkRequiredFields();
            checkRequiredOnClosingFields();
            checkValidity();
        }
    }
}

function RemoveCustomFieldsChained(fieldid, field, value) {
    $.each($("".c_""+fieldid), function() {
        var child = $(this).find("".editfield"");
        var childid = child.attr(""name"").split('_')[1];
        var exists = false;

        if(field != undefined) {
            if(value != """" && value != null && value != undefined) {
                $.each(field.Values,function () {
                    if(this.Name == value || this.Name.toLowerCase() == ""filled in"") {
                        $.each(this.LinkedFields, function () {
                            if(childid == this.HDCustomFieldID) {
                                exists = true;
                            }
                        });
                    }
                                
                });
            }
        }
                    
        if(!exists){
            $(this).each(function () {
                RemoveCustomFieldsChained(childid);
            });
            $(this).remove();
        }
    });
}
            
function searchCustomField(customFields, fieldid) {
    var field;
    $.each(customFields, function () {
        if(this.HDCustomFieldID == fieldid) {
            field = this;
            return;
        }
        $.each(this.Values, function() {
            var result = searchCustomField(this.LinkedFields, fieldid);
            if(result != undefined) {
                field = result;
                return;
            }
        });
    });
    return field;
}

function checkRequiredFields() {
    var valid = true;
    $.each($("".req""), function () {
        if(!isFilledIn($(this))) valid = false;
    });
    return valid;
}
        
function checkRequiredOnClosingFields() {
    var valid = true;
    $.each($("".requiredOnClosing""), function () { 
        if(!isFilledIn($(this))) valid = false;
    });
    return valid;
}
                        
function isFilledIn(field){
    var valid = true;
    var errorImg = $(""<img src='");
// The error image is appended inside the field's cell and any older one in the row is removed
// first, so a field never shows two.
__w.Write(LS.General.PathPrefix());
// For selects the red shadow goes on the button after the select, because the select itself is
// replaced by a plugin widget.
__w.Write(@"images/everror.png' title='Required' class='errorTooltip' style='vertical-align: top;width: 16px;height: 16px;margin-left:5px;'/>"");

    if (!field.is(""input[type='radio']"")) {
        if (((field.is("":checkbox"") && !field.is("":checked"")) || ($.trim(field.val()) == """" || field.val() == undefined)) && !field.is(""div"")) {                                //Een paar extra checks voor selectbox plugin
                
            field.parents(""tr"").first().css(""color"", ""tomato"");
            field.parents(""tr"").first().find("".errorTooltip"").remove();
            if (field.is(""select"")) {
                field.next().find(""button"").css(""box-shadow"",""inset 0px 0px 5px rgb(255, 99, 99)"");
            } else if(!field.is("":checkbox"")) {
                field.css(""box-shadow"",""inset 0px 0px 5px rgb(255, 99, 99)"");     
            }
                        
            field.parents(""td"").first().append(errorImg);
                  
            $("".errorTooltip"").tooltip({
                tooltipClass: ""errTooltip"",
                position: {
                    at: ""center top+50"",
                    my: ""center bottom""
                }
            });
            valid = false;
        }  else if(!field.is(""div"")){
            if (field.is(""select"")) {
                field.next().find(""button"").css(""box-shadow"",""1px 1px 2px rgb(175, 175, 175)"");
            } else {
                field.css(""box-shadow"",""1px 1px 2px rgb(175, 175, 175)"");
            }
            field.parents(""tr"").first().find("".errorTooltip"").remove();
            field.parents(""tr"").first().css(""color"", ""black"");
        }
    }
    else {
        if ($(""input[name='""+$(field).attr(""name"")+""']:checked"").val() == """" || $(""input[name='""+$(field).attr(""name"")+""']:checked"").val() == undefined) {
            field.parents(""tr"").first().find("".errorTooltip"").remove();
            field.parents(""tr"").first().css(""color"", ""tomato"");
            field.parents(""td"").first().find(""label"").css(""color"", ""tomato"");
            field.parents(""td"").first().append(errorImg);
            $("".errorTooltip"").tooltip({
                tooltipClass: ""errTooltip"",
                position: {
                    at: ""center top+50"",
                    my: ""center bottom""
                }
            });
            valid = false;
        }else {
                field.parents(""tr"").first().find("".errorTooltip"").remove();
                field.parents(""tr"").first().css(""color"", ""black"");
                field.parents(""td"").first().find(""label"").css(""color"", ""black"");
        }
    }
    return valid;
}
                        
function checkValidity(){
    var valid = true;
    $.each($("".editfield""), function () { 
        if(!isValid($(this))) valid = false;
    });
    return valid;
}
                        
function isValid(field){  
    var valid = true;
    var value = field.val();
    if(value != """"){
        switch(field.data(""type"")){
            case customFieldTypes.Date:
                var date = new moment(value, """);
// Moment's third argument true makes parsing strict. A value that only partly matches the user's
// date format counts as invalid rather than being loosely read.
__w.Write(System.Web.HttpUtility.HtmlEncode(LS.User.Current().GetJMoment(LS.Enums.DateTimeFormats.Date)));
// Empty values skip this whole check. Emptiness is judged only by checkRequiredFields and
// checkRequiredOnClosingFields.
__w.Write(@""", true);
                if(!date.isValid()) valid = false;
                break;
            case customFieldTypes.DateTime:
                var date = new moment(value, """);
// Date-time values must match the user's format including seconds, also strictly.
__w.Write(System.Web.HttpUtility.HtmlEncode(LS.User.Current().GetJMoment(LS.Enums.DateTimeFormats.DateTimeSec)));
// Each case declares var date again. var is function-scoped in JavaScript, so all three cases
// share one variable and the repeated declaration changes nothing.
__w.Write(@""", true);
                if(!date.isValid()) valid = false;
                break;
            case customFieldTypes.Time:
                var date = new moment(value, """);
// Time values are checked strictly against the user's time format with seconds.
__w.Write(System.Web.HttpUtility.HtmlEncode(LS.User.Current().GetJMoment(LS.Enums.DateTimeFormats.TimeSec, false, true)));
// Numeric and Currency use $.isNumeric, so '12.5' and '-3' pass while '12,5' and '1e' fail. Types
// with no case here, such as Textbox or Combobox, keep valid as true.
__w.Write(@""", true);
                if(!date.isValid()) valid = false;
                break;
            case customFieldTypes.Numeric:
            case customFieldTypes.Currency:
                if(!$.isNumeric(value)) valid = false;
                break;
        }  
                        
        if(field.is(""input[type='text']"")){
            if(!valid) {
                setInvalid(field)
            }else{
                resetInvalid(field)
            }
        }  
    }
                        
    
    return valid;
}
                        
function setInvalid(field){
    var errorImg = $(""<img src='");
// setInvalid only marks the field. The caller's return value decides whether saving stops.
__w.Write(LS.General.PathPrefix());
// Only text inputs are marked. Other editfields are checked but get no visual mark.
__w.Write(@"images/everror.png' title='Invalid value' class='errorTooltip' style='vertical-align: top;width: 16px;height: 16px;margin-left:5px;'/>"");
    field.parents(""tr"").first().css(""color"", ""tomato"");
    field.parents(""tr"").first().find("".errorTooltip"").remove();
    field.css(""box-shadow"",""inset 0px 0px 5px rgb(255, 99, 99)"");    
    field.parents(""td"").first().append(errorImg);
                  
    $("".errorTooltip"").tooltip({
        tooltipClass: ""errTooltip"",
        position: {
            at: ""center top+50"",
            my: ""center bottom""
        }
    });
}
                        
function resetInvalid(field){
    field.css(""box-shadow"",""1px 1px 2px rgb(175, 175, 175)"");
    field.parents(""tr"").first().find("".errorTooltip"").remove();
    field.parents(""tr"").first().css(""color"", ""black"");
}

function declareCustomFields() {
    var custs = '';
    var custsIndependant = '';
    $('tr.customfield').each(function () {
            if (custs != '') custs += '|';
            custs += $(this).data('cfid');
    });
    $('tr.independantCustomField ').each(function () {
        if (custsIndependant != '') custsIndependant += '|';
        custsIndependant += $(this).data('cfid');
    });

    $('#customfields').val(custs);
    $('#customfieldsIndependant').val(custsIndependant);
}
            
function titlealign() {}
            
/* start arrow menu */
            
$(document).on('mouseover', '#addsubscriber', function(ev) {
    ev.stopPropagation();
    addfollowupmouseover = false;
    closeticketsmouseover = false;
    changeteamsmouseover = false;
    addsubscribermouseover = true;
    adjustslasmouseover = false;
    clientactionsmenumouseover = false;
    ticketchangesmouseover = false;
    setpersonalmouseover = false;
    $('#addfollowup').find('div').hide();
    $('#closetickets').find('div').hide();
    $('#changeteams').find('div').hide();
    $('#adjustSLAs').find('div').hide();
    $('#clientactionsmenu').find('div').hide();
    $('#ticketchanges').find('div').hide();
    $('#setpersonal').find('div').hide();
    $(this).find(' > div').css('left', ($(this).outerWidth() + parseInt($(this).css(""margin-left"")) + 'px'));
    $(this).find('div').show();
    $(this).find('div ul').show();
});
$(document).on('mouseleave', '#addsubscriber', function() {
    addsubscribermouseover = false;
    window.slatimeout = setTimeout(function() {
        if(!addsubscribermouseover) $('#addsubscriber').find('div').hide();
    }, 500);
});
$(document).on('mouseover', '#addsubscriber > div', function() {
    addsubscribermouseover = true;
});
$(document).on('mouseleave', '#addsubscriber > div', function() {
    addsubscribermouseover = false;
    window.slatimeout = setTimeout(function() {
        if(!addsubscribermouseover) $('#addsubscriber').find('div').hide();
    }, 500);
});
    
$(document).on('mouseover', '#addfollowup', function(ev) {
    ev.stopPropagation();
    addsubscribermouseover = false;
    closeticketsmouseover = false;
    changeteamsmouseover = false;
    addfollowupmouseover = true;
    adjustslasmouseover = false;
    agentsmenuitemmouseover = false;
    clientactionsmenumouseover = false;
    ticketchangesmouseover = false;
    setpersonalmouseover = false;
    $('#addsubscriber').find('div').hide();
    $('#closetickets').find('div').hide();
    $('#changeteams').find('div').hide();
    $('#adjustSLAs').find('div').hide();
    $('#agentsmenuitem').find('div').hide();
    $('#clientactionsmenu').find('div').hide();
    $('#ticketchanges').find('div').hide();
    $('#setpersonal').find('div').hide();
    $(this).find(' > div').css('left', ($(this).outerWidth() + parseInt($(this).css(""margin-left"")) + 'px'));
    $(this).find('div').show();
    $(this).find('div ul').show();
});

$(document).on('mouseleave', '#addfollowup', function() {
    addfollowupmouseover = false;
    window.slatimeout = setTimeout(function() {
        if(!addfollowupmouseover) $('#addfollowup').find('div').hide();
    }, 500);
});
$(document).on('mouseover', '#addfollowup > div', function() {
    addfollowupmouseover = true;
});
$(document).on('mouseleave', '#addfollowup > div', function() {
    addfollowupmouseover = false;
    window.slatimeout = setTimeout(function() {
        if(!addfollowupmouseover) $('#addfollowup').find('div').hide();
    }, 500);
});
    
$(document).on('mouseover', '#closetickets', function(ev) {
    ev.stopPropagation();
    addsubscribermouseover = false;
    addfollowupmouseover = false;
    closeticketsmouseover = true;
    adjustslasmouseover = false;
    agentsmenuitemmouseover = false;
    clientactionsmenumouseover = false;
    setpersonalmouseover = false;
    $('#addsubscriber').find('div').hide();
    $('#addfollowup').find('div').hide();
    $('#adjustSLAs').find('div').hide();
    $('#agentsmenuitem').find('div').hide();
    $('#clientactionsmenu').find('div').hide();
    $('#setpersonal').find('div').hide();
    $(this).find(' > div').css('left', ($(this).outerWidth() + parseInt($(this).css(""margin-left"")) + 'px'));
    $(this).find('div').show();
    $(this).find('div ul').show();
});
$(document).on('mouseleave', '#closetickets', function() {
    closeticketsmouseover = false;
    window.slatimeout = setTimeout(function() {
        if(!closeticketsmouseover) $('#closetickets').find('div').hide();
    }, 500);
});
$(document).on('mouseover', '#closetickets > div', function() {
    closeticketsmouseover = true;
});
$(document).on('mouseleave', '#closetickets > div', function() {
    closeticketsmouseover = false;
    window.slatimeout = setTimeout(function() {
        if(!closeticketsmouseover) $('#closetickets').find('div').hide();
    }, 500);
});
            
$(document).on('mouseover', '#adjustSLAs', function(ev) {
    ev.stopPropagation();
    addsubscribermouseover = false;
    addfollowupmouseover = false;
    closeticketsmouseover = false;
    adjustslasmouseover = true;
    agentsmenuitemmouseover = false;
    clientactionsmenumouseover = false;
    setpersonalmouseover = false;
    $('#addsubscriber').find('div').hide();
    $('#addfollowup').find('div').hide();
    $('#closetickets').find('div').hide();
    $('#agentsmenuitem').find('div').hide();
    $('#clientactionsmenu').find('div').hide();
    $('#setpersonal').find('div').hide();
    $(this).find(' > div').css('left', ($(this).outerWidth() + parseInt($(this).css(""margin-left"")) + 'px'));
    $(this).find('div').show();
    $(this).find('div ul').show();
});
$(document).on('mouseleave', '#adjustSLAs', function() {
    adjustslasmouseover = false;
    window.slatimeout = setTimeout(function() {
        if(!adjustslasmouseover) $('#adjustSLAs').find('div').hide();
    }, 500);
});
$(document).on('mouseover', '#adjustSLAs > div', function() {
    adjustslasmouseover = true;
});
$(document).on('mouseleave', '#adjustSLAs > div', function() {
    adjustslasmouseover = false;
    window.slatimeout = setTimeout(function() {
        if(!adjustslasmouseover) $('#adjustSLAs').find('div').hide();
    }, 500);
});
            
$(document).on('mouseover', '#agentsmenuitem', function(ev) {
    ev.stopPropagation();
    addfollowupmouseover = false;
    closeticketsmouseover = false;
    adjustslasmouseover = false;
    agentsmenuitemmouseover = true;
    clientactionsmenumouseover = false;
    ticketchangesmouseover = false;
    setpersonalmouseover = false;
    $('#addfollowup').find('div').hide();
    $('#closetickets').find('div').hide();
    $('#adjustSLAs').find('div').hide();
    $('#clientactionsmenu').find('div').hide();
    $('#ticketchanges').find('div').hide();
    $('#setpersonal').find('div').hide();
    $(this).find(' > div').css('left', ($(this).outerWidth() + parseInt($(this).css(""margin-left"")) + 'px'));
    $(this).find(' > div').show();
    $(this).find('div ul').show();
});
$(document).on('mouseleave', '#agentsmenuitem', function() {
    agentsmenuitemmouseover = false;
    window.slatimeout = setTimeout(function() {
        if(!agentsmenuitemmouseover) $('#agentsmenuitem').find('div').hide();
    }, 500);
});
$(document).on('mouseover', '#agentsmenuitem > div', function() {
    agentsmenuitemmouseover = true;
});
$(document).on('mouseleave', '#agentsmenuitem > div', function() {
    agentsmenuitemmouseover = false;
    window.slatimeout = setTimeout(function() {
        if(!agentsmenuitemmouseover) $('#agentsmenuitem').find('div').hide();
    }, 500);
});
            
$(document).on('mouseover', '#clientactionsmenu', function(ev) {
    ev.stopPropagation();
    addfollowupmouseover = false;
    closeticketsmouseover = false;
    adjustslasmouseover = false;
    agentsmenuitemmouseover = false;
    clientactionsmenumouseover = true;
    ticketchangesmouseover = false;
    setpersonalmouseover = false;
    $('#addfollowup').find('div').hide();
    $('#closetickets').find('div').hide();
    $('#adjustSLAs').find('div').hide();
    $('#agentsmenuitem').find('div').hide();
    $('#ticketchanges').find('div').hide();
    $('#setpersonal').find('div').hide();
    $(this).find(' > div').css('left', ($(this).outerWidth() + parseInt($(this).css(""margin-left"")) + 'px'));
    $(this).find('div').show();
    $(this).find('div ul').show();
});
$(document).on('mouseleave', '#clientactionsmenu', function() {
    clientactionsmenumouseover = false;
    window.slatimeout = setTimeout(function() {
        if(!clientactionsmenumouseover) $('#clientactionsmenu').find('div').hide();
    }, 500);
});
$(document).on('mouseover', '#clientactionsmenu > div', function() {
    clientactionsmenumouseover = true;
});
$(document).on('mouseleave', '#clientactionsmenu > div', function() {
    clientactionsmenumouseover = false;
    window.slatimeout = setTimeout(function() {
        if(!clientactionsmenumouseover) $('#clientactionsmenu').find('div').hide();
    }, 500);
});
            
$(document).on('mouseover', '#ticketchanges', function(ev) {
    ev.stopPropagation();
    addfollowupmouseover = false;
    agentsmenuitemmouseover = false;
    clientactionsmenumouseover = false;
    ticketchangesmouseover = true;
    setpersonalmouseover = false;
    $('#clientactionsmenu').find('div').hide();
    $('#addfollowup').find('div').hide();
    $('#agentsmenuitem').find('div').hide();
    $('#setpersonal').find('div').hide();
    $(this).find(' > div').css('left', ($(this).outerWidth() + parseInt($(this).css(""margin-left"")) + 'px'));
    $(this).find(' > div').show();
    $(this).find('div ul').show();
});
$(document).on('mouseleave', '#ticketchanges', function() {
    ticketchangesmouseover = false;
    window.slatimeout = setTimeout(function() {
        if(!ticketchangesmouseover) $('#ticketchanges').find('div').hide();
    }, 500);
});
$(document).on('mouseover', '#ticketchanges > div', function() {
    ticketchangesmouseover = true;
});
$(document).on('mouseleave', '#ticketchanges > div', function() {
    ticketchangesmouseover = false;
    window.slatimeout = setTimeout(function() {
        if(!ticketchangesmouseover) $('#ticketchanges').find('div').hide();
    }, 500);
});
            
$(document).on('mouseover', '#setpersonal', function(ev) {
    ev.stopPropagation();
    addfollowupmouseover = false;
    closeticketsmouseover = false;
    adjustslasmouseover = false;
    agentsmenuitemmouseover = false;
    clientactionsmenumouseover = false;
    ticketchangesmouseover = false;
    setpersonalmouseover = true;
    $('#addfollowup').find('div').hide();
    $('#closetickets').find('div').hide();
    $('#adjustSLAs').find('div').hide();
    $('#agentsmenuitem').find('div').hide();
    $('#ticketchanges').find('div').hide();
    $('#clientactionsmenu').find('div').hide();
    $(this).find(' > div').css('left', ($(this).outerWidth() + parseInt($(this).css(""margin-left"")) + 'px'));
    $(this).find('div').show();
    $(this).find('div ul').show();
});
$(document).on('mouseleave', '#setpersonal', function() {
    setpersonalmouseover = false;
    window.slatimeout = setTimeout(function() {
        if(!setpersonalmouseover) $('#setpersonal').find('div').hide();
    }, 500);
});
$(document).on('mouseover', '#setpersonal > div', function() {
    setpersonalmouseover = true;
});
$(document).on('mouseleave', '#setpersonal > div', function() {
    setpersonalmouseover = false;
    window.slatimeout = setTimeout(function() {
        if(!setpersonalmouseover) $('#setpersonal').find('div').hide();
    }, 500);
});
            
/* end arrow menu */

var down = false;
$(document).mousedown(function() {
    down = true;
}).mouseup(function() {
    down = false;  
});
$(document).mousemove(function(e){
    if(down) shuvtabs = 0;
    else if(e.clientX < 30 && e.clientY > 70 && e.clientY < 100) shuvtabs = -1;
    else if(($(window).width() - e.clientX) < 30 && e.clientY > 70 && e.clientY < 100) shuvtabs = 1;
    else shuvtabs = 0;
    if(shuvtabs == 1 || shuvtabs == -1) movetab();
});
$(document).mouseout(function() {
    shuvtabs = 0;
});
            
function movetab() {
    if($('#tickettabs li').length > 0){
        if(shuvtabs == 1 && $('#tickettabs li:last').offset().left + $('#tickettabs li:last').width() > $(window).width()) {
            $('#tickettabs').css('margin-left', parseInt($('#tickettabs').css('margin-left')) - 2 + 'px');
        }
        else if(shuvtabs == -1 && $('#tickettabs li:first-child').offset().left < 0) {
            $('#tickettabs').css('margin-left', parseInt($('#tickettabs').css('margin-left')) + 2 + 'px');
        }
    }
    if(shuvtabs == 1 || shuvtabs == -1) setTimeout(movetab, 45);
}

$(document).on('click', '.editfield:checkbox', function() {
    var id = $(this).attr(""name"").split('_')[1];
    $(this).parent().find(""[name='c_""+id+""']"").val($(this).prop('checked') ? 1 : 0);
});
$(document).on('click', '.customfield label.checkboxLbl', function() {
    var element = $(this).parent().next().find('input:checkbox');
    var id = element.attr(""name"").split('_')[1];
    element.parent().find(""[name='c_""+id+""']"").val(element.prop('checked') ? 1 : 0);
});

$(document).on('click', '#tickettabs a:first-child img', function(e) {
    e.stopPropagation();
    e.preventDefault();
});
            
$(document).on('mouseover', '.closefiltertab, .closetab, .closingtab', function() {
    $(this).find('img').attr('src', '");
// Hovering a close button swaps in the small close icon, and leaving restores the normal one.
__w.Write(LS.General.PathPrefix());
__w.Write("images/closesmall.png\'); \r\n});\r\n$(document).on(\'mouseout\', \'.closefiltertab, .closetab, .closingtab\', function() {\r\n    $(this).find(\'img\').attr(\'src\', \'");
__w.Write(LS.General.PathPrefix());
__w.Write(@"images/close.png'); 
});
            
");
 // The dashboard hover panel exists only for agents. It stays hidden when its table has no rows.
 if(Request["agent"] == "1") { 
// There is a 500ms delay before hiding, so moving from the tab to the panel keeps it open.
__w.Write(@"
    var dashboardhover = false;
    $(document).on('mouseover', '#hddashboardtab', function() {
        dashboardhover = true;
        $('#hddashboardtabdiv').css({'top': $('#hddashboardtab').offset().top + 20 + 'px'}).show();
        if($('#hddashboardtabdivtbl tbody tr').length == 0) $('#hddashboardtabdiv').hide();
        else $('#hddashboardtabdiv > div:first-child').css({'width': $('#hddashboardtabdiv > div:first-child').next().width() + 16 + 'px', 'height': $('#hddashboardtabdiv > div:first-child').next().height() + 16 + 'px', 'background-color': $('#underactionsbar').css('background-color')});
    });
    $(document).on('mouseover', '#hddashboardtabdiv', function () {
        dashboardhover = true;
    });
    $(document).on('mouseout', '#hddashboardtabdiv', function () {
        dashboardhover = false;
        setTimeout(function () {
            if(!dashboardhover) $('#hddashboardtabdiv').hide();
        }, 500);
    });
    $(document).on('mouseout', '#hddashboardtab', function() {
        dashboardhover = false;
        setTimeout(function () {
            if(!dashboardhover) $('#hddashboardtabdiv').hide();
        }, 500);
    });
");
 } 
// Each counter is decreased only when a matching row was actually removed. At zero or below its
// empty state is shown.
__w.Write(@" 

function removeTicketNotification(ticketid) {
    var notification = $(""#notificationsdiv table tr[data-tid='""+ticketid+""']"");
    if(notification.length > 0) {
        notification.remove();
        var count = parseInt($("".notifications span"").html());
        $("".notifications span"").html(count - 1);
        if(count - 1 <= 0) {
            disableNotifications(); 
        }
    }
}
                        
function removeUnassigned(ticketid) {
    var unassigned = $(""#unassignedtickets table tr[data-tid='""+ticketid+""']"");
    if(unassigned.length > 0) {
        unassigned.remove();
        var count = parseInt($("".unassignedtickets span"").html());
        $("".unassignedtickets span"").html(count - 1);
        if(count - 1 <= 0) {
            disableUnassinged(); 
        }
    }
}
        
function disableUnassinged() {
    $('#unassignedtickets').width(11);
    $('#unassignedtickets span').hide();
    ");
 // The modern empty-state row is used only when both UI modernization and the notifications toggle
 // are on. Otherwise a localized text row is appended.
 if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled() && FeatureTogglesProvider.IsUiNotificationsEnabled) {
// Both toggles are read once, during rendering, so the emitted script contains only one of the two
// branches. The cached copy of the script keeps that choice until it expires.
__w.Write(@"
        $('#noUnassignedTicketsRow').show();
    ");
} else {
// TranslationEncoding.DoNot returns the text without encoding, so JavaScriptStringEncode is the
// only escaping applied and quotes in the translation are escaped once.
__w.Write(@"
        $('#unassignedticketsdiv table tbody').append('<tr><td style=""padding-left:5px"">");
// The text sits inside a single-quoted JavaScript literal, hence JavaScriptStringEncode.
__w.Write(System.Web.HttpUtility.JavaScriptStringEncode(LS.Tr.Do("No Unassigned Tickets", LS.Tr.TranslationEncoding.DoNot)));
// '<\/td>' is the same string as '</td>' in JavaScript; the backslash changes only the source
// text. The period written before it ends the translated sentence.
__w.Write(@".<\/td><\/tr>'); 
    ");
}
// The notifications list display is refreshed after the counter has been emptied.
__w.Write(@"
    notificationsListDisplay();
}

function removeEventNotification(eventid) {
    var notification = $(""#eventreminders table tr.eventInfo[data-id='""+eventid+""']"");
    if(notification.length > 0) {
        notification.remove();
        var count = parseInt($("".eventreminders span"").html());
        $("".eventreminders span"").html(count - 1);
        if(count - 1 <= 0) {
            disableEventReminders(); 
        }
    }
}
        
function disableEventReminders() {
   if($('#eventremindersdiv table tr').length > 0) $('#eventreminders').css('visibility', '');
    else {
        $('#eventreminders span').css('display', 'none');
        setPositionRightMenuItemArrow();
        $('#eventremindersdiv').hide();
    }
}

function setPositionRightMenuItemArrow() {
    var userwidth = $('#userdetails').prev().width();
    $('#eventremindersdiv .rightmenuitemarrow').css({'right': userwidth + 109 + 'px'});
    $('#notificationsdiv .rightmenuitemarrow').css({'right': userwidth + parseInt('");
// This offset shrinks as the menu grows. A menu height of 61 gives 153, and 71 gives 143.
__w.Write(153 - (LS.General.GetMenuHeight() - 61));
// Each arrow is placed at the width of the element before #userdetails plus an offset. The event
// reminder arrow uses a constant 109, while the notifications and unassigned arrows use offsets
// that depend on the menu height.
__w.Write("\') + \'px\'});\r\n    $(\'#unassignedticketsdiv .rightmenuitemarrow\').css({\'right\' : userwidth +  parseInt(\'");
// A menu height of 51 gives 214, and 61 gives 204.
__w.Write(214 - (LS.General.GetMenuHeight() - 51));
// Tab hover colors are bound only when webaccess is false, and they swap between
// window.selectedtabcolor/selectedtabtext and window.tabcolor/tabtext. A change of #ttype reloads
// the custom fields for the chosen type through setCustomFields, with window.hdticketid as the
// ticket id (0 for a new ticket).
__w.Write(@"') + 'px'});
}

if(!window.webaccess)
{
    $(document).on('mouseover', '.notselectedtab a', function() {
        $(this).parent().css('background-color', window.selectedtabcolor);
        $(this).css('color', window.selectedtabtext);
    });
    $(document).on('mouseout', '.notselectedtab a', function() {
        $(this).parent().css('background-color', window.tabcolor);
        $(this).css('color', window.tabtext);
    });
}

$(document).on('change', '#newticketfrm #ttype', function () {
    if(window.hdticketid != 0) {
        setCustomFields(window.hdticketid,undefined,$(this).val());
    }else {
        setCustomFields(0,undefined,$(this).val());
    }   
});

$(document).on('click', '#singlefollowup a', function(e) {
    e.preventDefault();
});
");
        }

        /// <summary>
        /// Runs from the page life cycle before rendering. The order matters: base setup first,
        /// then the control tree that registers the render delegate, then the shared dependencies,
        /// and ValidateInput last. ValidateInput has to come before the Request reads made during
        /// rendering for those reads to be checked.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
            // Attaches the dependency object that the constructor built once, so every instance
            // reports the same dependency on its markup file.
            this.AddWrappedFileDependencies(global::ASP.js_helpdesk_master_js_aspx.@__fileDependencies);
            // ValidateInput makes later reads of Request values check them for dangerous-looking
            // content. Such a value throws HttpRequestValidationException instead of being
            // returned.
            this.Request.ValidateInput();
        }

        /// <summary>
        /// Returns the same constant on every call and for every instance of this page type.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode()
        {
            return 1804913107;
        }

        /// <summary>
        /// Passes the request to Page.ProcessRequest, which runs the page life cycle, including
        /// FrameworkInitialize and rendering through the registered delegate.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context)
        {
            base.ProcessRequest(context);
        }
    }
}
