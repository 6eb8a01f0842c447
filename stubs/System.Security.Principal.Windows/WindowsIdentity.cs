// Stand-in for System.Security.Principal.WindowsIdentity, which throws PlatformNotSupportedException
// off Windows. The service impersonates a scan credential only to reach a remote computer's Task
// Scheduler; the stand-in computers (stubs/WindowsComputer) need no impersonation, so the code
// runs as the service's own account. Defined in source, it takes the place of the framework type
// (warning CS0436). Only the members that the service calls are here.
using Microsoft.Win32.SafeHandles;

namespace System.Security.Principal;

public class WindowsIdentity
{
    private WindowsIdentity(string name)
    {
        Name = name;
    }

    public string Name { get; }

    public static WindowsIdentity GetCurrent() => new(Environment.UserDomainName + "\\" + Environment.UserName);

    public static void RunImpersonated(SafeAccessTokenHandle safeAccessTokenHandle, Action action)
    {
        ArgumentNullException.ThrowIfNull(safeAccessTokenHandle);
        action();
    }

    public static T RunImpersonated<T>(SafeAccessTokenHandle safeAccessTokenHandle, Func<T> func)
    {
        ArgumentNullException.ThrowIfNull(safeAccessTokenHandle);
        return func();
    }
}
