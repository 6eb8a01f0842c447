<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Mailreports.aspx.cs" Inherits="Configuration_Emailalerts_Mailreports" EnableViewState="false" EnableEventValidation="false" %>
<% if (IsPostBack) { %>
    <p id="reportadded"><%= LS.Tr.Do("The report was added to the e-mail alerts.", LS.Tr.TranslationEncoding.HtmlEncode) %></p>
<% } else { %>
<form id="frmaddmailreport" method="post" action="Mailreports.aspx">
    <input type="hidden" name="__EVENTTARGET" value="" />
    <%= LS.General.GetCsrfHtml() %>
    <label for="report"><%= LS.Tr.Do("Report", LS.Tr.TranslationEncoding.HtmlEncode) %>:</label>
    <select name="report" id="report" class="required">
        <% foreach (System.Data.DataRow row in Results.Rows) { %>
        <option value="<%: row["Reportquery"] %>"><%: row["Reporttitle"] %></option>
        <% } %>
    </select>
    <input type="submit" class="btn" value="<%= LS.Tr.Do("Add", LS.Tr.TranslationEncoding.HtmlEncode) %>" />
</form>
<% } %>
