<%@ Page Language="C#" EnableViewState="false" %>
<%-- Executed inside the pages of a licensed feature (?feature=): says so when the licence does not cover it. --%>
<% if (LS.License.Load().Status == LS.LicenseStatus.InvalidKey) { %>
<div class="licenseWarning verror"><%= LS.Tr.Do("This feature is not available: this installation has no valid licence.", LS.Tr.TranslationEncoding.HtmlEncode) %></div>
<% } %>
