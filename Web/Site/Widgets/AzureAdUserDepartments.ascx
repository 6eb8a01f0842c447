<%@ Control Language="C#" Inherits="WidgetsAzureAdUserDepartments" %>
<div class="widgettitle">Azure AD user departments</div>
<table class="widgettable">
    <tr><th>Department</th><th>Users</th></tr>
    <% foreach (var department in ViewModel.Departments) { %><tr><td><%: department.Key %></td><td><%: department.Value %></td></tr><% } %>
    <tr><td><strong>Total</strong></td><td><strong><%: ViewModel.TotalUsers %></strong></td></tr>
</table>
