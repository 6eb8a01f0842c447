<%@ Page Language="C#" EnableViewState="false" %>
<%-- An information block, by its id (?static=); executed inside the pages that show it. --%>
<% if (Request["static"] == LS.Models.InfoBlocks.StaticInfoBlock.IntegrationSummary.InfoBlockId.ToString()) { %>
<span class="infoblock"><%= LS.Tr.Do("Link this installation with a cloud site to use the integrations that are available in the cloud.", LS.Tr.TranslationEncoding.HtmlEncode) %>
    <a href="<%= LS.General.PathPrefix() %>configuration/LinkWithCloudSite/Default.aspx"><%= LS.Tr.Do("Link with cloud site", LS.Tr.TranslationEncoding.HtmlEncode) %></a></span>
<% } %>
