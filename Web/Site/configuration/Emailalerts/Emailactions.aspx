<%@ Page Language="C#" AutoEventWireup="true" Inherits="Configuration_Emailalerts_Emailactions" EnableViewState="false" EnableEventValidation="false" EnableSessionState="ReadOnly" %>
<table class="configtable" id="mailreports">
    <thead><tr><th><%= LS.Tr.Do("Mailed reports", LS.Tr.TranslationEncoding.HtmlEncode) %></th></tr></thead>
    <tbody>
    <% foreach (System.Data.DataRow row in Result.Rows) { %>
        <tr><td title="<%: row["Reportquery"] %>"><%: row["Reporttitle"] %></td></tr>
    <% } %>
    </tbody>
</table>
