using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using LS.Enums;

namespace LS.CustomControls
{
    /// <summary>
    /// A titled group of links in a section's left menu (modern UI). Written out through ToString:
    /// nothing when the user lacks the frame's permission or holds none of its links.
    /// </summary>
    public class NavigationFrameControl
    {
        public string Text { get; set; }
        public NavigationLinkControl[] Links { get; set; }
        public Permission? Permission { get; set; }

        public override string ToString()
        {
            if (Permission.HasValue && !User.Current().IsInRole(Permission.Value))
            {
                return "";
            }
            List<NavigationLinkControl> links = (Links ?? new NavigationLinkControl[0]).Where(x => x.SpecialRequirements && (!x.Permission.HasValue || User.Current().IsInRole(x.Permission.Value))).ToList();
            if (links.Count == 0)
            {
                return "";
            }
            var html = new StringBuilder("<div class=\"navigation-frame\"><div class=\"navigation-frame-title\">" + HttpUtility.HtmlEncode(Text) + "</div><ul class=\"navigation-links\">");
            foreach (NavigationLinkControl link in links)
            {
                html.Append(link);
            }
            return html.Append("</ul></div>").ToString();
        }
    }

    /// <summary>One link of a NavigationFrameControl; with a PopupId it opens that NavigationPopupControl.</summary>
    public class NavigationLinkControl
    {
        public string ID { get; set; }
        public string CssClass { get; set; }
        public string Image { get; set; }
        public string Text { get; set; }
        public string Link { get; set; }
        public Permission? Permission { get; set; }
        public string PopupId { get; set; }
        /// <summary>The popup opens downwards from the link rather than beside it.</summary>
        public bool PopupBottomDrop { get; set; }
        public string CypressAttribute { get; set; }
        /// <summary>Rows of the report the link opens, shown after the text; null shows none.</summary>
        public int? AmountOfRowsInReport { get; set; }
        /// <summary>The page's own condition for showing the link (e.g. only for a saved map).</summary>
        public bool SpecialRequirements { get; set; } = true;

        public override string ToString()
        {
            var html = new StringBuilder("<li class=\"navbar-link\"><a");
            if (!string.IsNullOrEmpty(ID)) html.Append(" id=\"" + HttpUtility.HtmlAttributeEncode(ID) + "\"");
            if (!string.IsNullOrEmpty(CssClass)) html.Append(" class=\"" + HttpUtility.HtmlAttributeEncode(CssClass) + "\"");
            if (!string.IsNullOrEmpty(PopupId)) html.Append(" data-popup=\"" + HttpUtility.HtmlAttributeEncode(PopupId) + "\"" + (PopupBottomDrop ? " data-popup-bottom=\"1\"" : ""));
            if (!string.IsNullOrEmpty(CypressAttribute)) html.Append(" data-cy=\"" + HttpUtility.HtmlAttributeEncode(CypressAttribute) + "\"");
            html.Append(" href=\"" + HttpUtility.HtmlAttributeEncode(Link) + "\">");
            if (!string.IsNullOrEmpty(Image)) html.Append("<img src=\"" + General.PathPrefix() + "images/" + HttpUtility.HtmlAttributeEncode(Image) + "\" width=\"16\" height=\"16\" alt=\"\"/> ");
            html.Append(HttpUtility.HtmlEncode(Text));
            if (AmountOfRowsInReport.HasValue) html.Append(" <span class=\"lgr\">(" + AmountOfRowsInReport.Value + ")</span>");
            return html.Append("</a></li>").ToString();
        }
    }

    /// <summary>The zoom of a map page's image: a slider (#slider-range, its value in #sliderdata) and a reset link, as the page's script drives them.</summary>
    public class NavigationZoomControl : NavigationLinkControl
    {
        public override string ToString()
        {
            return "<li class=\"navbar-link\"><div id=\"slider-range\"></div><div id=\"sliderdata\">100%</div> <a href=\"#\" id=\"restslider\">"
                + Tr.Do("reset", Tr.TranslationEncoding.HtmlEncode) + "</a></li>";
        }
    }

    /// <summary>A hidden list of links (text → URL), opened from the link whose PopupId is its ID.</summary>
    public class NavigationPopupControl
    {
        public string ID { get; set; }
        public string Image { get; set; }
        public Dictionary<string, string> Links { get; set; }

        public override string ToString()
        {
            var html = new StringBuilder("<div id=\"" + HttpUtility.HtmlAttributeEncode(ID) + "\" class=\"navigation-popup-list\" style=\"display: none;\"><ul>");
            foreach (KeyValuePair<string, string> link in Links ?? new Dictionary<string, string>())
            {
                html.Append(new NavigationLinkControl { Image = Image, Text = link.Key, Link = link.Value });
            }
            return html.Append("</ul></div>").ToString();
        }
    }
}
