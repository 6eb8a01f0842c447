// Stand-in for the SnmpSharpNet library (served by no registry here): the SNMPv3 message
// (RFC 3412) with its user-based security parameters (RFC 3414): no privacy, and either no
// authentication or HMAC-MD5-96 with the key localized to the agent's engine id.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace SnmpSharpNet
{
    public class SnmpV3Packet
    {
        internal const byte FlagAuth = 0x01, FlagPriv = 0x02, FlagReportable = 0x04;
        private const int AuthLength = 12;
        private const int UserSecurityModel = 3;

        public Pdu Pdu { get; internal set; }

        internal int MessageId;
        internal int MaxMessageSize = 65507;
        internal byte Flags;
        internal byte[] EngineId = Array.Empty<byte>();
        internal int EngineBoots;
        internal int EngineTime;
        internal byte[] UserName = Array.Empty<byte>();
        internal byte[] ContextEngineId = Array.Empty<byte>();
        internal byte[] ContextName = Array.Empty<byte>();

        private byte[] _raw;
        private byte[] _authParameters = Array.Empty<byte>();
        private int _authOffset;

        /// <summary>Encodes the message; with a key, signs it with HMAC-MD5-96 (the first 12 octets).</summary>
        internal byte[] Encode(byte[] authKey)
        {
            var version = Ber.Int(3);
            var global = Ber.Tlv(Ber.Sequence, Ber.Int(MessageId), Ber.Int(MaxMessageSize), Ber.Octets(new[] { Flags }), Ber.Int(UserSecurityModel));
            var engine = Ber.Octets(EngineId);
            var boots = Ber.Int(EngineBoots);
            var time = Ber.Int(EngineTime);
            var user = Ber.Octets(UserName);
            var auth = Ber.Octets(new byte[authKey != null ? AuthLength : 0]);
            var privacy = Ber.Octets(null);
            var securitySequence = Ber.Tlv(Ber.Sequence, engine, boots, time, user, auth, privacy);
            var security = Ber.Tlv(Ber.OctetString, securitySequence);
            var scoped = Ber.Tlv(Ber.Sequence, Ber.Octets(ContextEngineId), Ber.Octets(ContextName), Pdu.Encode());
            var message = Ber.Tlv(Ber.Sequence, version, global, security, scoped);
            if (authKey == null)
                return message;

            // The digest goes into the content of the authentication parameters, found by adding up
            // the headers and the fields before it.
            int messageHeader = message.Length - version.Length - global.Length - security.Length - scoped.Length;
            int securityHeaders = security.Length - (engine.Length + boots.Length + time.Length + user.Length + auth.Length + privacy.Length);
            int offset = messageHeader + version.Length + global.Length + securityHeaders
                + engine.Length + boots.Length + time.Length + user.Length + (auth.Length - AuthLength);
            Array.Copy(HMACMD5.HashData(authKey, message), 0, message, offset, AuthLength);
            return message;
        }

        internal static SnmpV3Packet Decode(byte[] buffer, int length)
        {
            var message = new BerReader(buffer, 0, length).Enter(Ber.Sequence);
            if (message.ReadInt() != 3)
                throw new InvalidDataException("Not an SNMPv3 message.");
            var packet = new SnmpV3Packet();
            var global = message.Enter(Ber.Sequence);
            packet.MessageId = (int)global.ReadInt();
            packet.MaxMessageSize = (int)global.ReadInt();
            packet.Flags = global.Read(Ber.OctetString).FirstOrDefault();
            if (global.ReadInt() != UserSecurityModel)
                throw new InvalidDataException("Not a user-based security model message.");

            var security = message.Enter(Ber.OctetString).Enter(Ber.Sequence);
            packet.EngineId = security.Read(Ber.OctetString);
            packet.EngineBoots = (int)security.ReadInt();
            packet.EngineTime = (int)security.ReadInt();
            packet.UserName = security.Read(Ber.OctetString);
            packet._authParameters = security.Read(Ber.OctetString);
            packet._authOffset = security.Offset;
            security.Read(Ber.OctetString);

            if ((packet.Flags & FlagPriv) != 0)
                throw new NotSupportedException("Encrypted SNMPv3 messages are not supported.");
            var scoped = message.Enter(Ber.Sequence);
            packet.ContextEngineId = scoped.Read(Ber.OctetString);
            packet.ContextName = scoped.Read(Ber.OctetString);
            packet.Pdu = Pdu.Decode(scoped);
            packet._raw = buffer.AsSpan(0, length).ToArray();
            return packet;
        }

        /// <summary>Checks the HMAC-MD5-96 of a received message against the localized key.</summary>
        internal bool IsAuthentic(byte[] authKey)
        {
            if (_authParameters.Length != AuthLength)
                return false;
            var copy = (byte[])_raw.Clone();
            Array.Clear(copy, _authOffset, AuthLength);
            return CryptographicOperations.FixedTimeEquals(HMACMD5.HashData(authKey, copy).AsSpan(0, AuthLength), _authParameters);
        }

        /// <summary>Password to key (RFC 3414 A.2.1): MD5 over 1 MB of the repeated password, localized to the engine id.</summary>
        internal static byte[] LocalizeMd5Key(byte[] password, byte[] engineId)
        {
            if (password.Length == 0)
                throw new ArgumentException("An authentication secret is required for MD5 authentication.");
            using var md5 = IncrementalHash.CreateHash(HashAlgorithmName.MD5);
            var block = new byte[64];
            int index = 0;
            for (int count = 0; count < 1048576; count += block.Length)
            {
                for (int i = 0; i < block.Length; i++)
                    block[i] = password[index++ % password.Length];
                md5.AppendData(block);
            }
            var ku = md5.GetHashAndReset();
            md5.AppendData(ku);
            md5.AppendData(engineId);
            md5.AppendData(ku);
            return md5.GetHashAndReset();
        }
    }
}
