// Stand-in for System.Management (WMI), which throws PlatformNotSupportedException off Windows:
// connections, paths and options. A scope reaches the stand-in Windows computer named by the
// host in its path (stubs/WindowsComputer); only the members that the service calls are here.
using System.Security;
using StandIn.Windows;

namespace System.Management;

public enum ImpersonationLevel
{
    Default = 0,
    Anonymous = 1,
    Identify = 2,
    Impersonate = 3,
    Delegate = 4,
}

public enum AuthenticationLevel
{
    Default = 0,
    None = 1,
    Connect = 2,
    Call = 3,
    Packet = 4,
    PacketIntegrity = 5,
    PacketPrivacy = 6,
    Unchanged = -1,
}

public class ConnectionOptions
{
    public TimeSpan Timeout { get; set; } = TimeSpan.MaxValue;
    public string Username { get; set; }
    public string Password { set => SecurePassword = ToSecure(value); }
    public SecureString SecurePassword { get; set; }
    public ImpersonationLevel Impersonation { get; set; } = ImpersonationLevel.Impersonate;
    public AuthenticationLevel Authentication { get; set; } = AuthenticationLevel.Unchanged;
    public bool EnablePrivileges { get; set; }

    private static SecureString ToSecure(string value)
    {
        if (value == null)
            return null;
        var s = new SecureString();
        foreach (var c in value)
            s.AppendChar(c);
        return s;
    }

    internal ConnectionOptions Clone() => (ConnectionOptions)MemberwiseClone();
}

public class ManagementPath
{
    public ManagementPath() : this(null) { }

    public ManagementPath(string path)
    {
        Path = path ?? string.Empty;
    }

    public string Path { get; set; }

    public string ClassName
    {
        get
        {
            var i = Path.LastIndexOf(':');
            var c = i >= 0 ? Path.Substring(i + 1) : Path.Contains('\\') ? string.Empty : Path;
            var dot = c.IndexOf('.');
            return dot >= 0 ? c.Substring(0, dot) : c;
        }
    }

    public override string ToString() => Path;
}

public class ManagementScope
{
    private ConnectionOptions options;

    public ManagementScope() : this(new ManagementPath(@"root\cimv2"), null) { }

    public ManagementScope(string path) : this(new ManagementPath(path), null) { }

    public ManagementScope(string path, ConnectionOptions options) : this(new ManagementPath(path), options) { }

    public ManagementScope(ManagementPath path, ConnectionOptions options)
    {
        Path = path ?? new ManagementPath(@"root\cimv2");
        // Like WMI, the scope keeps its own copy: later changes to the caller's object do not reach it.
        this.options = options?.Clone() ?? new ConnectionOptions();
    }

    public ManagementPath Path { get; set; }

    public ConnectionOptions Options
    {
        get => options;
        set
        {
            options = value ?? new ConnectionOptions();
            IsConnected = false;
        }
    }

    public bool IsConnected { get; private set; }

    internal string Host => StandInComputer.HostOf(Path.Path);

    internal string Namespace => StandInComputer.NamespaceOf(Path.Path);

    /// <summary>
    /// Reaches the computer as WMI does: no answer gives the RPC-unavailable COMException, refused
    /// credentials an UnauthorizedAccessException, an unknown namespace a ManagementException.
    /// </summary>
    public void Connect()
    {
        Computer();
        IsConnected = true;
    }

    internal StandInComputer Computer()
    {
        var computer = StandInComputer.Reach(Host);
        computer.Logon(options.Username, StandInComputer.Plain(options.SecurePassword));
        if (!computer.HasNamespace(Namespace))
            throw new ManagementException(ManagementStatus.InvalidNamespace, "Invalid namespace ");
        return computer;
    }
}
