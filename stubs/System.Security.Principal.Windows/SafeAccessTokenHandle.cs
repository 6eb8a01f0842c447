// Stand-in for Microsoft.Win32.SafeHandles.SafeAccessTokenHandle, which throws
// PlatformNotSupportedException off Windows: it only holds the handle that the service's own
// logon code gives it (see WindowsIdentity.cs beside it). Defined in source, it takes the place of
// the framework type (warning CS0436).
using System.Runtime.InteropServices;

namespace Microsoft.Win32.SafeHandles;

public sealed class SafeAccessTokenHandle : SafeHandle
{
    public SafeAccessTokenHandle(IntPtr handle) : base(IntPtr.Zero, true)
    {
        SetHandle(handle);
    }

    public override bool IsInvalid => handle == IntPtr.Zero || handle == new IntPtr(-1);

    protected override bool ReleaseHandle() => true;
}
