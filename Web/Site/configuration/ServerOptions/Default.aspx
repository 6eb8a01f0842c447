<%@ Page Language="C#" MasterPageFile="~/main.master" AutoEventWireup="true" Inherits="Configuration_Serveroptions_Default" EnableViewState="false" EnableEventValidation="false" ClientIDMode="Static" %>
<asp:Content ContentPlaceHolderID="HeadContent" runat="server"><title>Ralvorix | Server options</title></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <script type="text/javascript">
        $(document).ready(function () {
            $('#autoUpdateTables').load('AutoUpdateTables.aspx?server=' + encodeURIComponent($('#servername').val()));
            // Every number must be filled in: an empty one is refused here, and by the save action.
            $('#saveServerOptions').on('click', function (e) {
                e.preventDefault();
                $('.verror').remove();
                var empty = $('#serverOptionsForm input.required').filter(function () { return $.trim(this.value) === ''; });
                if (empty.length > 0) {
                    empty.after('<label class="verror" style="color: #ff0000;"> This field cannot be empty.</label>');
                    return;
                }
                // Posted under their ids: main.master's form names the fields by their place in the page.
                var fields = $('#serverOptionsForm :input[id]').not(':submit, :checkbox:not(:checked)').map(function () { return { name: this.id, value: this.value }; }).get();
                $.post('ServerOptionsActions.aspx?action=saveserveroptions', $.param(fields), function (data) {
                    data = JSON.parse(data);
                    $('#saveResult').text(data.Error ? data.Emsg : 'The server options were saved.').css('color', data.Error ? '#ff0000' : '#43A047');
                });
            });
            // Each link opens the dialog of ServerOptionsActions.aspx that its id names; OK posts the dialog's form to
            // that action and reloads the page (the warranty dialog runs its checks itself: OK closes it).
            $(document).on('click', '#autoupdateinstallupdates, #addautoupdatefetcher, #autoupdatemaintenanceperiod, #checkwarrantyprerequisites', function (e) {
                e.preventDefault();
                if ($(this).is('[disabled]')) return;
                var action = this.id;
                var url = 'ServerOptionsActions.aspx?action=' + action + '&server=' + encodeURIComponent($('#servername').val());
                var dialog = $('<div id="DialogLoader"></div>').dialog({
                    title: this.title, modal: true, width: 640,
                    close: function () { dialog.dialog('destroy').remove(); },
                    buttons: [
                        { id: 'dialogCancel', html: '<span>Cancel</span>', click: function () { dialog.dialog('close'); } },
                        { id: 'dialogOK', text: 'OK', click: function () {
                            if (action === 'checkwarrantyprerequisites') {
                                dialog.dialog('close');
                                return;
                            }
                            $.post(url, dialog.find('form').serialize(), function (data) {
                                data = JSON.parse(data);
                                if (!data.Error) {
                                    window.location.reload();
                                    return;
                                }
                                dialog.parent().find('.ui-dialog-buttonpane .verror').remove();
                                dialog.parent().find('.ui-dialog-buttonpane').prepend($('<div class="verror" style="float: left;"><span class="rred"></span></div>').find('span').text(data.Emsg).end());
                            });
                        } }
                    ]
                }).load(url);
            });
        });
    </script>
    <div class="configbartop">Server options</div>
    <div id="scanServers">
        <% foreach (LS.Models.ScanServer item in Servers) { %>
            <a href="Default.aspx?server=<%: HttpUtility.UrlEncode(item.ServerName) %>" <% if (item.ServerName == ServerName) { %>class="active"<% } %>><%: item.ServerName %></a>
        <% } %>
    </div>
    <% if (ServerName == null) { %>
        <p>No scan server has started yet.</p>
    <% } else { %>
    <div id="serverOptionsForm">
        <input type="hidden" id="servername" name="servername" value="<%: ServerName %>" />
        <h3>Cleanup options</h3>
        <table class="configtable" id="cleanupOptions">
            <tr><td><asp:CheckBox ID="MAKEACTIVE" runat="server" /></td><td><label for="MAKEACTIVE">Set assets active again when they are scanned again</label></td><td></td></tr>
            <tr><td><asp:CheckBox ID="NACOMP" runat="server" /></td><td><label for="NACOMP">Set assets non-active when not scanned for (days)</label></td><td><asp:TextBox ID="NACOMPDAYS" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td><asp:CheckBox ID="DELCOMP" runat="server" /></td><td><label for="DELCOMP">Delete assets not scanned for (days)</label></td><td><asp:TextBox ID="DELCOMPDAYS" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td><asp:CheckBox ID="NonActiveAssetRadarComp" runat="server" /></td><td><label for="NonActiveAssetRadarComp">Set Asset Radar assets non-active when not seen for (days)</label></td><td><asp:TextBox ID="NonActiveAssetRadarCompDays" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td><asp:CheckBox ID="DelAssetRadarComp" runat="server" /></td><td><label for="DelAssetRadarComp">Delete Asset Radar assets not seen for (days)</label></td><td><asp:TextBox ID="DelAssetRadarDays" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td><asp:CheckBox ID="NonActiveAssetRadarCompUnknownOnly" runat="server" /></td><td><label for="NonActiveAssetRadarCompUnknownOnly">Set unknown Asset Radar assets non-active when not seen for (days)</label></td><td><asp:TextBox ID="NonActiveAssetRadarCompUnknownOnlyDays" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td><asp:CheckBox ID="DelAssetRadarCompUnknownOnly" runat="server" /></td><td><label for="DelAssetRadarCompUnknownOnly">Delete unknown Asset Radar assets not seen for (days)</label></td><td><asp:TextBox ID="DelAssetRadarCompUnknownOnlyDays" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td><asp:CheckBox ID="RMADCOMP" runat="server" /></td><td><label for="RMADCOMP">Remove computers deleted from Active Directory</label></td><td></td></tr>
            <tr><td><asp:CheckBox ID="NAADCOMP" runat="server" /></td><td><label for="NAADCOMP">Set computers not found in Active Directory non-active</label></td><td></td></tr>
            <tr><td><asp:CheckBox ID="RMDICOMP" runat="server" /></td><td><label for="RMDICOMP">Remove computers disabled in Active Directory</label></td><td></td></tr>
            <tr><td><asp:CheckBox ID="NADICOMP" runat="server" /></td><td><label for="NADICOMP">Set computers disabled in Active Directory non-active</label></td><td></td></tr>
            <tr><td><asp:CheckBox ID="DELSCCMCOMP" runat="server" /></td><td><label for="DELSCCMCOMP">Delete SCCM data not updated for (days)</label></td><td><asp:TextBox ID="DELSCCMCOMPDAYS" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td><asp:CheckBox ID="RMADUSER" runat="server" /></td><td><label for="RMADUSER">Remove users deleted from Active Directory</label></td><td></td></tr>
            <tr><td><asp:CheckBox ID="RMDIUSER" runat="server" /></td><td><label for="RMDIUSER">Remove users disabled in Active Directory</label></td><td></td></tr>
            <tr><td><asp:CheckBox ID="RemoveNotFoundAdGroups" runat="server" /></td><td><label for="RemoveNotFoundAdGroups">Remove groups deleted from Active Directory</label></td><td></td></tr>
            <tr><td><asp:CheckBox ID="RemoveNotFoundAzureAdUsers" runat="server" /></td><td><label for="RemoveNotFoundAzureAdUsers">Remove users deleted from Entra ID</label></td><td></td></tr>
            <tr><td><asp:CheckBox ID="RemoveDisabledAzureAdUsers" runat="server" /></td><td><label for="RemoveDisabledAzureAdUsers">Remove users disabled in Entra ID</label></td><td></td></tr>
            <tr><td><asp:CheckBox ID="RemoveNotFoundAzureAdGroups" runat="server" /></td><td><label for="RemoveNotFoundAzureAdGroups">Remove groups deleted from Entra ID</label></td><td></td></tr>
            <tr><td><asp:CheckBox ID="DELHIST" runat="server" /></td><td><label for="DELHIST">Delete history older than (days)</label></td><td><asp:TextBox ID="DELHISTDAYS" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td></td><td><label for="DELEVENTDAYS">Delete event log entries older than (days)</label></td><td><asp:TextBox ID="DELEVENTDAYS" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td></td><td><label for="DELSYSLOGDAYS">Delete syslog entries older than (days)</label></td><td><asp:TextBox ID="DELSYSLOGDAYS" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td></td><td><label for="DELLOGONINFO">Delete logon information older than (days)</label></td><td><asp:TextBox ID="DELLOGONINFO" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td></td><td><label for="DELUptimeDays">Delete uptime data older than (days)</label></td><td><asp:TextBox ID="DELUptimeDays" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td></td><td><label for="DELDEPLOYMENTLOGDAYS">Delete deployment logs older than (days)</label></td><td><asp:TextBox ID="DELDEPLOYMENTLOGDAYS" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td></td><td><label for="delconfigurationlogdays">Delete configuration logs older than (days)</label></td><td><asp:TextBox ID="delconfigurationlogdays" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td></td><td><label for="delloginlogdays">Delete web console login logs older than (days)</label></td><td><asp:TextBox ID="delloginlogdays" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td></td><td><label for="delPerformanceCounterDays">Delete performance counters older than (days)</label></td><td><asp:TextBox ID="delPerformanceCounterDays" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td></td><td><label for="delWindowsClusterLogsDays">Delete Windows cluster logs older than (days; -1: all)</label></td><td><asp:TextBox ID="delWindowsClusterLogsDays" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td></td><td><label for="delHyperVLogsDays">Delete Hyper-V logs older than (days; -1: all)</label></td><td><asp:TextBox ID="delHyperVLogsDays" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td></td><td><label for="DelAssetRadarLogDays">Delete Asset Radar logs older than (days)</label></td><td><asp:TextBox ID="DelAssetRadarLogDays" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td></td><td><label for="UniTableCleanupDays">Delete unused software and other names older than (days)</label></td><td><asp:TextBox ID="UniTableCleanupDays" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td></td><td><label for="DelLapsDays">Delete expired LAPS passwords after (days)</label></td><td><asp:TextBox ID="DelLapsDays" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td><asp:CheckBox ID="KEEPSCANLOGS" runat="server" /></td><td><label for="KEEPSCANLOGS">Keep the scan history for (days)</label></td><td><asp:TextBox ID="KEEPSCANLOGSDAYS" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td><asp:CheckBox ID="DELETESCANLOGS" runat="server" /></td><td><label for="DELETESCANLOGS">Delete the whole scan history</label></td><td></td></tr>
        </table>
        <h3>Scanning options</h3>
        <table class="configtable" id="scanningOptions">
            <tr><td></td><td><label for="Listenport">Listen port</label></td><td><asp:TextBox ID="Listenport" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td></td><td><label for="ConcurrentThreads">Concurrent scanning threads</label></td><td><asp:TextBox ID="ConcurrentThreads" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td></td><td><label for="IPscanThreads">IP range scanning threads</label></td><td><asp:TextBox ID="IPscanThreads" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td></td><td><label for="MaxDeploymentThreads">Deployment threads</label></td><td><asp:TextBox ID="MaxDeploymentThreads" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td></td><td><label for="NumberOfDevicesToSetInterfaceAsUplink">Devices on an interface that make it an uplink</label></td><td><asp:TextBox ID="NumberOfDevicesToSetInterfaceAsUplink" runat="server" Width="60" /></td></tr>
            <tr><td><asp:CheckBox ID="chkscanevwarning" runat="server" /></td><td><label for="chkscanevwarning">Scan warning events</label></td><td></td></tr>
            <tr><td><asp:CheckBox ID="chkscanevinformation" runat="server" /></td><td><label for="chkscanevinformation">Scan information events</label></td><td></td></tr>
            <tr><td><asp:CheckBox ID="chkscanevsuccess" runat="server" /></td><td><label for="chkscanevsuccess">Scan audit success events</label></td><td></td></tr>
            <tr><td><asp:CheckBox ID="chkscanevfailure" runat="server" /></td><td><label for="chkscanevfailure">Scan audit failure events</label></td><td></td></tr>
            <tr><td><asp:CheckBox ID="UseFileEncryption" runat="server" /></td><td><label for="UseFileEncryption">Encrypt the scan files</label></td><td></td></tr>
            <tr><td><asp:CheckBox ID="renamedComputerDetection" runat="server" /></td><td><label for="renamedComputerDetection">Detect renamed computers</label></td><td></td></tr>
            <tr><td><asp:CheckBox ID="renamedComputerDetectionWithoutMac" runat="server" /></td><td><label for="renamedComputerDetectionWithoutMac">Detect renamed computers without a MAC address</label></td><td></td></tr>
            <tr><td><asp:CheckBox ID="fallbackScanning" runat="server" /></td><td><label for="fallbackScanning">Fall back to other scanning methods</label></td><td></td></tr>
        </table>
        <h3>Proxy</h3>
        <table class="configtable" id="proxyOptions">
            <tr><td><asp:CheckBox ID="enableProxy" runat="server" /></td><td><label for="enableProxy">Use a proxy server</label></td><td></td></tr>
            <tr><td></td><td><label for="proxyName">Proxy server</label></td><td><asp:TextBox ID="proxyName" runat="server" /></td></tr>
            <tr><td></td><td><label for="proxyPort">Proxy port</label></td><td><asp:TextBox ID="proxyPort" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td></td><td><label for="ProxyTimeout">Timeout (seconds)</label></td><td><asp:TextBox ID="ProxyTimeout" runat="server" CssClass="required" Width="60" /></td></tr>
            <tr><td><asp:CheckBox ID="enableProxyAuth" runat="server" /></td><td><label for="enableProxyAuth">The proxy needs authentication</label></td><td></td></tr>
            <tr><td></td><td><label for="proxyLogin">User name</label></td><td><asp:TextBox ID="proxyLogin" runat="server" /></td></tr>
            <tr><td></td><td><label for="proxyPassword">Password</label></td><td><asp:TextBox ID="proxyPassword" runat="server" TextMode="Password" /> <asp:Literal ID="proxyhash" runat="server" /></td></tr>
            <tr><td></td><td><label for="proxyDomain">Domain</label></td><td><asp:TextBox ID="proxyDomain" runat="server" /></td></tr>
        </table>
        <input type="submit" class="btn" id="saveServerOptions" value="Save" /> <span id="saveResult"></span>
    </div>
    <h3>Auto-update</h3>
    <p id="autoUpdateSettings">
        Auto-updates: <%= AreAutoUpdatesEnabled ? "enabled" : "disabled" %>.
        Update fetcher: <%: Fetcher ?? "none" %><% if (ServerDown) { %> (down)<% } %> (<a href="" id="addautoupdatefetcher" title="Update fetcher">change</a>).
        Maintenance period: <%: AutoUpdateMaintenancePeriod.StartToString %> to <%: AutoUpdateMaintenancePeriod.EndToString %> (database time; <a href="" id="autoupdatemaintenanceperiod" title="Maintenance period">change</a>).
        Updates installed before: <%= AutoUpdateHistoryCount %>.
        <% if (!HasCloudConfiguration) { %><a href="<%= LS.General.PathPrefix() %>configuration/LinkWithCloudSite/Default.aspx">Link with a cloud site</a><% } %>
    </p>
    <div id="autoUpdateTables"></div>
    <h3>Warranty</h3>
    <p><a href="" id="checkwarrantyprerequisites" class="btn" title="Warranty scanning">Track warranty with this scan server</a></p>
    <% } %>
</asp:Content>
