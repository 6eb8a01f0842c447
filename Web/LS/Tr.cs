using System.Web;

namespace LS
{
    /// <summary>
    /// Translation of the console's texts. The texts are written in English, the one language whose
    /// texts ship with the site, so a text translates to itself; the encoding says how it is written out.
    /// </summary>
    public static class Tr
    {
        public enum TranslationEncoding
        {
            Normal,
            DoNot = Normal,
            HtmlEncode,
            HTMLEncode = HtmlEncode,
            Html = HtmlEncode,
            JavaScript
        }

        public static string Do(string text)
        {
            return Do(text, TranslationEncoding.Normal);
        }

        public static string Do(string text, TranslationEncoding encoding)
        {
            switch (encoding)
            {
                case TranslationEncoding.HtmlEncode: return HttpUtility.HtmlEncode(text);
                case TranslationEncoding.JavaScript: return HttpUtility.JavaScriptStringEncode(text);
                default: return text;
            }
        }
    }
}
