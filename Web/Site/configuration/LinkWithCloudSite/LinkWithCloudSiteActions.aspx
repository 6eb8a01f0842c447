<%@ Page Language="C#" AutoEventWireup="true" Inherits="ASP.configuration_LinkWithCloudSite_LinkWithCloudSiteActions" EnableViewState="false" EnableEventValidation="false" EnableSessionState="ReadOnly" %>
<%-- The link dialogs, by action; their OK posts the same action here (answered with {Error, Emsg}). --%>
<% if (ViewModel.Action == "confirmunlinkinstallation") { %>
<form id="confirmunlinkinstallationForm" runat="server" class="frmConfigPopup">
    Are you sure you want to unlink this installation from cloud site <b><%: ViewModel.SiteName %></b>?
</form>
<% } else if (ViewModel.Action == "confirmretryinitialpush") { %>
<form id="confirmretryinitialpushForm" runat="server" class="frmConfigPopup">
    Do you want to send this installation's data to cloud site <b><%: ViewModel.SiteName %></b> again?
    <% if (!string.IsNullOrEmpty(ViewModel.FeedbackMessage)) { %><p class="verror"><%: ViewModel.FeedbackMessage %></p><% } %>
</form>
<% } else if (ViewModel.Action == "checkprerequisites") { %>
<form id="CheckPrerequisitesForm" runat="server" class="frmConfigPopup">
    The scan server must reach the cloud to link this installation with a cloud site.
</form>
<% } else if (ViewModel.Action == "linkwithcode") { %>
<form id="addCloudConfigurationForm" runat="server" class="frmConfigPopup">
    <table>
        <tr><td><label for="code">Link code</label></td><td><input type="text" id="code" name="code" class="required" /></td></tr>
        <tr><td><label for="displayName">Installation name</label></td><td><input type="text" id="displayName" runat="server" class="required" /></td></tr>
        <tr><td><label for="description">Description</label></td><td><input type="text" id="description" runat="server" /></td></tr>
        <tr><td><label for="enableAutoUpdateCheckbox">Enable auto-updates</label></td><td><input type="checkbox" id="enableAutoUpdateCheckbox" runat="server" /></td></tr>
    </table>
    <input type="hidden" id="selectedDuplicateSiteKeys" runat="server" />
</form>
<% } else if (ViewModel.Action == "linkwithemail") { %>
<form id="linkWithEmailFrm" runat="server" class="frmConfigPopup">
    <label for="email">E-mail address of your cloud account</label> <input type="text" id="email" name="email" class="required" />
</form>
<% } %>
