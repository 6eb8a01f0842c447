// Stand-in for the Windows computers that the scanning service talks to (WMI, remote registry,
// remote Task Scheduler). Each computer is one JSON data file in the folder named by the
// environment variable WINDOWS_STANDIN_DIR; the file is picked by the host in the scope path
// (<host>.json, or a file whose "names" list holds the host). No data file: the host is
// unreachable. The file is read again whenever it changes; processes and tasks that the service
// starts, and registry values that started programs write ("programs"), live in memory for the
// life of the process. README "Stand-ins" gives the file format.
using System.Collections.Concurrent;
using System.Globalization;
using System.Net;
using System.Runtime.InteropServices;
using System.Security;
using System.Text.Json;

namespace StandIn.Windows;

/// <summary>One WMI value with its CIM type name (uint32, uint16, uint64, string, datetime, ...).</summary>
internal sealed record CimValue(object Value, string CimType);

/// <summary>A registry value: its StdRegProv type code (1 sz, 2 expand sz, 3 binary, 4 dword, 7 multi sz, 11 qword) and data.</summary>
internal sealed record RegValue(int Type, object Data);

internal sealed class StandInProcess
{
    public uint ProcessId;
    public string Name = "";
    public string CommandLine = "";
    public string ExecutablePath = "";
}

internal sealed class StandInTask
{
    public string Name = "";
    public string Description = "";
    public string Command = "";
    public DateTime LastRunTime = DateTime.MinValue;
    public int LastTaskResult = 0x41303; // SCHED_S_TASK_HAS_NOT_RUN
}

/// <summary>What a program does when it is started on the computer ("programs" in the data file).</summary>
internal sealed class StandInProgram
{
    public bool Exits;
    public int ExitCode;
    public List<(string Key, string Name, RegValue Value)> Writes = new();
}

/// <summary>A Windows computer as its data file describes it, plus what was started on it at run time.</summary>
internal sealed class StandInComputer
{
    public const string FolderVariable = "WINDOWS_STANDIN_DIR";

    private static readonly ConcurrentDictionary<string, StandInComputer> Computers = new(StringComparer.OrdinalIgnoreCase);
    private static int nextProcessId = 4000;

    private readonly string file;
    private readonly object sync = new();

    // From the data file
    private List<(string User, string Password)>? credentials;
    private HashSet<string> names = new(StringComparer.OrdinalIgnoreCase);
    private Dictionary<string, List<Dictionary<string, CimValue>>> classes = new(StringComparer.OrdinalIgnoreCase);
    private HashSet<string> namespaces = new(StringComparer.OrdinalIgnoreCase);
    private Dictionary<string, Dictionary<string, RegValue>> fileRegistry = new(StringComparer.OrdinalIgnoreCase);
    private Dictionary<string, StandInProgram> programs = new(StringComparer.OrdinalIgnoreCase);
    private DateTime fileStamp;

    // The registry as read: the data file's keys with what started programs wrote over them
    private Dictionary<string, Dictionary<string, RegValue>> registry = new(StringComparer.OrdinalIgnoreCase);

    // Run time
    private readonly List<StandInProcess> startedProcesses = new();
    private readonly HashSet<uint> endedProcesses = new();
    private readonly Dictionary<string, StandInTask> runtimeTasks = new(StringComparer.OrdinalIgnoreCase);
    private readonly List<(string Key, string Name, RegValue Value)> written = new();

    private StandInComputer(string file) { this.file = file; }

    /// <summary>Host part of a path such as \\host\root\cimv2 (or the host itself).</summary>
    public static string HostOf(string? path)
    {
        var p = (path ?? "").Replace('/', '\\');
        if (!p.StartsWith(@"\\", StringComparison.Ordinal))
            return p.Contains('\\') ? "." : p;
        var rest = p.Substring(2);
        var i = rest.IndexOf('\\');
        return i < 0 ? rest : rest.Substring(0, i);
    }

    /// <summary>Namespace part of \\host\root\cimv2, lower case; root\cimv2 when the path has none.</summary>
    public static string NamespaceOf(string? path)
    {
        var p = (path ?? "").Replace('/', '\\');
        if (p.StartsWith(@"\\", StringComparison.Ordinal))
        {
            var rest = p.Substring(2);
            var i = rest.IndexOf('\\');
            p = i < 0 ? "" : rest.Substring(i + 1);
        }
        p = p.Trim('\\');
        return p.Length == 0 ? @"root\cimv2" : p.ToLowerInvariant();
    }

    /// <summary>The computer that answers for this host, or null when no data file names it.</summary>
    public static StandInComputer? Find(string host)
    {
        var folder = Environment.GetEnvironmentVariable(FolderVariable);
        if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder) || string.IsNullOrWhiteSpace(host))
            return null;
        if (host == "." || host.Equals("localhost", StringComparison.OrdinalIgnoreCase))
            host = Dns.GetHostName();
        var files = Directory.GetFiles(folder, "*.json");
        // A file named after the host first, then a file whose "names" list it.
        foreach (var byName in new[] { true, false })
        {
            foreach (var f in files)
            {
                if (byName != Path.GetFileNameWithoutExtension(f).Equals(host, StringComparison.OrdinalIgnoreCase))
                    continue;
                var computer = Computers.GetOrAdd(Path.GetFullPath(f), x => new StandInComputer(x));
                if (computer.Reload() && (byName || computer.HasName(host)))
                    return computer;
            }
        }
        return null;
    }

    private bool HasName(string host)
    {
        lock (sync)
            return names.Contains(host);
    }

    /// <summary>The error a Windows host gives when nothing answers on its RPC port.</summary>
    public static COMException RpcUnavailable() =>
        new("The RPC server is unavailable. (Exception from HRESULT: 0x800706BA)", unchecked((int)0x800706BA));

    /// <summary>The error a Windows host gives for refused credentials.</summary>
    public static UnauthorizedAccessException AccessDenied() =>
        new("Access is denied. (Exception from HRESULT: 0x80070005 (E_ACCESSDENIED))");

    /// <summary>Finds the host or throws what Windows throws for a host that does not answer.</summary>
    public static StandInComputer Reach(string host) => Find(host) ?? throw RpcUnavailable();

    /// <summary>
    /// Checks a logon. No user name means the service's own account, which a computer accepts;
    /// so does a computer whose data file lists no credentials.
    /// </summary>
    public void Logon(string? user, string? password)
    {
        lock (sync)
        {
            if (string.IsNullOrEmpty(user) || user == "." || credentials == null)
                return;
            foreach (var c in credentials)
                if (SameUser(c.User, user) && c.Password == (password ?? ""))
                    return;
        }
        throw AccessDenied();
    }

    public static string? Plain(SecureString? s) => s == null ? null : new NetworkCredential("", s).Password;

    private static bool SameUser(string a, string b)
    {
        if (string.Equals(a, b, StringComparison.OrdinalIgnoreCase))
            return true;
        static (string? Domain, string Name) Split(string u)
        {
            var i = u.IndexOf('\\');
            if (i >= 0)
                return (u.Substring(0, i), u.Substring(i + 1));
            i = u.IndexOf('@');
            return i >= 0 ? (u.Substring(i + 1).Split('.')[0], u.Substring(0, i)) : (null, u);
        }
        var (da, na) = Split(a);
        var (db, nb) = Split(b);
        return string.Equals(na, nb, StringComparison.OrdinalIgnoreCase) &&
               (da == null || db == null || string.Equals(da, db, StringComparison.OrdinalIgnoreCase) || da == "." || db == ".");
    }

    public bool HasNamespace(string ns)
    {
        lock (sync)
            return namespaces.Contains(ns);
    }

    // ---------------------------------------------------------------- WMI classes

    /// <summary>The instances of a class in a namespace (copies), with the run-time processes in Win32_Process.</summary>
    public List<Dictionary<string, CimValue>>? Instances(string ns, string className)
    {
        lock (sync)
        {
            var key = ns == @"root\cimv2" ? className : ns + ":" + className;
            List<Dictionary<string, CimValue>>? list = null;
            if (classes.TryGetValue(key, out var given))
                list = given.Select(d => new Dictionary<string, CimValue>(d, StringComparer.OrdinalIgnoreCase)).ToList();
            if (ns == @"root\cimv2" && className.Equals("Win32_Process", StringComparison.OrdinalIgnoreCase))
            {
                list ??= new List<Dictionary<string, CimValue>>();
                // A process's key, Handle, is its id as text.
                foreach (var d in list.Where(d => d.ContainsKey("ProcessId")))
                    d.TryAdd("Handle", new(Convert.ToString(d["ProcessId"].Value, CultureInfo.InvariantCulture)!, "string"));
                list.RemoveAll(d => d.TryGetValue("ProcessId", out var id) && endedProcesses.Contains(Convert.ToUInt32(id.Value, CultureInfo.InvariantCulture)));
                list.AddRange(startedProcesses.Select(ProcessInstance));
            }
            return list;
        }
    }

    private static Dictionary<string, CimValue> ProcessInstance(StandInProcess p) => new(StringComparer.OrdinalIgnoreCase)
    {
        ["Name"] = new(p.Name, "string"),
        ["Caption"] = new(p.Name, "string"),
        ["ProcessId"] = new(p.ProcessId, "uint32"),
        ["Handle"] = new(p.ProcessId.ToString(CultureInfo.InvariantCulture), "string"),
        ["CommandLine"] = new(p.CommandLine, "string"),
        ["ExecutablePath"] = new(p.ExecutablePath, "string"),
    };

    /// <summary>
    /// Win32_Process.Create (and a task's run): "cmd /c X" runs X. A program that the data file's
    /// "programs" describes writes its registry values ({1}, {2}, ... are its arguments) and,
    /// if it "exits", ends at once with its exit code; any other process stays in Win32_Process
    /// until it is terminated. Returns the process id and the exit code (null while it runs).
    /// </summary>
    public (uint ProcessId, int? ExitCode) StartProcess(string commandLine)
    {
        var args = SplitCommandLine(commandLine);
        if (args.Count > 1 && Path.GetFileNameWithoutExtension(args[0].Replace('\\', '/')).Equals("cmd", StringComparison.OrdinalIgnoreCase) &&
            args[1] is "/c" or "/C" or "/k" or "/K")
        {
            var at = commandLine.IndexOf(args[1], StringComparison.Ordinal) + 2;
            commandLine = commandLine.Substring(at).Trim();
            args = SplitCommandLine(commandLine);
        }
        var exe = args.Count > 0 ? args[0] : "";
        var name = exe.Substring(exe.LastIndexOf('\\') + 1);
        if (!name.Contains('.'))
            name += ".exe";
        var p = new StandInProcess
        {
            ProcessId = (uint)Interlocked.Increment(ref nextProcessId),
            Name = name,
            CommandLine = commandLine,
            ExecutablePath = exe.Contains('\\') ? exe : @"C:\Windows\System32\" + name,
        };
        lock (sync)
        {
            programs.TryGetValue(name, out var program);
            if (program != null && program.Writes.Count > 0)
            {
                string Fill(string t) => System.Text.RegularExpressions.Regex.Replace(t, @"\{(\d+)\}",
                    m => int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) is var i && i < args.Count ? args[i] : "");
                foreach (var w in program.Writes)
                    written.Add((NormalizeKey(Fill(w.Key)), w.Name, w.Value.Data is string text ? w.Value with { Data = Fill(text) } : w.Value));
                MergeRegistry();
            }
            if (program is { Exits: true })
                return (p.ProcessId, program.ExitCode);
            startedProcesses.Add(p);
        }
        return (p.ProcessId, null);
    }

    private static List<string> SplitCommandLine(string commandLine)
    {
        var list = new List<string>();
        var m = System.Text.RegularExpressions.Regex.Matches(commandLine ?? "", "\"([^\"]*)\"|(\\S+)");
        foreach (System.Text.RegularExpressions.Match x in m)
            list.Add(x.Groups[1].Success ? x.Groups[1].Value : x.Groups[2].Value);
        return list;
    }

    /// <summary>Win32_Process.Terminate: 0 when the process was running, 2 (not found) otherwise.</summary>
    public uint EndProcess(uint processId)
    {
        lock (sync)
        {
            if (startedProcesses.RemoveAll(p => p.ProcessId == processId) > 0)
                return 0;
            var given = classes.TryGetValue("Win32_Process", out var list) &&
                        list.Any(d => d.TryGetValue("ProcessId", out var id) && Convert.ToUInt32(id.Value, CultureInfo.InvariantCulture) == processId);
            return given && endedProcesses.Add(processId) ? 0u : 2u;
        }
    }

    // ---------------------------------------------------------------- registry

    public static string HiveName(uint hive) => hive switch
    {
        0x80000000 => "HKEY_CLASSES_ROOT",
        0x80000001 => "HKEY_CURRENT_USER",
        0x80000002 => "HKEY_LOCAL_MACHINE",
        0x80000003 => "HKEY_USERS",
        0x80000005 => "HKEY_CURRENT_CONFIG",
        _ => "",
    };

    private static string NormalizeKey(string key)
    {
        var parts = key.Replace('/', '\\').Split('\\', StringSplitOptions.RemoveEmptyEntries).ToList();
        if (parts.Count > 0)
        {
            parts[0] = parts[0].ToUpperInvariant() switch
            {
                "HKLM" => "HKEY_LOCAL_MACHINE",
                "HKCU" => "HKEY_CURRENT_USER",
                "HKU" => "HKEY_USERS",
                "HKCR" => "HKEY_CLASSES_ROOT",
                "HKCC" => "HKEY_CURRENT_CONFIG",
                var h => h,
            };
        }
        return string.Join('\\', parts);
    }

    private static string FullKey(uint hive, string? subKey) => NormalizeKey(HiveName(hive) + "\\" + (subKey ?? ""));

    public bool KeyExists(uint hive, string? subKey)
    {
        var key = FullKey(hive, subKey);
        lock (sync)
            return registry.ContainsKey(key) || registry.Keys.Any(k => k.StartsWith(key + "\\", StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>Names of the direct subkeys, in the order the data file gives them.</summary>
    public string[] SubKeys(uint hive, string? subKey)
    {
        var prefix = FullKey(hive, subKey) + "\\";
        var names = new List<string>();
        lock (sync)
        {
            foreach (var k in registry.Keys)
            {
                if (!k.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    continue;
                var name = k.Substring(prefix.Length).Split('\\')[0];
                if (!names.Contains(name, StringComparer.OrdinalIgnoreCase))
                    names.Add(name);
            }
        }
        return names.ToArray();
    }

    public IReadOnlyList<KeyValuePair<string, RegValue>> Values(uint hive, string? subKey)
    {
        lock (sync)
            return registry.TryGetValue(FullKey(hive, subKey), out var v) ? v.ToList() : new List<KeyValuePair<string, RegValue>>();
    }

    public RegValue? Value(uint hive, string? subKey, string? valueName)
    {
        lock (sync)
            return registry.TryGetValue(FullKey(hive, subKey), out var v) && v.TryGetValue(valueName ?? "", out var r) ? r : null;
    }

    /// <summary>Expands %NAME% from the computer's system environment key (and SystemRoot/windir); unknown names stay.</summary>
    public string Expand(string s)
    {
        var env = Values(0x80000002, @"SYSTEM\CurrentControlSet\Control\Session Manager\Environment")
            .ToDictionary(kv => kv.Key, kv => kv.Value.Data?.ToString() ?? "", StringComparer.OrdinalIgnoreCase);
        var root = Value(0x80000002, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "SystemRoot")?.Data as string;
        if (root != null)
        {
            env.TryAdd("SystemRoot", root);
            env.TryAdd("windir", root);
        }
        return System.Text.RegularExpressions.Regex.Replace(s, "%([^%]+)%", m => env.TryGetValue(m.Groups[1].Value, out var x) ? x : m.Value);
    }

    // ---------------------------------------------------------------- tasks

    public StandInTask? GetTask(string name)
    {
        lock (sync)
            return runtimeTasks.TryGetValue(name, out var t) ? t : null;
    }

    public void PutTask(StandInTask task)
    {
        lock (sync)
            runtimeTasks[task.Name] = task;
    }

    public bool DeleteTask(string name)
    {
        lock (sync)
            return runtimeTasks.Remove(name);
    }

    // ---------------------------------------------------------------- data file

    private bool Reload()
    {
        DateTime stamp;
        try
        {
            stamp = File.GetLastWriteTimeUtc(file);
        }
        catch (IOException)
        {
            return false;
        }
        lock (sync)
        {
            if (stamp == fileStamp)
                return true;
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
            }
            catch (Exception e) when (e is IOException || e is JsonException)
            {
                return false;
            }
            using (doc)
                Load(doc.RootElement, stamp);
            MergeRegistry();
            fileStamp = stamp;
            return true;
        }
    }

    private void MergeRegistry()
    {
        registry = fileRegistry.ToDictionary(kv => kv.Key, kv => new Dictionary<string, RegValue>(kv.Value, StringComparer.OrdinalIgnoreCase), StringComparer.OrdinalIgnoreCase);
        foreach (var w in written)
        {
            if (!registry.TryGetValue(w.Key, out var values))
                registry[w.Key] = values = new Dictionary<string, RegValue>(StringComparer.OrdinalIgnoreCase);
            values[w.Name] = w.Value;
        }
    }

    private void Load(JsonElement root, DateTime stamp)
    {
        credentials = null;
        classes = new(StringComparer.OrdinalIgnoreCase);
        namespaces = new(StringComparer.OrdinalIgnoreCase) { @"root\cimv2", @"root\default" };
        fileRegistry = new(StringComparer.OrdinalIgnoreCase);
        programs = new(StringComparer.OrdinalIgnoreCase);

        names = new(StringComparer.OrdinalIgnoreCase);
        if (root.TryGetProperty("names", out var nameList) && nameList.ValueKind == JsonValueKind.Array)
            foreach (var n in nameList.EnumerateArray())
                names.Add(n.GetString() ?? "");

        if (root.TryGetProperty("credentials", out var creds) && creds.ValueKind == JsonValueKind.Array)
            credentials = creds.EnumerateArray().Select(c => (Str(c, "user"), Str(c, "password"))).ToList();

        if (root.TryGetProperty("namespaces", out var nss) && nss.ValueKind == JsonValueKind.Array)
            foreach (var n in nss.EnumerateArray())
                namespaces.Add(n.GetString()!.Trim('\\'));

        if (root.TryGetProperty("classes", out var cls) && cls.ValueKind == JsonValueKind.Object)
        {
            foreach (var c in cls.EnumerateObject())
            {
                var key = c.Name;
                var colon = key.LastIndexOf(':');
                if (colon > 0)
                {
                    var ns = key.Substring(0, colon).Trim('\\').ToLowerInvariant();
                    namespaces.Add(ns);
                    key = ns == @"root\cimv2" ? key.Substring(colon + 1) : ns + ":" + key.Substring(colon + 1);
                }
                var items = c.Value.ValueKind == JsonValueKind.Array ? c.Value.EnumerateArray().ToList() : new List<JsonElement> { c.Value };
                classes[key] = items.Select(Instance).ToList();
            }
        }

        if (root.TryGetProperty("files", out var files) && files.ValueKind == JsonValueKind.Object)
        {
            var list = classes.TryGetValue("CIM_DataFile", out var l) ? l : classes["CIM_DataFile"] = new();
            foreach (var f in files.EnumerateObject())
            {
                var inst = f.Value.ValueKind == JsonValueKind.Object ? Instance(f.Value) : new(StringComparer.OrdinalIgnoreCase);
                var full = f.Name.Replace('/', '\\');
                var drive = full.Length > 1 && full[1] == ':' ? full.Substring(0, 2) : "";
                var dir = full.Substring(drive.Length, full.LastIndexOf('\\') + 1 - drive.Length);
                var fileName = full.Substring(full.LastIndexOf('\\') + 1);
                var dot = fileName.LastIndexOf('.');
                inst.TryAdd("Name", new(full.ToLowerInvariant(), "string"));
                inst.TryAdd("Caption", new(full.ToLowerInvariant(), "string"));
                inst.TryAdd("Drive", new(drive.ToLowerInvariant(), "string"));
                inst.TryAdd("Path", new(dir.ToLowerInvariant(), "string"));
                inst.TryAdd("FileName", new((dot < 0 ? fileName : fileName.Substring(0, dot)).ToLowerInvariant(), "string"));
                inst.TryAdd("Extension", new(dot < 0 ? "" : fileName.Substring(dot + 1).ToLowerInvariant(), "string"));
                // Every file has a size and times; the data file's own time stands in for them.
                inst.TryAdd("FileSize", new(0UL, "uint64"));
                foreach (var time in new[] { "CreationDate", "LastAccessed", "LastModified", "InstallDate" })
                    inst.TryAdd(time, new(Dmtf(stamp), "datetime"));
                list.Add(inst);
            }
        }

        if (root.TryGetProperty("registry", out var reg) && reg.ValueKind == JsonValueKind.Object)
            foreach (var (key, name, value) in RegistryEntries(reg))
            {
                if (!fileRegistry.TryGetValue(key, out var values))
                    fileRegistry[key] = values = new Dictionary<string, RegValue>(StringComparer.OrdinalIgnoreCase);
                if (name != null)
                    values[name] = value;
            }

        if (root.TryGetProperty("programs", out var progs) && progs.ValueKind == JsonValueKind.Object)
        {
            foreach (var p in progs.EnumerateObject())
            {
                var program = new StandInProgram();
                if (p.Value.TryGetProperty("exits", out var exits))
                    program.Exits = exits.GetBoolean();
                if (p.Value.TryGetProperty("exitCode", out var code))
                    program.ExitCode = code.GetInt32();
                if (p.Value.TryGetProperty("registry", out var writes) && writes.ValueKind == JsonValueKind.Object)
                    program.Writes = RegistryEntries(writes).Where(w => w.Name != null).Select(w => (w.Key, w.Name!, w.Value!)).ToList();
                programs[p.Name] = program;
            }
        }
    }

    /// <summary>{"HKLM\\key": {"value[:type]": data}} as (key, value name, value); an empty key gives one entry with no name.</summary>
    private static IEnumerable<(string Key, string? Name, RegValue? Value)> RegistryEntries(JsonElement reg)
    {
        foreach (var k in reg.EnumerateObject())
        {
            var key = NormalizeKey(k.Name);
            yield return (key, null, null);
            if (k.Value.ValueKind == JsonValueKind.Object)
                foreach (var v in k.Value.EnumerateObject())
                {
                    var (name, type) = SplitType(v.Name);
                    yield return (key, name, RegistryValue(v.Value, type));
                }
        }
    }

    /// <summary>A time as WMI writes it: yyyyMMddHHmmss.ffffff+UUU (UTC offset in minutes).</summary>
    private static string Dmtf(DateTime utc)
    {
        var local = utc.ToLocalTime();
        var offset = (int)TimeZoneInfo.Local.GetUtcOffset(local).TotalMinutes;
        return local.ToString("yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture) + (offset < 0 ? "-" : "+") + Math.Abs(offset).ToString("000", CultureInfo.InvariantCulture);
    }

    private static string Str(JsonElement e, string name) =>
        e.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString()! : "";

    private static (string Name, string? Type) SplitType(string name)
    {
        var i = name.LastIndexOf(':');
        return i > 0 ? (name.Substring(0, i), name.Substring(i + 1).ToLowerInvariant()) : (name, null);
    }

    private static Dictionary<string, CimValue> Instance(JsonElement e)
    {
        var d = new Dictionary<string, CimValue>(StringComparer.OrdinalIgnoreCase);
        foreach (var p in e.EnumerateObject())
        {
            var (name, type) = SplitType(p.Name);
            d[name] = Cim(p.Value, type);
        }
        return d;
    }

    /// <summary>JSON value to the .NET type WMI hands out for its CIM type; the type comes from a "Name:type" suffix or from the value.</summary>
    private static CimValue Cim(JsonElement v, string? type)
    {
        if (v.ValueKind == JsonValueKind.Null)
            return new(null!, type ?? "string");
        if (v.ValueKind == JsonValueKind.Array)
        {
            var items = v.EnumerateArray().ToList();
            type ??= items.Count > 0 && items[0].ValueKind == JsonValueKind.Number ? "uint32" : items.Count > 0 && items[0].ValueKind is JsonValueKind.True or JsonValueKind.False ? "boolean" : "string";
            var elems = items.Select(i => Cim(i, type).Value).ToArray();
            var arr = Array.CreateInstance(ClrType(type), elems.Length);
            for (var i = 0; i < elems.Length; i++)
                arr.SetValue(elems[i], i);
            return new(arr, type);
        }
        if (type == null)
        {
            type = v.ValueKind switch
            {
                JsonValueKind.True or JsonValueKind.False => "boolean",
                JsonValueKind.Number when !v.TryGetInt64(out _) => "real64",
                JsonValueKind.Number when v.GetInt64() < 0 => v.GetInt64() >= int.MinValue ? "sint32" : "sint64",
                JsonValueKind.Number => v.GetInt64() <= uint.MaxValue ? "uint32" : "uint64",
                _ => "string",
            };
        }
        var text = v.ValueKind == JsonValueKind.String ? v.GetString()! : v.GetRawText();
        object value = type switch
        {
            "boolean" => v.ValueKind == JsonValueKind.String ? bool.Parse(text) : v.GetBoolean(),
            "string" or "datetime" or "reference" => text,
            _ => Convert.ChangeType(text, ClrType(type), CultureInfo.InvariantCulture),
        };
        return new(value, type);
    }

    public static Type ClrType(string cimType) => cimType switch
    {
        "uint8" => typeof(byte),
        "sint8" => typeof(sbyte),
        "uint16" => typeof(ushort),
        "sint16" => typeof(short),
        "uint32" => typeof(uint),
        "sint32" => typeof(int),
        "uint64" => typeof(ulong),
        "sint64" => typeof(long),
        "real32" => typeof(float),
        "real64" => typeof(double),
        "boolean" => typeof(bool),
        "char16" => typeof(char),
        _ => typeof(string),
    };

    private static RegValue RegistryValue(JsonElement v, string? type)
    {
        switch (type)
        {
            case "sz" or "string":
                return new(1, v.ValueKind == JsonValueKind.String ? v.GetString()! : v.GetRawText());
            case "expand" or "expand_sz":
                return new(2, v.GetString()!);
            case "binary":
                return new(3, v.ValueKind == JsonValueKind.Array
                    ? v.EnumerateArray().Select(b => b.GetByte()).ToArray()
                    : Convert.FromHexString(v.GetString()!.Replace(" ", "").Replace("-", "").Replace(",", "")));
            case "dword":
                return new(4, v.ValueKind == JsonValueKind.String ? uint.Parse(v.GetString()!, CultureInfo.InvariantCulture) : unchecked((uint)v.GetInt64()));
            case "multi" or "multi_sz":
                return new(7, v.EnumerateArray().Select(s => s.GetString()!).ToArray());
            case "qword":
                return new(11, v.ValueKind == JsonValueKind.String ? ulong.Parse(v.GetString()!, CultureInfo.InvariantCulture) : v.GetUInt64());
        }
        return v.ValueKind switch
        {
            JsonValueKind.Number when v.TryGetUInt32(out var d) => new(4, d),
            JsonValueKind.Number => new(11, v.GetUInt64()),
            JsonValueKind.Array => new(7, v.EnumerateArray().Select(s => s.GetString()!).ToArray()),
            _ => new(1, v.GetString() ?? ""),
        };
    }
}
