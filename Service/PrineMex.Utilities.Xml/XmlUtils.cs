using System.Globalization;
using System.Xml;

namespace PrineMex.Utilities.Xml;

public static class XmlUtils
{
    /// <summary>The text without the characters that XML 1.0 does not allow.</summary>
    public static string CleanInvalidXmlChars(string text) =>
        string.IsNullOrEmpty(text) ? text : new string(text.Where(XmlConvert.IsXmlChar).ToArray());

    /// <summary>
    /// An object filled from a scan node: each child element named after a property (any case)
    /// gives that property its <c>value</c> attribute (or its text).
    /// </summary>
    public static T DeserializeXml<T>(this XmlNode node) where T : new()
    {
        var result = new T();
        foreach (XmlNode child in node.ChildNodes)
        {
            var property = typeof(T).GetProperty(child.Name,
                System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase);
            var text = child.Attributes?["value"]?.Value ?? child.InnerText;
            var type = property == null ? null : Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            if (type == null || !property.CanWrite || string.IsNullOrEmpty(text) || !(type.IsPrimitive || type == typeof(string) || type == typeof(DateTime) || type == typeof(decimal)))
            {
                continue;
            }

            try
            {
                property.SetValue(result, type == typeof(bool) ? text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase)
                    : Convert.ChangeType(text, type, CultureInfo.InvariantCulture));
            }
            catch (FormatException)
            {
                // A value of another format leaves the property as it is.
            }
        }

        return result;
    }
}
