using System.Net;
using System.Net.Sockets;
using PrineMex.Utilities;

namespace PrineMex.Nbtstat;

/// <summary>A NetBIOS node status query (UDP 137, what "nbtstat -A" sends).</summary>
public static class NbtstatProbe
{
    public static NetbiosProbeResult NetbiosProbe(IPAddress address)
    {
        // Transaction id, flags 0, one question: the wildcard name "*" encoded, type NBSTAT (0x21), class IN.
        var query = new byte[] { 0x13, 0x37, 0, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0x20, 0x43, 0x4B }
            .Concat(Enumerable.Repeat((byte)0x41, 30)).Concat(new byte[] { 0, 0, 0x21, 0, 1 }).ToArray();
        try
        {
            using var client = new UdpClient();
            client.Client.ReceiveTimeout = 2000;
            client.Send(query, query.Length, new IPEndPoint(address, 137));
            IPEndPoint remote = null;
            var answer = client.Receive(ref remote);
            // Header (12) + name (34) + type, class, TTL, length (10), then the name count and 18 bytes per name; the MAC follows.
            var names = answer[56];
            var macOffset = 57 + names * 18;
            if (answer.Length < macOffset + 6)
            {
                return null;
            }

            return new NetbiosProbeResult { MacAddress = LocalIpResolver.FormatMac(BitConverter.ToString(answer, macOffset, 6)) };
        }
        catch (Exception)
        {
            return null;
        }
    }
}

public class NetbiosProbeResult
{
    public string MacAddress { get; set; }
}
