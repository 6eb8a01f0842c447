using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32.SafeHandles;
using PrineMex.Domain.Scanning;
using PrineMex.Logging;

namespace PrineMex.Utilities;

/// <summary>Logs on with a scan credential for the calls that reach another computer (Windows' LogonUser).</summary>
public static class Token
{
    private const int Logon32LogonNewCredentials = 9;
    private const int Logon32ProviderWinnt50 = 3;

    [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
    private static extern bool LogonUser(string user, string domain, IntPtr password, int logonType, int logonProvider, out IntPtr token);

    [DllImport("advapi32.dll", SetLastError = true)]
    private static extern bool RevertToSelf();

    /// <summary>The token of the credential ("DOMAIN\user" or "user"), or null when the logon failed.</summary>
    public static SafeAccessTokenHandle Impersonate(IScanningAsset asset, string user, SecureString password)
    {
        if (!OperatingSystem.IsWindows())
        {
            // No LogonUser off Windows: the stand-in computers (stubs/WindowsComputer) check the credential
            // themselves, so the impersonated code runs as the service's own account.
            return new SafeAccessTokenHandle(new IntPtr(1));
        }

        var parts = (user ?? string.Empty).Split('\\', 2);
        var domain = parts.Length == 2 ? parts[0] : ".";
        var name = parts.Length == 2 ? parts[1] : parts[0];
        var plain = Marshal.SecureStringToGlobalAllocUnicode(password ?? new SecureString());
        try
        {
            return LogonUser(name, domain, plain, Logon32LogonNewCredentials, Logon32ProviderWinnt50, out var handle)
                ? new SafeAccessTokenHandle(handle)
                : null;
        }
        finally
        {
            Marshal.ZeroFreeGlobalAllocUnicode(plain);
        }
    }

    public static void RevertToSelfWrapper()
    {
        try
        {
            RevertToSelf();
        }
        catch (Exception ex)
        {
            Logger.DBG(ex, "RevertToSelf");
        }
    }
}
