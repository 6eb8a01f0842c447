// Stand-in for System.Management (WMI): WQL queries. The query is parsed and run against the
// classes of the stand-in Windows computer of the scope (stubs/WindowsComputer):
// SELECT <*|properties> FROM <class> [WHERE <conditions>] with AND, = <= and LIKE (% _), what the
// service's queries use.
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using StandIn.Windows;

namespace System.Management;

public class ObjectQuery
{
    public ObjectQuery() { }

    public ObjectQuery(string query)
    {
        QueryString = query;
    }

    public virtual string QueryString { get; set; }
}

public class EnumerationOptions
{
    public bool ReturnImmediately { get; set; } = true;
    public bool Rewindable { get; set; } = true;
}

public class ManagementObjectCollection : ICollection, IDisposable
{
    private readonly List<ManagementObject> items;

    internal ManagementObjectCollection(List<ManagementObject> items)
    {
        this.items = items;
    }

    public int Count => items.Count;
    public bool IsSynchronized => false;
    public object SyncRoot => this;
    public void CopyTo(Array array, int index) => ((ICollection)items).CopyTo(array, index);
    public IEnumerator GetEnumerator() => items.GetEnumerator();

    public void Dispose()
    {
    }
}

public class ManagementObjectSearcher : IDisposable
{
    public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query, EnumerationOptions options)
    {
        Scope = scope ?? new ManagementScope();
        Query = query ?? new ObjectQuery();
        Options = options ?? new EnumerationOptions();
    }

    public ManagementScope Scope { get; set; }
    public ObjectQuery Query { get; set; }
    public EnumerationOptions Options { get; set; }

    /// <summary>Connects when needed (with the errors Connect gives) and runs the query.</summary>
    public ManagementObjectCollection Get()
    {
        var computer = Scope.Computer();
        var query = Wql.Parse(Query.QueryString);
        var ns = Scope.Namespace;
        var instances = computer.Instances(ns, query.ClassName);
        if (instances == null)
        {
            // A Windows computer has the standard classes, if perhaps no instance of them; any
            // other class exists only where the data file lists it.
            if (ns == @"root\cimv2" && (query.ClassName.StartsWith("Win32_", StringComparison.OrdinalIgnoreCase) ||
                                       query.ClassName.StartsWith("CIM_", StringComparison.OrdinalIgnoreCase)))
                instances = new List<Dictionary<string, CimValue>>();
            else
                throw new ManagementException(ManagementStatus.InvalidClass, "Invalid class ");
        }
        var result = new List<ManagementObject>();
        foreach (var instance in instances.Where(i => query.Where == null || query.Where.Test(i)))
        {
            var o = new ManagementObject(query.ClassName, Scope) { Source = instance };
            var names = query.Properties ?? instance.Keys.ToList();
            foreach (var name in names)
            {
                instance.TryGetValue(name, out var v);
                var key = instance.Keys.FirstOrDefault(k => k.Equals(name, StringComparison.OrdinalIgnoreCase)) ?? name;
                if (o.Properties.Find(key) == null)
                    o.Properties.Add(key, v?.Value, v?.CimType ?? "string");
            }
            result.Add(o);
        }
        return new ManagementObjectCollection(result);
    }

    public void Dispose()
    {
    }
}

/// <summary>The WQL that the service sends: SELECT ... FROM ... [WHERE ...].</summary>
internal sealed class Wql
{
    public List<string> Properties; // null for *
    public string ClassName = "";
    public Condition Where;

    private readonly List<string> tokens;
    private int pos;

    private Wql(List<string> tokens)
    {
        this.tokens = tokens;
    }

    public static Wql Parse(string text)
    {
        try
        {
            var q = new Wql(Tokenize(text ?? ""));
            q.Expect("select");
            if (q.Peek() == "*")
            {
                q.pos++;
            }
            else
            {
                q.Properties = new List<string> { q.Identifier() };
                while (q.Peek() == ",")
                {
                    q.pos++;
                    q.Properties.Add(q.Identifier());
                }
            }
            q.Expect("from");
            q.ClassName = q.Identifier();
            if (q.Peek() != null)
            {
                q.Expect("where");
                q.Where = q.And();
            }
            if (q.Peek() != null)
                throw new FormatException();
            return q;
        }
        catch (Exception e) when (e is FormatException || e is ArgumentOutOfRangeException || e is OverflowException)
        {
            throw new ManagementException(ManagementStatus.InvalidQuery, "Invalid query ");
        }
    }

    private static List<string> Tokenize(string s)
    {
        var list = new List<string>();
        var i = 0;
        while (i < s.Length)
        {
            var c = s[i];
            if (char.IsWhiteSpace(c))
            {
                i++;
            }
            else if (c == '\'')
            {
                // String literals keep their quote as the first character; \ escapes the next one.
                var sb = new StringBuilder().Append('\'');
                i++;
                while (true)
                {
                    if (i >= s.Length)
                        throw new FormatException();
                    if (s[i] == '\\' && i + 1 < s.Length)
                    {
                        sb.Append(s[i + 1]);
                        i += 2;
                    }
                    else if (s[i] == '\'')
                    {
                        i++;
                        break;
                    }
                    else
                    {
                        sb.Append(s[i++]);
                    }
                }
                list.Add(sb.ToString());
            }
            else if (c == '=' || c == '<')
            {
                var op = c == '<' && i + 1 < s.Length && s[i + 1] == '=' ? "<=" : c.ToString();
                list.Add(op);
                i += op.Length;
            }
            else if (c == ',' || c == '*')
            {
                list.Add(c.ToString());
                i++;
            }
            else
            {
                var start = i;
                while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_'))
                    i++;
                if (i == start)
                    throw new FormatException();
                list.Add(s.Substring(start, i - start));
            }
        }
        return list;
    }

    private string Peek() => pos < tokens.Count ? tokens[pos] : null;

    private bool Accept(string word)
    {
        if (string.Equals(Peek(), word, StringComparison.OrdinalIgnoreCase))
        {
            pos++;
            return true;
        }
        return false;
    }

    private void Expect(string word)
    {
        if (!Accept(word))
            throw new FormatException();
    }

    private string Identifier()
    {
        var t = Peek() ?? throw new FormatException();
        if (!(char.IsLetter(t[0]) || t[0] == '_'))
            throw new FormatException();
        pos++;
        return t;
    }

    private Condition And()
    {
        var left = Comparison();
        while (Accept("and"))
        {
            var l = left;
            var r = Comparison();
            left = new Condition(i => l.Test(i) && r.Test(i));
        }
        return left;
    }

    private Condition Comparison()
    {
        var property = Identifier();
        if (Accept("like"))
        {
            var pattern = Literal() as string ?? throw new FormatException();
            var regex = new Regex("^" + LikeToRegex(pattern) + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return new Condition(i => Value(i, property) is { } v && regex.IsMatch(Convert.ToString(v, CultureInfo.InvariantCulture)));
        }
        var op = Peek();
        if (op is not ("=" or "<="))
            throw new FormatException();
        pos++;
        var literal = Literal();
        return new Condition(i =>
        {
            var v = Value(i, property);
            if (v == null)
                return false;
            var cmp = Compare(v, literal);
            return op == "=" ? cmp == 0 : cmp <= 0;
        });
    }

    private object Literal()
    {
        var t = Peek() ?? throw new FormatException();
        pos++;
        if (t[0] == '\'')
            return t.Substring(1);
        if (t.Equals("true", StringComparison.OrdinalIgnoreCase))
            return true;
        return decimal.Parse(t, NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    private static object Value(Dictionary<string, CimValue> instance, string property) =>
        instance.TryGetValue(property, out var v) ? v.Value : null;

    private static int Compare(object value, object literal)
    {
        if (literal is bool b)
            return value is bool vb ? vb.CompareTo(b) : string.Compare(value.ToString(), b.ToString(), StringComparison.OrdinalIgnoreCase);
        if (literal is decimal d)
        {
            if (value is not string && value is IConvertible)
                return Convert.ToDecimal(value, CultureInfo.InvariantCulture).CompareTo(d);
            if (decimal.TryParse(value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var vd))
                return vd.CompareTo(d);
            return string.Compare(value.ToString(), d.ToString(CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
        }
        return string.Compare(Convert.ToString(value, CultureInfo.InvariantCulture), (string)literal, StringComparison.OrdinalIgnoreCase);
    }

    private static string LikeToRegex(string pattern)
    {
        var sb = new StringBuilder();
        for (var i = 0; i < pattern.Length; i++)
        {
            var c = pattern[i];
            if (c == '%')
                sb.Append(".*");
            else if (c == '_')
                sb.Append('.');
            else
                sb.Append(Regex.Escape(c.ToString()));
        }
        return sb.ToString();
    }

    internal sealed class Condition
    {
        private readonly Func<Dictionary<string, CimValue>, bool> test;

        public Condition(Func<Dictionary<string, CimValue>, bool> test)
        {
            this.test = test;
        }

        public bool Test(Dictionary<string, CimValue> instance) => test(instance);
    }
}
