<%@ Page Language="C#" Inherits="Login" EnableViewState="false" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>Log in</title>
    <link rel="stylesheet" type="text/css" href="<%= LS.General.PathPrefix() %>css/design-tokens.css.aspx" />
</head>
<body style="font-family: Inter, 'Segoe UI', sans-serif;">
    <form method="post" id="loginForm" style="width: 300px; margin: 100px auto;">
        <h2>Log in</h2>
        <p><label>Username<br /><input type="text" name="username" id="username" autofocus /></label></p>
        <p><label>Password<br /><input type="password" name="password" id="password" /></label></p>
        <p id="loginError" style="color: #c00;"><%= HttpUtility.HtmlEncode(Error) %></p>
        <input type="submit" id="loginButton" value="Log in" />
    </form>
</body>
</html>
