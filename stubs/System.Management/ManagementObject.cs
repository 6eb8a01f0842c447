// Stand-in for System.Management (WMI): WMI objects, method calls and errors. Methods run against
// the stand-in Windows computer of the object's scope (stubs/WindowsComputer): StdRegProv reads
// its registry, Win32_Process.Create/Terminate start and end processes in its process list.
using System.Collections;
using System.Globalization;
using StandIn.Windows;

namespace System.Management;

public enum ManagementStatus
{
    NoError = 0,
    Failed = unchecked((int)0x80041001),
    NotFound = unchecked((int)0x80041002),
    AccessDenied = unchecked((int)0x80041003),
    TypeMismatch = unchecked((int)0x80041005),
    InvalidParameter = unchecked((int)0x80041008),
    InvalidNamespace = unchecked((int)0x8004100E),
    InvalidClass = unchecked((int)0x80041010),
    InvalidQuery = unchecked((int)0x80041017),
    InvalidMethod = unchecked((int)0x80041055),
}

public class ManagementException : SystemException
{
    internal ManagementException(ManagementStatus errorCode, string message) : base(message)
    {
        ErrorCode = errorCode;
        HResult = (int)errorCode;
    }

    public ManagementStatus ErrorCode { get; }
}

/// <summary>Context values for a call; the stand-in carries none.</summary>
public class ManagementNamedValueCollection
{
}

public class ObjectGetOptions
{
}

public class InvokeMethodOptions
{
    public InvokeMethodOptions() { }

    public InvokeMethodOptions(ManagementNamedValueCollection context, TimeSpan timeout)
    {
        Context = context;
        Timeout = timeout;
    }

    public ManagementNamedValueCollection Context { get; set; }
    public TimeSpan Timeout { get; set; } = TimeSpan.MaxValue;
}

public class PropertyData
{
    internal PropertyData(string name, object value, string cimType)
    {
        Name = name;
        Value = value;
        CimType = cimType;
    }

    public string Name { get; }
    public object Value { get; set; }
    internal string CimType { get; }
}

public class PropertyDataCollection : IEnumerable
{
    private readonly List<PropertyData> items = new();

    internal PropertyData Find(string name) => items.Find(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));

    internal void Add(string name, object value, string cimType) => items.Add(new PropertyData(name, value, cimType));

    /// <summary>Like WMI, a name the object does not have is an error ("Not found").</summary>
    public virtual PropertyData this[string propertyName] =>
        Find(propertyName) ?? throw new ManagementException(ManagementStatus.NotFound, "Not found ");

    public int Count => items.Count;

    public IEnumerator GetEnumerator() => items.GetEnumerator();
}

public class ManagementBaseObject : IDisposable
{
    internal ManagementBaseObject(string className)
    {
        ClassName = className;
        Properties = new PropertyDataCollection();
    }

    internal string ClassName { get; }

    /// <summary>The whole instance this object was read from (a query may select fewer properties).</summary>
    internal Dictionary<string, CimValue> Source { get; set; }

    public virtual PropertyDataCollection Properties { get; }

    public object this[string propertyName]
    {
        get => GetPropertyValue(propertyName);
        set => SetPropertyValue(propertyName, value);
    }

    public object GetPropertyValue(string propertyName)
    {
        if (string.Equals(propertyName, "__CLASS", StringComparison.OrdinalIgnoreCase))
            return ClassName;
        return Properties[propertyName].Value;
    }

    public void SetPropertyValue(string propertyName, object propertyValue) => Properties[propertyName].Value = propertyValue;

    public virtual void Dispose()
    {
    }
}

public class ManagementObject : ManagementBaseObject
{
    private ManagementScope scope;

    public ManagementObject() : base(string.Empty) { }

    internal ManagementObject(string className, ManagementScope scope) : base(className)
    {
        this.scope = scope;
    }

    public ManagementScope Scope
    {
        get => scope ??= new ManagementScope();
        set => scope = value;
    }

    public ManagementPath Path { get; set; } = new();

    public ManagementBaseObject GetMethodParameters(string methodName) => MethodSchema.InParameters(ClassName, methodName);

    public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options) =>
        MethodSchema.Invoke(Scope, this, methodName, inParameters);

    /// <summary>Runs a method that takes its parameters in order and returns its ReturnValue.</summary>
    public object InvokeMethod(string methodName, object[] args)
    {
        var inParameters = MethodSchema.InParameters(ClassName, methodName);
        var i = 0;
        foreach (PropertyData p in inParameters.Properties)
            if (args != null && i < args.Length)
                p.Value = args[i++];
        var result = MethodSchema.Invoke(Scope, this, methodName, inParameters);
        return result["ReturnValue"];
    }
}

public class ManagementClass : ManagementObject
{
    public ManagementClass(string path) : this(null, new ManagementPath(path), null) { }

    public ManagementClass(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
        : base(path?.ClassName ?? string.Empty, scope)
    {
        Path = path ?? new ManagementPath();
        foreach (var (name, type) in MethodSchema.ClassProperties(ClassName))
            Properties.Add(name, null, type);
    }
}

/// <summary>The methods the service calls: StdRegProv registry reads and Win32_Process Create/Terminate.</summary>
internal static class MethodSchema
{
    private const uint Hklm = 0x80000002;
    private const uint NotFound = 2;
    private const uint TypeMismatch = 0x80041005;

    private static readonly string[] KeyParams = { "hDefKey:uint32", "sSubKeyName:string" };
    private static readonly string[] ValueParams = { "hDefKey:uint32", "sSubKeyName:string", "sValueName:string" };

    private static string[] Parameters(string className, string method)
    {
        if (className.Equals("StdRegProv", StringComparison.OrdinalIgnoreCase))
        {
            switch (method.ToLowerInvariant())
            {
                case "enumkey":
                case "enumvalues":
                    return KeyParams;
                case "getstringvalue":
                case "getexpandedstringvalue":
                case "getdwordvalue":
                case "getqwordvalue":
                case "getbinaryvalue":
                case "getmultistringvalue":
                    return ValueParams;
            }
        }
        else if (className.Equals("Win32_Process", StringComparison.OrdinalIgnoreCase))
        {
            if (method.Equals("Create", StringComparison.OrdinalIgnoreCase))
                return new[] { "CommandLine:string", "CurrentDirectory:string", "ProcessStartupInformation:object" };
            if (method.Equals("Terminate", StringComparison.OrdinalIgnoreCase))
                return new[] { "Reason:uint32" };
        }
        throw new ManagementException(ManagementStatus.InvalidMethod, "Invalid method ");
    }

    /// <summary>Properties of the classes that the service creates objects of itself.</summary>
    public static IEnumerable<(string Name, string Type)> ClassProperties(string className)
    {
        if (className.Equals("Win32_ProcessStartup", StringComparison.OrdinalIgnoreCase))
            foreach (var p in new[] { "CreateFlags", "ErrorMode", "FillAttribute", "PriorityClass", "ShowWindow", "X", "XCountChars", "XSize", "Y", "YCountChars", "YSize" })
                yield return (p, "uint32");
    }

    public static ManagementBaseObject InParameters(string className, string method)
    {
        var o = new ManagementBaseObject("__PARAMETERS");
        foreach (var p in Parameters(className, method))
        {
            var parts = p.Split(':');
            // StdRegProv's hDefKey defaults to HKEY_LOCAL_MACHINE.
            o.Properties.Add(parts[0], parts[0] == "hDefKey" ? Hklm : null, parts[1]);
        }
        return o;
    }

    public static ManagementBaseObject Invoke(ManagementScope scope, ManagementObject target, string method, ManagementBaseObject inParameters)
    {
        var computer = scope.Computer();
        Parameters(target.ClassName, method);
        var output = new ManagementBaseObject("__PARAMETERS");
        if (target.ClassName.Equals("StdRegProv", StringComparison.OrdinalIgnoreCase))
            Registry(computer, method.ToLowerInvariant(), inParameters, output);
        else if (method.Equals("Create", StringComparison.OrdinalIgnoreCase))
        {
            var commandLine = inParameters?.Properties.Find("CommandLine")?.Value as string;
            if (string.IsNullOrWhiteSpace(commandLine))
            {
                output.Properties.Add("ProcessId", null, "uint32");
                output.Properties.Add("ReturnValue", 21u, "uint32");
            }
            else
            {
                output.Properties.Add("ProcessId", computer.StartProcess(commandLine).ProcessId, "uint32");
                output.Properties.Add("ReturnValue", 0u, "uint32");
            }
        }
        else
        {
            var id = target.Source != null && target.Source.TryGetValue("ProcessId", out var pid) ? pid.Value : null;
            if (id == null)
                throw new ManagementException(ManagementStatus.InvalidMethod, "Invalid method ");
            output.Properties.Add("ReturnValue", computer.EndProcess(Convert.ToUInt32(id, CultureInfo.InvariantCulture)), "uint32");
        }
        return output;
    }

    private static void Registry(StandInComputer computer, string method, ManagementBaseObject input, ManagementBaseObject output)
    {
        // WMI takes the hive as uint32; an enum or int holding 0x8000000x is taken by its bits.
        var hive = unchecked((uint)Convert.ToInt64(input?.Properties.Find("hDefKey")?.Value ?? Hklm, CultureInfo.InvariantCulture));
        var key = input?.Properties.Find("sSubKeyName")?.Value as string;
        var valueName = input?.Properties.Find("sValueName")?.Value as string;
        uint rc = 0;
        switch (method)
        {
            case "enumkey":
            {
                var names = computer.KeyExists(hive, key) ? computer.SubKeys(hive, key) : null;
                rc = names == null ? NotFound : 0;
                output.Properties.Add("sNames", names is { Length: > 0 } ? names : null, "string");
                break;
            }
            case "enumvalues":
            {
                var exists = computer.KeyExists(hive, key);
                var values = computer.Values(hive, key);
                rc = exists ? 0 : NotFound;
                output.Properties.Add("sNames", values.Count > 0 ? values.Select(v => v.Key).ToArray() : null, "string");
                output.Properties.Add("Types", values.Count > 0 ? values.Select(v => v.Value.Type).ToArray() : null, "sint32");
                break;
            }
            default:
            {
                var (type, name) = method switch
                {
                    "getstringvalue" => (1, "sValue"),
                    "getexpandedstringvalue" => (2, "sValue"),
                    "getbinaryvalue" => (3, "uValue"),
                    "getdwordvalue" => (4, "uValue"),
                    "getmultistringvalue" => (7, "sValue"),
                    _ => (11, "uValue"),
                };
                var value = computer.Value(hive, key, valueName);
                object data = null;
                if (value == null)
                    rc = NotFound;
                else if (value.Type != type)
                    rc = TypeMismatch;
                else
                    data = type == 2 ? computer.Expand((string)value.Data) : value.Data;
                output.Properties.Add(name, data, type == 3 ? "uint8" : type == 4 ? "uint32" : type == 11 ? "uint64" : "string");
                break;
            }
        }
        output.Properties.Add("ReturnValue", rc, "uint32");
    }
}
