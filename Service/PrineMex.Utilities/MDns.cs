using System.Net;
using System.Net.Sockets;
using System.Text;
using PrineMex.Logging;
using PrineMex.Utilities.BaseClasses;

namespace PrineMex.Utilities;

/// <summary>
/// A DNS-SD query of one device over mDNS (RFC 6762/6763), sent by unicast to its port 5353: the
/// service types it announces (_services._dns-sd._udp.local), then the instances of each type with
/// their SRV, TXT and address records. What the records tell of the device is gathered in MDnsData.
/// </summary>
public class MDns
{
    public enum ConnectionType
    {
        UDP,
    }

    private const ushort Ptr = 12, Txt = 16, Srv = 33, A = 1;
    private readonly IPEndPoint _endPoint;
    private readonly List<string> _services = new();
    private readonly StringBuilder _raw = new();

    public MDns(IPAddress address, int port)
    {
        _endPoint = new IPEndPoint(address, port);
    }

    public int Timeout { get; set; } = 1000;

    public MDnsInfo MDnsData { get; } = new();

    /// <summary>True when the device answered the service query; logRawOutput also writes the records to the debug log.</summary>
    public bool Run(ConnectionType connectionType, bool logRawOutput)
    {
        try
        {
            using var client = new UdpClient(_endPoint.AddressFamily);
            client.Client.ReceiveTimeout = Timeout;
            var types = Query(client, "_services._dns-sd._udp.local").Where(r => r.Type == Ptr).Select(r => r.Data).Distinct().ToList();
            if (types.Count == 0)
            {
                return false;
            }

            foreach (var type in types)
            {
                _services.Add(type.Replace(".local", string.Empty));
                var records = Query(client, type);
                foreach (var record in records)
                {
                    Apply(record);
                }
            }

            // A Mac announces its model (e.g. MacBookPro18,1) in _device-info; Linux hosts announce _workstation.
            if (MDnsData.Model?.StartsWith("Mac", StringComparison.OrdinalIgnoreCase) == true)
            {
                MDnsData.AssetType = AssetTypes.Mac;
            }
            else if (_services.Contains("_workstation._tcp"))
            {
                MDnsData.AssetType = AssetTypes.Linux;
            }

            if (logRawOutput)
            {
                Logger.DBG($"DNS-SD records of {_endPoint.Address}:{Environment.NewLine}{_raw}");
            }

            return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    public string GetDnsSdServices() => string.Join(", ", _services);

    public string GetRawCmdOutput() => _raw.ToString();

    private void Apply(Record record)
    {
        if (record.Type == Srv && string.IsNullOrEmpty(MDnsData.ComputerName))
        {
            MDnsData.ComputerName = record.Data.Replace(".local", string.Empty);
        }

        if (record.Type != Txt)
        {
            return;
        }

        foreach (var pair in record.Data.Split('\n').Select(t => t.Split('=', 2)).Where(p => p.Length == 2))
        {
            var (key, value) = (pair[0].ToLowerInvariant(), pair[1].Trim());
            if (value.Length == 0)
            {
                continue;
            }

            switch (key)
            {
                case "manufacturer" or "mfg" or "usb_mfg":
                    MDnsData.Manufacturer ??= value;
                    break;
                case "model" or "md" or "usb_mdl" or "ty":
                    MDnsData.Model ??= value;
                    break;
                case "serialnumber" or "serial" or "sn":
                    MDnsData.SerialNumber ??= value;
                    break;
                case "mac" or "macaddress" or "deviceid":
                    var mac = LocalIpResolverMac(value);
                    if (mac.Length > 0 && !MDnsData.MacAddresses.Contains(mac))
                    {
                        MDnsData.MacAddresses.Add(mac);
                    }

                    break;
            }
        }

    }

    private static string LocalIpResolverMac(string value)
    {
        var hex = new string(value.Where(Uri.IsHexDigit).ToArray());
        return hex.Length == 12 && value.Length <= 17 ? string.Join(":", Enumerable.Range(0, 6).Select(i => hex.Substring(i * 2, 2))).ToUpperInvariant() : string.Empty;
    }

    /// <summary>Asks for the PTR records of the name; gives every record of the answers (answer and additional sections).</summary>
    private List<Record> Query(UdpClient client, string name)
    {
        var id = (ushort)Random.Shared.Next(1, ushort.MaxValue);
        var query = new List<byte> { (byte)(id >> 8), (byte)id, 0, 0, 0, 1, 0, 0, 0, 0, 0, 0 };
        foreach (var label in name.Split('.'))
        {
            query.Add((byte)label.Length);
            query.AddRange(Encoding.UTF8.GetBytes(label));
        }

        query.AddRange(new byte[] { 0, 0, (byte)Ptr, 0, 1 });
        client.Send(query.ToArray(), query.Count, _endPoint);

        var records = new List<Record>();
        try
        {
            while (true)
            {
                IPEndPoint from = null;
                var answer = client.Receive(ref from);
                if (answer.Length < 12 || answer[0] != query[0] || answer[1] != query[1])
                {
                    continue;
                }

                records.AddRange(Parse(answer));
                break;
            }
        }
        catch (SocketException ex) when (ex.SocketErrorCode == SocketError.TimedOut)
        {
        }

        foreach (var record in records)
        {
            _raw.AppendLine($"{record.Name} {record.Type} {record.Data.Replace('\n', ' ')}");
        }

        return records;
    }

    private static IEnumerable<Record> Parse(byte[] m)
    {
        var offset = 12;
        for (var i = 0; i < (m[4] << 8 | m[5]); i++)
        {
            ReadName(m, ref offset);
            offset += 4;
        }

        var count = (m[6] << 8 | m[7]) + (m[8] << 8 | m[9]) + (m[10] << 8 | m[11]);
        for (var i = 0; i < count && offset < m.Length; i++)
        {
            var name = ReadName(m, ref offset);
            var type = (ushort)(m[offset] << 8 | m[offset + 1]);
            var length = m[offset + 8] << 8 | m[offset + 9];
            var start = offset += 10;
            offset += length;
            string data = type switch
            {
                Ptr => ReadName(m, ref start),
                Srv => ReadName(m, ref start, 6),
                A when length == 4 => new IPAddress(m.AsSpan(start, 4)).ToString(),
                Txt => ReadTxt(m, start, length),
                _ => null
            };
            if (data != null)
            {
                yield return new Record(name, type, data);
            }
        }
    }

    private static string ReadTxt(byte[] m, int start, int length)
    {
        var texts = new List<string>();
        for (var p = start; p < start + length; p += m[p] + 1)
        {
            texts.Add(Encoding.UTF8.GetString(m, p + 1, m[p]));
        }

        return string.Join("\n", texts);
    }

    /// <summary>A domain name at the offset (with compression pointers); skip passes the fixed SRV fields first.</summary>
    private static string ReadName(byte[] m, ref int offset, int skip = 0)
    {
        offset += skip;
        var labels = new List<string>();
        var p = offset;
        var jumped = false;
        while (m[p] != 0)
        {
            if ((m[p] & 0xC0) == 0xC0)
            {
                if (!jumped)
                {
                    offset = p + 2;
                }

                jumped = true;
                p = (m[p] & 0x3F) << 8 | m[p + 1];
                continue;
            }

            labels.Add(Encoding.UTF8.GetString(m, p + 1, m[p]));
            p += m[p] + 1;
        }

        if (!jumped)
        {
            offset = p + 1;
        }

        return string.Join(".", labels);
    }

    private sealed record Record(string Name, ushort Type, string Data);
}

/// <summary>What a device's DNS-SD records tell of it.</summary>
public class MDnsInfo
{
    public AssetTypes AssetType { get; set; }

    public string ComputerName { get; set; }

    public string Manufacturer { get; set; }

    public string SerialNumber { get; set; }

    public string Model { get; set; }

    public List<string> MacAddresses { get; } = new();
}
