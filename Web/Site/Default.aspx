<%@ Page Language="C#" MasterPageFile="~/main.master" Inherits="ViewPage" EnableViewState="false" %>
<%-- The dashboard (021 ViewPage): the signed-in user's tab (?tabid=, else their first) with its widgets. --%>
<script runat="server">
    // Each widget is run on a page of its own (it holds its own form) and its output goes into mainWidgets.
    protected void Page_Load(object sender, EventArgs e)
    {
        LS.User user = LS.User.Current();
        System.Data.DataTable tabs = LS.DB.ExecuteDataset("SELECT tabid, tabname FROM tsysWebTabs WHERE userid = @uid ORDER BY taborder, tabid", true, LS.DB.NewDBParameter("@uid", user.UserId));
        int.TryParse(Request["tabid"], out tabID);
        System.Data.DataRow tab = tabs.Select().FirstOrDefault(r => Request["tabid"] == null || Convert.ToInt32(r["tabid"]) == tabID);
        if (tab == null)
        {
            pageHeader.InnerText = Request["tabid"] == null ? "You have no dashboard tabs." : "This dashboard tab is not yours.";
            return;
        }
        tabID = Convert.ToInt32(tab["tabid"]);
        pageHeader.InnerText = tab["tabname"].ToString();
        object last = LS.DB.ExecuteScalar("SELECT MAX(Lastseen) FROM tblAssets");
        if (last != null && last != DBNull.Value) LastScan = Convert.ToDateTime(last);
        foreach (System.Data.DataRow row in LS.DB.ExecuteDataset(@"SELECT c.tabcontrolid, w.Control FROM tsysWebTabControls c JOIN tsysWidgets w ON w.WidgetID = c.WidgetID
            WHERE c.tabid = @tab ORDER BY c.roworder, c.tabcontrolid", true, LS.DB.NewDBParameter("@tab", tabID)).Rows)
        {
            var holder = new LS.NoViewStatePage { EnableEventValidation = false };
            var widget = (BaseControl)holder.LoadControl("~/" + row["Control"]);
            widget.ID = "w" + row["tabcontrolid"];
            widget.WidgetID = Convert.ToInt32(row["tabcontrolid"]);
            holder.Controls.Add(widget);
            var html = new System.IO.StringWriter();
            Server.Execute(holder, html, true);
            mainWidgets.Controls.Add(new LiteralControl("<div class=\"widget\">" + html + "</div>"));
            NumberOfWidgets++;
        }
    }
</script>
<asp:Content ContentPlaceHolderID="HeadContent" runat="server"><title>Dashboard</title><style>.legendLayer .background { fill: #fff; fill-opacity: .85; stroke: #ccc; }</style></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h1 id="pageHeader" runat="server"></h1>
    <% if (LastScan.HasValue) { %><div class="lastscan">Last scan: <%: LastScan.Value.ToString(LS.User.Current().DateTimeFormat) %></div><% } %>
    <div id="mainWidgets" runat="server"></div>
    <script>window.jQuery || document.write('<script src="<%= LS.General.PathPrefix() %>javascript/jquery/jquery.min.js"><\/script>');</script>
    <script src="<%= LS.General.PathPrefix() %>javascript/jquery-flot/jquery.flot.pack.js"></script>
</asp:Content>
