<%@ Control Language="C#" Inherits="Controls_chart" %>
<form id="WidgetForm" runat="server">
    <div class="widgettitle"><% if (MyUrl != null) { %><a href="<%: MyUrl %>"><%: title %></a> (<%: MyCount %>)<% } else { %>Chart<% } %></div>
    <% if (error != "") { %><div class="widgeterror"><%: error %></div><% } else { %>
    <div id="<%= ClientID %>_chart" class="chart" style="height:<%= height %>px"></div>
    <script>window.addEventListener('load', function () { $.plot('#<%= ClientID %>_chart', [<%= string.Join(", ", chartdata) %>], <%= chartoptions %>); });</script>
    <% } %>
    <asp:DataGrid id="tabledata" runat="server" AutoGenerateColumns="true" CssClass="widgettable" />
    <div class="widgetsettings">
        Report <asp:DropDownList id="report" runat="server" />
        <asp:RadioButtonList id="charttype" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" />
        Rows <asp:TextBox id="txtshowtop" runat="server" Columns="3" />
        Height <asp:TextBox id="txtheight" runat="server" Columns="4" />
        <asp:CheckBox id="chkShowlegend" runat="server" Text="Legend" /> <asp:DropDownList id="drplegendposition" runat="server" />
        <asp:CheckBox id="chkdatatable" runat="server" Text="Show data" />
        <asp:Button id="save" runat="server" />
    </div>
</form>
