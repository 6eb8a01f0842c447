<%@ Page Language="C#" EnableViewState="false" %>
<%-- Where LS.User.CheckRoleRedirect and the pages send a signed-in user who lacks a right (?failed=1&permissions=). --%>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>No access</title>
    <link rel="stylesheet" type="text/css" href="<%= LS.General.PathPrefix() %>css/style.aspx" />
</head>
<body>
    <h2>No access</h2>
    <p id="noaccess">You don't have the permission to open this page: <b><%: Request["permissions"] %></b>.</p>
    <p><a href="<%= LS.General.PathPrefix() %>login.aspx?lo=1">Log in as another user</a></p>
</body>
</html>
