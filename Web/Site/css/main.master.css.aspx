<%@ Page Language="C#" ContentType="text/css" EnableViewState="false" %>
<%-- main.master's own stylesheet (linked with ?webversion=): where the classic frame's parts go. The fixed header
     (.grtop, style.aspx) holds the top bar and the menu bar, GetMenuHeight() high; the page content starts below it. --%>
.grtop .topbar { background-color: #1f1f1f; color: #cccccc; }
.grtop .topbar + .topbar { background-color: #333333; }
.menu__webversion { float: left; line-height: 38px; font-size: 10px; color: #cccccc; }
.menuitemstext { position: relative; height: 33px; }
.menu__cloudcontainer { position: absolute; top: 0; right: 10px; line-height: 33px; }
.menu__linktocloud, .menu__linktocloud:link, .menu__linktocloud:visited { color: #cccccc; text-decoration: none; }
.menu__linktocloud img, .menu__infoicon { vertical-align: middle; }
.menu__infoicon-container { display: inline-block; position: relative; margin-left: 6px; }
.menu__infoicon-tooltip { display: none; position: absolute; top: 33px; right: 0; width: 320px; padding: 8px; z-index: 2000;
    line-height: normal; white-space: normal; color: #333333; background-color: #ffffff; border: 1px solid #cccccc; box-shadow: 0 4px 8px #888888; }
.menu__infoicon-container:hover .menu__infoicon-tooltip { display: block; }
#Maincontent { margin-top: <%= LS.General.GetMenuHeight() %>px; }
