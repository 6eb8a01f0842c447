using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI;
using LS;
using Newtonsoft.Json;

/// <summary>
/// ~/Firstrun/FirstRunActions.aspx: the first-run wizard's actions. Only the one that the first
/// commit calls is here: action=saveadmincredentials (013), which saves the built-in admin's user
/// name and password (hashed) and, when asked, a Windows account with full access. It checks the
/// input as the page's own script does and answers {Error, Emsg, ReturnValues} as that script reads it.
/// Once a built-in admin exists, only a signed-in administrator may change the credentials.
/// </summary>
public class Firstrun_FirstRunActions : NoViewStatePage
{
    private object result;

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (Request["action"] == "saveadmincredentials")
        {
            result = SaveAdminCredentials();
        }
        else
        {
            result = new { Error = true, Emsg = "Unknown action." };
        }
    }

    protected override void Render(HtmlTextWriter writer)
    {
        // The script parses the reply itself (JSON.parse), so it is sent as text.
        Response.ContentType = "text/plain";
        writer.Write(JsonConvert.SerializeObject(result));
    }

    private object SaveAdminCredentials()
    {
        string username = Request.Form["adminAccountUsername"] ?? "";
        string password = Request.Form["adminAccountPassword"] ?? "";
        string winUsername = Request.Form["winUsername"] ?? "";
        bool winUserAsAdmin = Request.Form["winUserAsAdminCheckbox"] == "true";

        var returnValues = new
        {
            usernameError = CheckName(username, 50, @"^\s+$|[<!@$#%^&:*()>]"),
            passwordError = CheckPassword(password),
            winUserError = winUserAsAdmin ? CheckName(winUsername, 150, @"^\s+$|[<!$#%^&:*()>]") : null,
        };
        if (returnValues.usernameError != null || returnValues.passwordError != null || returnValues.winUserError != null)
        {
            return new { Error = false, Emsg = "", ReturnValues = returnValues };
        }
        if (Convert.ToInt32(DB.ExecuteScalar("SELECT COUNT(*) FROM tsysWebUsers WHERE IsBuiltIn = 1")) > 0
            && !(Request.IsAuthenticated && LS.User.Current().IsAdmin))
        {
            return new { Error = true, Emsg = "The admin credentials are already set. Log in as an administrator to change them.", ReturnValues = returnValues };
        }
        try
        {
            // The admin's row is changed in place: a refused change leaves it as it was, and he keeps his UserId.
            string hash = LS.User.HashPassword(password);
            if (DB.ExecuteNonQuery("UPDATE tsysWebUsers SET Username = @name, PasswordHash = @hash WHERE IsBuiltIn = 1",
                DB.NewDBParameter("@name", username), DB.NewDBParameter("@hash", hash)) == 0)
            {
                DB.ExecuteNonQuery("INSERT INTO tsysWebUsers (Username, PasswordHash, IsBuiltIn, IsAdmin) VALUES (@name, @hash, 1, 1)",
                    DB.NewDBParameter("@name", username), DB.NewDBParameter("@hash", hash));
            }
            if (winUserAsAdmin)
            {
                DB.ExecuteNonQuery("INSERT OR IGNORE INTO tsysWebUsers (Username, PasswordHash, IsBuiltIn, IsAdmin) VALUES (@name, NULL, 0, 1)",
                    DB.NewDBParameter("@name", winUsername));
            }
        }
        catch (Exception ex)
        {
            return new { Error = true, Emsg = ex.Message, ReturnValues = returnValues };
        }
        return new { Error = false, Emsg = "", ReturnValues = returnValues };
    }

    private static string CheckName(string name, int maxLength, string specials)
    {
        if (name.Length == 0) return "This field cannot be empty.";
        if (name.Length > maxLength) return "This field cannot contain more than " + maxLength + " characters.";
        if (name.IndexOf(' ') >= 0) return "This field cannot contain white spaces.";
        if (Regex.IsMatch(name, specials)) return "This field cannot contain special characters.";
        return null;
    }

    private static string CheckPassword(string password)
    {
        if (password.Length == 0) return "This field cannot be empty.";
        if (password.Length > 100) return "This field cannot contain more than 100 characters.";
        var missing = new[]
        {
            password.Any(char.IsUpper) ? null : "one uppercase character",
            password.Any(char.IsLower) ? null : "one lowercase character",
            password.Any(char.IsDigit) ? null : "one number",
            password.Length >= 10 ? null : "at least 10 characters",
        }.Where(m => m != null).ToArray();
        return missing.Length == 0 ? null : "Password must include " + string.Join(", ", missing) + ".";
    }
}
