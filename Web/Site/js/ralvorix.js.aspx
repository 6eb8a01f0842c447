<%@ Page Language="C#" ContentType="text/javascript" EnableViewState="false" %>
<%-- main.master's script library, not in the first commit: only htmlEncode, which the master script's heartbeat calls before it
     shows the top bar's notifications, as 008's location.aspx writes it ([<]: the page parser reads '</' as an end tag). --%>
function htmlEncode(value) {
    return String(value).replace(/&/g, '&amp;').replace(/[<]/g, '&lt;').replace(/>/g, '&gt;').replace(/"/g, '&quot;').replace(/'/g, '&#39;');
}
