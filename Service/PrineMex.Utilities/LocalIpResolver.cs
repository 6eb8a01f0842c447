using System.Data;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using PrineMex.BL;
using PrineMex.Config;
using PrineMex.Domain.Scanning;
using PrineMex.DL.Infrastructure;
using PrineMex.Utilities.IpAddresses;

namespace PrineMex.Utilities;

/// <summary>Reachability, MAC address and maker look-ups for the IP addresses that the scanners meet.</summary>
public static class LocalIpResolver
{
    /// <summary>The ports that answer for a Windows computer (RPC, NetBIOS session, SMB).</summary>
    private static readonly int[] WindowsPorts = { 135, 139, 445 };

    public static bool IsPingableUsingIcmp(string ip, int timeoutSeconds, out PingReply reply)
    {
        reply = null;
        try
        {
            using var ping = new Ping();
            reply = ping.Send(ip, Math.Max(1, timeoutSeconds) * 1000);
            return reply.Status == IPStatus.Success;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>The first of the Windows ports that accepts a TCP connection, or an empty string.</summary>
    public static string CheckPort(IPAddress address, out int port, int timeoutSeconds, bool all)
    {
        port = 0;
        foreach (var candidate in WindowsPorts)
        {
            if (new PortScanner(address.ToString(), timeoutSeconds).CheckOpenPortTcp(candidate))
            {
                port = candidate;
                return candidate.ToString();
            }
        }

        return string.Empty;
    }

    /// <summary>The MAC address that the neighbour table of this machine holds for the address, or an empty string.</summary>
    public static string GetMacAddress(IPAddress address, out string interfaceName, int timeoutSeconds, bool ping)
    {
        interfaceName = null;
        if (ping)
        {
            IsPingableUsingIcmp(address.ToString(), timeoutSeconds, out _);
        }

        try
        {
            // /proc/net/arp: IP address, HW type, Flags, HW address, Mask, Device
            foreach (var line in File.ReadLines("/proc/net/arp").Skip(1))
            {
                var columns = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (columns.Length >= 6 && columns[0] == address.ToString() && columns[3] != "00:00:00:00:00:00")
                {
                    interfaceName = columns[5];
                    return FormatMac(columns[3]);
                }
            }
        }
        catch (Exception)
        {
        }

        return string.Empty;
    }

    /// <summary>The maker that the MAC address's vendor prefix names, or an empty string.</summary>
    public static string GetManufacturer(string mac, IScanConfig scanConfig) =>
        !string.IsNullOrWhiteSpace(mac) && Ralvorix.Scanning.MacVendors.TryGetValue(mac, out var vendor) ? vendor : string.Empty;

    /// <summary>The maker that the MAC address's prefix belongs to (empty when unknown).</summary>
    public static string LookupMacAddressInDatabase(string mac, IScanConfig scanConfig) =>
        Ralvorix.Scanning.MacVendors.TryGetValue(mac, out var vendor) ? vendor : string.Empty;

    /// <summary>"001122aabbcc", "00-11-22-AA-BB-CC" and "00:11:22:aa:bb:cc" all give "00:11:22:AA:BB:CC".</summary>
    public static string FormatMac(string mac)
    {
        var hex = new string((mac ?? string.Empty).Where(Uri.IsHexDigit).ToArray()).ToUpperInvariant();
        return hex.Length != 12 ? string.Empty : string.Join(":", Enumerable.Range(0, 6).Select(i => hex.Substring(i * 2, 2)));
    }

    /// <summary>The address and mask of this machine's interface whose network holds the target, or null.</summary>
    public static Ipv4AndMask GetInterfaceIpv4AndMask(IPAddress target, IScanConfig scanConfig)
    {
        if (scanConfig is not ScanConfiguration configuration)
        {
            return null;
        }

        lock (configuration.LockLocalIpAddresses)
        {
            return configuration.LocalIpAddresses.FirstOrDefault(local =>
                local.Ipv4Address.GetNetworkAddress(local.SubnetMask).Equals(target.GetNetworkAddress(local.SubnetMask)));
        }
    }
}

/// <summary>MIB_IPFORWARDROW, as GetBestRoute fills it.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct NativeRouteRow
{
    public uint dwForwardDest;
    public uint dwForwardMask;
    public uint dwForwardPolicy;
    public uint dwForwardNextHop;
    public uint dwForwardIfIndex;
    public uint dwForwardType;
    public uint dwForwardProto;
    public uint dwForwardAge;
    public uint dwForwardNextHopAS;
    public uint dwForwardMetric1;
    public uint dwForwardMetric2;
    public uint dwForwardMetric3;
    public uint dwForwardMetric4;
    public uint dwForwardMetric5;
}

/// <summary>Probes the ports of one target.</summary>
public class PortScanner
{
    private readonly string _target;
    private readonly int _timeoutSeconds;

    public PortScanner(string target, int timeoutSeconds)
    {
        _target = target;
        _timeoutSeconds = timeoutSeconds;
    }

    public bool CheckOpenPortTcp(int port)
    {
        try
        {
            using var client = new TcpClient();
            return client.ConnectAsync(_target, port).Wait(TimeSpan.FromSeconds(Math.Max(1, _timeoutSeconds))) && client.Connected;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>True when the UDP port answers the probe (no ICMP port-unreachable comes back).</summary>
    public bool CheckOpenPortUdp(int port, int sendTimes)
    {
        try
        {
            using var client = new UdpClient();
            client.Client.ReceiveTimeout = Math.Max(1, _timeoutSeconds) * 1000;
            client.Connect(_target, port);
            for (var i = 0; i <= sendTimes; i++)
            {
                client.Send(new byte[] { 0 }, 1);
            }

            IPEndPoint remote = null;
            client.Receive(ref remote);
            return true;
        }
        catch (SocketException ex)
        {
            return ex.SocketErrorCode == SocketError.TimedOut;
        }
    }
}

/// <summary>Writes what the scan learned about an asset's network address to the asset row.</summary>
public static class AssetNetworkUpdater
{
    public static void UpdateNetworkInfo(IScanningAsset asset, IDbConnection conn, IScanConfig scanConfig)
    {
        if (asset.AssetIdNumeric == 0 || string.IsNullOrWhiteSpace(asset.IpAddress))
        {
            return;
        }

        DB.Instance.ExecuteNonQuery(conn,
            "UPDATE tblAssets SET IPAddress = @ip, Mac = CASE WHEN @mac = '' THEN Mac ELSE @mac END WHERE AssetID = @assetId",
            DB.Instance.NewDBParameter("@ip", asset.IpAddress),
            DB.Instance.NewDBParameter("@mac", asset.Mac ?? string.Empty),
            DB.Instance.NewDBParameter("@assetId", asset.AssetIdNumeric));
    }
}
