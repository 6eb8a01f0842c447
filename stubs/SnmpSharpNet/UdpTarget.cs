// Stand-in for the SnmpSharpNet library (served by no registry here): the SNMPv3 agent target
// over UDP, with engine discovery (RFC 3414 §4) and the USM parameters of a user. The agent's
// UDP port is 161, or the one in the environment variable SNMP_AGENT_PORT (for an agent on this
// machine on another port).
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;

namespace SnmpSharpNet
{
    public enum SnmpVersion
    {
        Ver3 = 3
    }

    public enum AuthenticationDigests
    {
        None,
        MD5
    }

    public enum PrivacyProtocols
    {
        None
    }

    /// <summary>The USM user, secrets and context, and what discovery learnt of the agent's engine.</summary>
    public class SecureAgentParameters
    {
        public OctetString SecurityName { get; } = new OctetString();

        public OctetString AuthenticationSecret { get; } = new OctetString();

        public OctetString PrivacySecret { get; } = new OctetString();

        public OctetString ContextName { get; } = new OctetString();

        public AuthenticationDigests Authentication { get; set; }

        public PrivacyProtocols Privacy { get; set; }

        internal byte[] EngineId = Array.Empty<byte>();
        internal int EngineBoots;
        internal int MaxMessageSize = 65507;
        private int _engineTime;
        private readonly Stopwatch _sinceEngineTime = new Stopwatch();
        private byte[] _keySecret, _keyEngineId, _key;

        /// <summary>The agent's engine time now: the last time it told us plus the seconds since.</summary>
        internal int EngineTime => _engineTime + (int)_sinceEngineTime.Elapsed.TotalSeconds;

        internal void SetEngineTime(int boots, int time)
        {
            EngineBoots = boots;
            _engineTime = time;
            _sinceEngineTime.Restart();
        }

        internal byte[] AuthenticationKey()
        {
            if (_key == null || !_keySecret.SequenceEqual(AuthenticationSecret.Content) || !_keyEngineId.SequenceEqual(EngineId))
            {
                _key = SnmpV3Packet.LocalizeMd5Key(AuthenticationSecret.Content, EngineId);
                _keySecret = AuthenticationSecret.Content;
                _keyEngineId = EngineId;
            }
            return _key;
        }
    }

    /// <summary>An SNMP agent reached over UDP.</summary>
    public class UdpTarget : IDisposable
    {
        private readonly IPEndPoint _peer;
        private readonly Socket _socket;
        private readonly byte[] _buffer = new byte[65535];

        public UdpTarget(IPAddress peer)
        {
            int port = int.TryParse(Environment.GetEnvironmentVariable("SNMP_AGENT_PORT"), out var p) ? p : 161;
            _peer = new IPEndPoint(peer, port);
            _socket = new Socket(peer.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
            _socket.Connect(_peer);
        }

        /// <summary>Milliseconds to wait for each answer; the request is sent once more after a timeout.</summary>
        public int Timeout { get; set; } = 2000;

        /// <summary>
        /// Learns the agent's engine id, boots and time from the report it sends to an
        /// unauthenticated request with no engine id and no user. True when the agent answered so.
        /// </summary>
        public bool Discovery(SecureAgentParameters param)
        {
            var request = new SnmpV3Packet
            {
                Pdu = new Pdu(PduType.Get) { RequestId = NewId() },
                MessageId = NewId(),
                MaxMessageSize = param.MaxMessageSize,
                Flags = SnmpV3Packet.FlagReportable
            };
            var response = Exchange(request, null);
            if (response.Pdu.Type != PduType.Report || response.EngineId.Length == 0)
                return false;
            param.EngineId = response.EngineId;
            param.SetEngineTime(response.EngineBoots, response.EngineTime);
            return true;
        }

        /// <summary>
        /// Sends the PDU as the user in the parameters and returns the agent's answer: a response,
        /// or a report that tells of a USM error (unknown user, wrong digest, not in time window …).
        /// </summary>
        public SnmpV3Packet Request(Pdu pdu, SecureAgentParameters param)
        {
            if (param.Privacy != PrivacyProtocols.None)
                throw new NotSupportedException("SNMPv3 privacy is not supported.");
            bool authenticated = param.Authentication != AuthenticationDigests.None;
            pdu.RequestId = NewId();
            var request = new SnmpV3Packet
            {
                Pdu = pdu,
                MessageId = NewId(),
                MaxMessageSize = param.MaxMessageSize,
                Flags = (byte)(SnmpV3Packet.FlagReportable | (authenticated ? SnmpV3Packet.FlagAuth : 0)),
                EngineId = param.EngineId,
                EngineBoots = param.EngineBoots,
                EngineTime = param.EngineTime,
                UserName = param.SecurityName.Content,
                ContextEngineId = param.EngineId,
                ContextName = param.ContextName.Content
            };
            var key = authenticated ? param.AuthenticationKey() : null;
            var response = Exchange(request, key);
            if ((response.Flags & SnmpV3Packet.FlagAuth) != 0 && key != null)
            {
                if (!response.IsAuthentic(key))
                    throw new CryptographicException($"The SNMPv3 response from {_peer} failed authentication.");
                // An authenticated answer (a response, or a notInTimeWindow report) carries the
                // agent's clock: the next request is sent in its time window.
                if (response.EngineId.SequenceEqual(param.EngineId))
                    param.SetEngineTime(response.EngineBoots, response.EngineTime);
            }
            return response;
        }

        private SnmpV3Packet Exchange(SnmpV3Packet request, byte[] key)
        {
            var bytes = request.Encode(key);
            for (int attempt = 0; attempt < 2; attempt++)
            {
                _socket.Send(bytes);
                var deadline = DateTime.UtcNow.AddMilliseconds(Timeout);
                for (var left = deadline - DateTime.UtcNow; left > TimeSpan.Zero; left = deadline - DateTime.UtcNow)
                {
                    if (!_socket.Poll(left, SelectMode.SelectRead))
                        break;
                    int length = _socket.Receive(_buffer);
                    SnmpV3Packet response;
                    try
                    {
                        response = SnmpV3Packet.Decode(_buffer, length);
                    }
                    catch (Exception ex) when (ex is System.IO.InvalidDataException || ex is NotSupportedException)
                    {
                        continue;
                    }
                    if (response.MessageId == request.MessageId)
                        return response;
                }
            }
            throw new TimeoutException($"No SNMPv3 answer from {_peer} within {Timeout} ms.");
        }

        private static int NewId() => Random.Shared.Next(1, int.MaxValue);

        public void Dispose()
        {
            _socket.Dispose();
        }
    }
}
