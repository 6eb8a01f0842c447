using System.Net;
using System.Net.Sockets;

namespace PrineMex.Utilities.IpAddresses;

public static class IpTools
{
    /// <summary>
    /// The name that reverse DNS gives for the address, or an empty string when there is none or
    /// when it is the scan server's own name (an address of this machine says nothing of the device).
    /// </summary>
    public static string GetDnsNameForIpAddressExcludeScanServerName(string ipAddress, string scanServerName)
    {
        try
        {
            var name = Dns.GetHostEntry(IPAddress.Parse(ipAddress)).HostName;
            return string.Equals(name.Split('.')[0], scanServerName, StringComparison.OrdinalIgnoreCase) || name == ipAddress ? string.Empty : name;
        }
        catch (SocketException)
        {
            return string.Empty;
        }
    }
}
