<%@ Control Language="C#" Inherits="Controls_ralvorixnews" %>
<form id="WidgetForm" runat="server">
    <div class="widgettitle">News</div>
    <% if (Exception != null) { %><div class="widgeterror">The news feed could not be read: <%: Exception.Message %></div>
    <% } else { var feed = new System.Xml.XmlDocument(); feed.LoadXml(items); int shown = 0; %>
    <ul class="news layout<%= Layout %>">
    <% foreach (System.Xml.XmlNode item in feed.SelectNodes("/rss/channel/item")) { if (shown++ == int.Parse(MyCount)) break; var news = item.CreateNavigator(); %>
        <li><a href="<%: news.Evaluate("string(link)") %>" target="_blank"><%: news.Evaluate("string(title)") %></a> <span class="date"><%: news.Evaluate("string(pubDate)") %></span>
            <div><%: news.Evaluate("string(description)") %></div></li>
    <% } %>
    </ul>
    <% } %>
</form>
