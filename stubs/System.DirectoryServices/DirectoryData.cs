// Stand-in for ADSI (System.DirectoryServices): no domain controller can be had here, so the
// directory is read from a JSON data file named by the environment variable ADSI_DATA_FILE: an
// array of objects, each a map of attribute name to a value or an array of values, with at least
// "distinguishedName" (and usually "objectClass"); "objectGUID" is a GUID string. This file reads
// that data and evaluates the service's LDAP search filters over it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace System.DirectoryServices
{
    internal sealed class DirectoryObject
    {
        internal string Dn;
        internal Guid Guid;
        internal Dictionary<string, object[]> Attributes = new Dictionary<string, object[]>(StringComparer.OrdinalIgnoreCase);

        internal object[] Get(string name) => Attributes.TryGetValue(name, out var values) ? values : Array.Empty<object>();
    }

    internal static class DirectoryData
    {
        internal const string DataFileVariable = "ADSI_DATA_FILE";
        private static readonly object Sync = new object();
        private static string _loadedPath;
        private static DateTime _loadedTime;
        private static List<DirectoryObject> _objects;

        internal static List<DirectoryObject> Objects
        {
            get
            {
                var path = Environment.GetEnvironmentVariable(DataFileVariable);
                if (string.IsNullOrEmpty(path) || !File.Exists(path))
                    throw new COMException("The server is not operational.", unchecked((int)0x8007203A));
                lock (Sync)
                {
                    var time = File.GetLastWriteTimeUtc(path);
                    if (_objects == null || path != _loadedPath || time != _loadedTime)
                    {
                        _objects = Load(path);
                        _loadedPath = path;
                        _loadedTime = time;
                    }
                    return _objects;
                }
            }
        }

        private static List<DirectoryObject> Load(string path)
        {
            using var document = JsonDocument.Parse(File.ReadAllText(path));
            var objects = new List<DirectoryObject>();
            foreach (var item in document.RootElement.EnumerateArray())
            {
                var obj = new DirectoryObject();
                foreach (var property in item.EnumerateObject())
                {
                    var values = property.Value.ValueKind == JsonValueKind.Array
                        ? property.Value.EnumerateArray().Select(ToValue).ToArray()
                        : new[] { ToValue(property.Value) };
                    if (property.Name.Equals("objectGUID", StringComparison.OrdinalIgnoreCase))
                    {
                        obj.Guid = Guid.Parse(values[0].ToString());
                        values = new object[] { obj.Guid.ToByteArray() };
                    }
                    obj.Attributes[property.Name] = values;
                }
                obj.Dn = obj.Get("distinguishedName").FirstOrDefault()?.ToString()
                    ?? throw new InvalidDataException($"An object in {path} has no distinguishedName.");
                if (obj.Guid == Guid.Empty)
                {
                    // A stable id for objects that the file gives none.
                    obj.Guid = new Guid(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(Normalize(obj.Dn))));
                    obj.Attributes["objectGUID"] = new object[] { obj.Guid.ToByteArray() };
                }
                objects.Add(obj);
            }
            return objects;
        }

        private static object ToValue(JsonElement value)
        {
            switch (value.ValueKind)
            {
                case JsonValueKind.Number:
                    return value.TryGetInt32(out var i) ? i : value.TryGetInt64(out var l) ? l : (object)value.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return value.ToString();
            }
        }

        internal static string Normalize(string dn)
        {
            return Regex.Replace(dn ?? string.Empty, @"\s*([,=])\s*", "$1").Trim().ToLowerInvariant();
        }

        /// <summary>The DN of the domain: the first object whose DN has only DC= parts.</summary>
        internal static string DefaultNamingContext()
        {
            var domain = Objects.FirstOrDefault(o => Normalize(o.Dn).Split(',').All(rdn => rdn.StartsWith("dc=")));
            return domain?.Dn ?? string.Empty;
        }

        /// <summary>The DN in an ADsPath: LDAP://[server/]DN, LDAP://domain.dns.name, or LDAP://NETBIOSNAME.</summary>
        internal static string DnFromPath(string path)
        {
            var rest = Regex.Replace(path ?? string.Empty, "^[A-Za-z]+://", string.Empty);
            int slash = rest.IndexOf('/');
            if (slash >= 0 && (rest.IndexOf('=') < 0 || rest.IndexOf('=') > slash))
                return rest.Substring(slash + 1);
            if (rest.Length == 0 || rest.Contains('='))
                return rest;
            // A domain's DNS name, or its NetBIOS name (the domain whose first DC= part it is); no
            // such domain in the file is a domain whose controller can't be reached.
            var domain = rest.Contains('.') ? Normalize(string.Join(",", rest.Split('.').Select(part => "DC=" + part))) : null;
            return Objects.Select(o => o.Dn).FirstOrDefault(dn => Normalize(dn).Split(',').All(rdn => rdn.StartsWith("dc="))
                    && (domain != null ? Normalize(dn) == domain : Normalize(dn).StartsWith("dc=" + rest.ToLowerInvariant() + ",")))
                ?? throw new COMException("The server is not operational.", unchecked((int)0x8007203A));
        }

        internal static string ParentDn(string dn)
        {
            for (int i = 0; i < dn.Length; i++)
            {
                if (dn[i] == '\\')
                    i++;
                else if (dn[i] == ',')
                    return dn.Substring(i + 1).Trim();
            }
            return string.Empty;
        }

        internal static DirectoryObject Find(string dn)
        {
            var key = Normalize(dn);
            return Objects.FirstOrDefault(o => Normalize(o.Dn) == key)
                ?? throw new COMException("There is no such object on the server.", unchecked((int)0x80072030));
        }

        internal static IEnumerable<DirectoryObject> Search(string rootDn, string filter)
        {
            var root = Normalize(Find(rootDn).Dn);
            var match = LdapFilter.Parse(filter);
            return Objects.Where(o => Normalize(o.Dn) == root || Normalize(o.Dn).EndsWith("," + root)).Where(match).ToList();
        }
    }

    /// <summary>LDAP search filters as the service writes them: and (&amp;) and equality.</summary>
    internal static class LdapFilter
    {
        internal static Func<DirectoryObject, bool> Parse(string filter)
        {
            int position = 0;
            var text = filter.Trim();
            var result = ParseFilter(text, ref position);
            if (position != text.Length)
                throw new ArgumentException($"The search filter {filter} is invalid.");
            return result;
        }

        private static Func<DirectoryObject, bool> ParseFilter(string text, ref int position)
        {
            if (position >= text.Length || text[position] != '(')
                throw new ArgumentException($"The search filter {text} is invalid.");
            position++;
            Func<DirectoryObject, bool> result;
            char kind = text[position];
            if (kind == '&')
            {
                position++;
                var parts = new List<Func<DirectoryObject, bool>>();
                while (position < text.Length && text[position] == '(')
                    parts.Add(ParseFilter(text, ref position));
                result = o => parts.All(p => p(o));
            }
            else
            {
                int end = text.IndexOf(')', position);
                if (end < 0)
                    throw new ArgumentException($"The search filter {text} is invalid.");
                result = ParseItem(text.Substring(position, end - position));
                position = end;
            }
            if (position >= text.Length || text[position] != ')')
                throw new ArgumentException($"The search filter {text} is invalid.");
            position++;
            return result;
        }

        private static Func<DirectoryObject, bool> ParseItem(string item)
        {
            var m = Regex.Match(item, @"^([^=]+)=(.*)$");
            if (!m.Success)
                throw new ArgumentException($"The search filter item {item} is invalid.");
            string attribute = m.Groups[1].Value.Trim(), value = m.Groups[2].Value;
            return o => Values(o, attribute).Any(v => string.Equals(Text(v), value, StringComparison.OrdinalIgnoreCase)
                || attribute.Equals("objectCategory", StringComparison.OrdinalIgnoreCase) && Text(v).StartsWith("CN=" + value + ",", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The values of an attribute; objectCategory falls back to objectClass when the file gives none.</summary>
        private static object[] Values(DirectoryObject o, string attribute)
        {
            var values = o.Get(attribute);
            return values.Length == 0 && attribute.Equals("objectCategory", StringComparison.OrdinalIgnoreCase) ? o.Get("objectClass") : values;
        }

        private static string Text(object value)
        {
            return value is bool b ? (b ? "TRUE" : "FALSE") : Convert.ToString(value, Globalization.CultureInfo.InvariantCulture);
        }
    }
}
