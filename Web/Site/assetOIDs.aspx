<%@ Page Language="C#" MasterPageFile="~/asset.master" AutoEventWireup="true" Inherits="assetOIDs" EnableViewState="false" %>
<%-- The asset's SNMP OIDs (tblSNMPOids). --%>
<asp:Content ID="Content1" ContentPlaceHolderID="assethead" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="assetdetail" runat="server">
<% if (Master.DsAsset.Rows.Count > 0) {
       System.Data.DataTable oids = LS.DB.ExecuteDataset("SELECT Oid, Name, Value, Lastchanged FROM tblSNMPOids WHERE AssetID = @id ORDER BY Oid", true, LS.DB.NewDBParameter("@id", Master.DsAsset.Rows[0]["AssetID"])); %>
    <table id="assetoids" border="0" cellpadding="2" cellspacing="0" class="sortable">
        <tr><td class="tblcell">OID</td><td class="tblcell">Name</td><td class="tblcell">Value</td><td class="tblcell">Last changed</td></tr>
        <% foreach (System.Data.DataRow oid in oids.Rows) { %>
        <tr><td><%: oid["Oid"] %></td><td><%: oid["Name"] %></td><td><%: oid["Value"] %></td>
            <td><%: oid["Lastchanged"] == DBNull.Value ? "" : ((DateTime)oid["Lastchanged"]).ToString(LS.User.Current().DateFormat + " HH:mm:ss") %></td></tr>
        <% } %>
    </table>
    <% if (oids.Rows.Count == 0) { %><p>No OIDs were scanned for this asset.</p><% } %>
<% } %>
</asp:Content>
