using System;
using System.Data;
using System.Web;

namespace LS.CF
{
    /// <summary>The reports mailed by the e-mail alerts (tsysreports.Sendmail).</summary>
    public static class Emailactions
    {
        /// <summary>The reports that are mailed, by title.</summary>
        public static void Load(ref DataTable result)
        {
            result = DB.ExecuteDataset("SELECT * FROM tsysreports WHERE Sendmail = 1 ORDER BY Reporttitle");
        }

        /// <summary>Adds the report posted by Mailreports.aspx (its query name, field "report") to the mailed reports.</summary>
        public static void Addreport(object sender, EventArgs e)
        {
            DB.ExecuteNonQuery("UPDATE tsysreports SET Sendmail = 1 WHERE Reportquery = @report",
                DB.NewDBParameter("@report", HttpContext.Current.Request.Form["report"] ?? ""));
        }
    }
}
