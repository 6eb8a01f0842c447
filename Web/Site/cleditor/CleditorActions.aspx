<%@ Page Language="C#" AutoEventWireup="True" CodeFile="CleditorActions.aspx.cs" Inherits="cleditor_CleditorActions" CodeFileBaseClass="LS.NoViewStatePage" %>
<% if (Request["action"] == "imgupload") { %>
<%  // Because you can't post file uploads but only to iframes
    double rand = Math.Floor((new Random()).Next(0, 1000) + 1d);
    string name = "__upload_iframe" + rand;
%>
    <table cellpadding="0" cellspacing="0">
        <tr><td><%= LS.Tr.Do("Choose a File")%>:</td></tr>
        <tr>
            <td>
                <form method="post" enctype="multipart/form-data" target="<%: name + rand %>">
                    <input id="<%: Request["in"] %>" name="<%: Request["in"] %>" type="file" style="margin-bottom: 5px; margin-top: 3px; width: 250px; height: 25px;"/>
                    <%= LS.General.GetCsrfHtml() %>
                </form>
            </td>
        </tr>
        <tr><td><%= LS.Tr.Do("Or enter a URL")%>:</td></tr>
        <tr><td><input type="text" size="40" value="" style="margin-bottom: 5px; margin-top: 3px; width: 250px; height: 22px;"/></td></tr>
        <tr><td><input type="button" value="<%= LS.Tr.Do("Submit")%>" id="<%: Request["bn"] %>"></td></tr>
    </table>
    <iframe style="width:0;height:0;border:0;" name="<%: name + rand %>" />
<% } %>
