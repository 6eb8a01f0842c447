using System.Web;

namespace LS.CustomControls
{
    /// <summary>An icon of the console's images/ folder, written out through ToString.</summary>
    public class LsIconControl
    {
        private readonly string icon, style, title, id, cssClass;
        private readonly int size;

        public LsIconControl(string icon) : this(icon, "", 16) { }

        public LsIconControl(string icon, string style, int size) : this(icon, style, size, "", "", "") { }

        public LsIconControl(string icon, string style, int size, string title, string id, string cssClass)
        {
            this.icon = icon;
            this.style = style;
            this.size = size;
            this.title = title;
            this.id = id;
            this.cssClass = cssClass;
        }

        public override string ToString()
        {
            return "<img src=\"" + General.PathPrefix() + "images/" + HttpUtility.HtmlAttributeEncode(icon) + "\" width=\"" + size + "\" height=\"" + size + "\" alt=\"\""
                + (string.IsNullOrEmpty(style) ? "" : " style=\"" + HttpUtility.HtmlAttributeEncode(style) + "\"")
                + (string.IsNullOrEmpty(title) ? "" : " title=\"" + HttpUtility.HtmlAttributeEncode(title) + "\"")
                + (string.IsNullOrEmpty(id) ? "" : " id=\"" + HttpUtility.HtmlAttributeEncode(id) + "\"")
                + (string.IsNullOrEmpty(cssClass) ? "" : " class=\"" + HttpUtility.HtmlAttributeEncode(cssClass) + "\"") + "/>";
        }
    }
}
