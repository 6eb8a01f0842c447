<%@ Page Language="C#" MasterPageFile="~/main.master" Inherits="Assets" EnableViewState="false" %>
<%-- The asset list page (028 assets.aspx.cs): its filters and notices from ViewModel. --%>
<asp:Content ContentPlaceHolderID="HeadContent" runat="server"><title><%: PageTitle %></title></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<% if (!string.IsNullOrEmpty(ViewModel.Content)) { %>
    <div class="error"><%: ViewModel.Content %></div>
<% } else { %>
    <% if (ViewModel.ScanningIssues) { %><div class="warning" id="scanningissues">Some of your assets have scanning issues.</div><% } %>
    <% if (ViewModel.CdrScanningInProgress) { %><div class="info" id="cdrscanning">Credential-free device recognition is in progress.</div><% } %>
    <% if (ViewModel.ShowAddCredentialsBanner) { %><div class="info" id="addcredentials">Add Windows or LsAgent scanning credentials to scan your assets in depth.</div><% } %>
    <% if (ViewModel.ShowMassEditInfo) { %><div class="info" id="masseditinfo">Select several assets to edit them at once.</div><% } %>
    <div id="assetfilters">
        <label>Scan server <select name="scanserver"><option value="">All</option>
            <% foreach (System.Data.DataRow row in ViewModel.Scanservers.Rows) { %><option><%: row["Servername"] %></option><% } %></select></label>
        <label>Asset type <select name="assettype"><option value="">All</option>
            <% foreach (System.Data.DataRow row in ViewModel.Assettypes.Rows) { %><option value="<%: row["AssetType"] %>"><%: row["AssetTypename"] %></option><% } %></select></label>
        <label>State <select name="state"><option value="">All</option>
            <% foreach (var state in ViewModel.States) { %><option value="<%: state.State %>"><%: state.Statename %></option><% } %></select></label>
        <% foreach (var field in ViewModel.CustomFields) { %><label><%: field.DisplayName ?? field.Custom1 %> <input type="text" name="<%: field.Custom1 %>" /></label><% } %>
        <% if (ViewModel.ContainsSccmScans) { %><label><input type="checkbox" name="sccm" /> SCCM</label><% } %>
    </div>
<% } %>
</asp:Content>
