using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using LS.Models.Assets;

namespace LS.WS
{
    /// <summary>The rows of an asset page's summary tables (header, column titles, one row per value).</summary>
    public static class AssetPageActions
    {
        public static string MakeSummaryHeaderRow(string title, bool translate, int colspan, string icon, string rel, string cssClass)
        {
            return "<tr rel=\"" + HttpUtility.HtmlAttributeEncode(rel) + "\" class=\"" + HttpUtility.HtmlAttributeEncode(cssClass) + "\"><td colspan=\"" + colspan + "\" class=\"compmenu\">"
                + "<div class=\"summaryGroupHeader\"><img src=\"" + General.PathPrefix() + "images/" + HttpUtility.HtmlAttributeEncode(icon) + "\" width=\"16\" height=\"16\" alt=\"\"/>&nbsp;<strong>"
                + (translate ? Tr.Do(title, Tr.TranslationEncoding.HtmlEncode) : HttpUtility.HtmlEncode(title)) + "</strong></div></td></tr>";
        }

        public static string MakeSummaryColumnsRow(string[] columns, string rel, string cssClass)
        {
            return "<tr rel=\"" + HttpUtility.HtmlAttributeEncode(rel) + "\" class=\"" + HttpUtility.HtmlAttributeEncode(cssClass) + "\">"
                + string.Concat(columns.Select(c => "<td class=\"summaryGroupColumn\"><strong>" + HttpUtility.HtmlEncode(c) + "</strong></td>")) + "</tr>";
        }

        /// <summary>Title, then the first column in a div (the page's script reads "Never" there), the other columns, then info, warning and extras.</summary>
        public static string MakeSummaryRow(AssetSummaryRow row)
        {
            var html = new StringBuilder("<tr class=\"" + (row.BackgroundColor ? "ne " : "") + "assetsummaryrow " + HttpUtility.HtmlAttributeEncode(row.Class) + "\" rel=\"" + HttpUtility.HtmlAttributeEncode(row.Rel) + "\">");
            html.Append("<td width=\"150\" align=\"right\" valign=\"top\"><strong>" + HttpUtility.HtmlEncode(row.Title) + ":</strong>&nbsp;</td>");
            string[] columns = row.ColumnData ?? new string[0];
            html.Append("<td align=\"left\" class=\"stippel\"><div>" + HttpUtility.HtmlEncode(columns.FirstOrDefault()) + "</div></td>");
            foreach (string column in columns.Skip(1))
            {
                html.Append("<td>" + HttpUtility.HtmlEncode(column) + "</td>");
            }
            html.Append("<td>");
            if (!string.IsNullOrEmpty(row.Info))
            {
                html.Append("<img src=\"" + General.PathPrefix() + "images/info.png\" width=\"12\" height=\"12\" alt=\"\" title=\"" + HttpUtility.HtmlAttributeEncode(row.Info) + "\"/>");
            }
            if (!string.IsNullOrEmpty(row.Warning))
            {
                html.Append(" <span class=\"warning\" style=\"color: red;\">" + HttpUtility.HtmlEncode(row.Warning) + "</span>");
            }
            foreach (KeyValuePair<string, string> extra in (row.Extras ?? new Dictionary<string, string>()).Where(x => !string.IsNullOrEmpty(x.Value)))
            {
                html.Append(" <span class=\"lgr\">" + HttpUtility.HtmlEncode(extra.Key) + ": " + HttpUtility.HtmlEncode(extra.Value) + "</span>");
            }
            return html.Append("</td></tr>").ToString();
        }
    }

    public static class AssetScanTime
    {
        /// <summary>The asset types whose scan times tab offers to show the targets that have not scanned them.</summary>
        public static readonly List<Enums.AssetType> AssetTypesToShowNotScannedFor = new List<Enums.AssetType> { Enums.AssetType.Windows, Enums.AssetType.Linux, Enums.AssetType.Mac };
    }
}
