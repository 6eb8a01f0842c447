/*
 * Admin-gated page that, on first load, lists report rows whose Sendmail flag is 0 or null, sorted
 * by title, and passes postbacks to Addreport.
 */
using System;
using System.Data;
using LS;

public partial class Configuration_Emailalerts_Mailreports : NoViewStatePage
{
    public DataTable Results { get; private set; }

    protected void Page_Load(object sender, EventArgs e)
    {
        LS.User.Current().CheckRoleRedirect(LS.Enums.Permission.Admin);

        if (!IsPostBack)
        {
            Results = DB.ExecuteDataset(@"Select * From tsysreports  WHERE Sendmail=0 OR Sendmail IS NULL  ORDER BY Reporttitle");
        }
        else
        {
            // Results has a private setter and is only filled on first load, so it stays unset
            // during a postback.
            LS.CF.Emailactions.Addreport(sender, e);
        }
    }
}
