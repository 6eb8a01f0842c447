using System.Net;

namespace PrineMex.Utilities.IpAddresses;

public class Ipv4AndMask
{
    public Ipv4AndMask(IPAddress ipv4Address, IPAddress subnetMask)
    {
        Ipv4Address = ipv4Address;
        SubnetMask = subnetMask;
    }

    public IPAddress Ipv4Address { get; }

    public IPAddress SubnetMask { get; }
}

public static class IpAddressExtensions
{
    public static IPAddress GetNetworkAddress(this IPAddress address, IPAddress mask) =>
        new IPAddress(ToBytes(address.IPAddressToNumber() & mask.IPAddressToNumber()));

    public static IPAddress GetBroadcastAddress(this IPAddress address, IPAddress mask) =>
        new IPAddress(ToBytes(address.IPAddressToNumber() | (~mask.IPAddressToNumber() & 0xFFFFFFFFL)));

    /// <summary>The IPv4 address as a number, e.g. 10.0.0.1 gives 167772161.</summary>
    public static long IPAddressToNumber(this IPAddress address)
    {
        var bytes = address.GetAddressBytes();
        return ((long)bytes[0] << 24) | ((long)bytes[1] << 16) | ((long)bytes[2] << 8) | bytes[3];
    }

    public static IPAddress NumberToIPAddress(this long number) => new IPAddress(ToBytes(number));

    private static byte[] ToBytes(long number) =>
        new[] { (byte)(number >> 24), (byte)(number >> 16), (byte)(number >> 8), (byte)number };
}
