using System;
using System.Diagnostics;

namespace PrineMex;

public class AppDomainDelegate : MarshalByRefObject
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PrineMex css;

    /// <summary>
    /// Returning null gives this remote object an unlimited lease, so its proxy stays valid without
    /// renewal.
    /// </summary>
    public override object InitializeLifetimeService()
    {
        return null;
    }

    public void Start()
    {
        // The wrapped instance is created once and then reused by every later Start.
        if (css == null)
        {
            css = new PrineMex();
        }
        css.Start();
    }

    public void Stop()
    {
        css?.Stop();
    }
}
