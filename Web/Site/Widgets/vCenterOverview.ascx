<%@ Control Language="C#" Inherits="Widgets_vCenterOverview" %>
<form id="WidgetForm" runat="server">
    <div class="widgettitle">Virtualization overview</div>
    <div style="<%= Height != "" ? "height:" + Height + "px;overflow:auto" : "" %>">
    <% if (Centers.Count == 0) { %><div>No management servers have been scanned.</div><% } %>
    <% foreach (var center in Centers) { %>
        <details <%= DefaultExpanded ? "open" : "" %>><summary><%: center.Name %> (<%: center.Hosts.Count %> hosts)</summary>
        <% if (Showhosts) foreach (var host in center.Hosts) { %>
            <div class="vhost"><strong><%: host.Name %></strong>
            <% if (Showguests) { %><div>Guests: <%: string.Join(", ", host.Guests) %></div><% } %>
            <% if (Shownetworks) { %><div>Networks: <%: string.Join(", ", host.Networks) %></div><% } %>
            <% if (Showstorages) { %><div>Storage: <%: string.Join(", ", host.Storages) %></div><% } %>
            </div>
        <% } %>
        </details>
    <% } %>
    </div>
    <div class="widgetsettings">
        <label><input type="checkbox" name="<%= UniqueID %>$showhosts" <%= Showhosts ? "checked" : "" %> /> Hosts</label>
        <label><input type="checkbox" name="<%= UniqueID %>$showguests" <%= Showguests ? "checked" : "" %> /> Guests</label>
        <label><input type="checkbox" name="<%= UniqueID %>$shownetworks" <%= Shownetworks ? "checked" : "" %> /> Networks</label>
        <label><input type="checkbox" name="<%= UniqueID %>$showstorages" <%= Showstorages ? "checked" : "" %> /> Storage</label>
        <label><input type="checkbox" name="<%= UniqueID %>$defaultexpanded" <%= DefaultExpanded ? "checked" : "" %> /> Expanded</label>
        Height <input type="text" name="<%= UniqueID %>$height" value="<%: Height %>" size="4" />
        <asp:Button id="save" runat="server" Text="Save Settings" />
    </div>
</form>
