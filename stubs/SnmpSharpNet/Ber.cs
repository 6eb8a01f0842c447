// Stand-in for the SnmpSharpNet library (served by no registry here): the BER encoding and
// decoding (X.690, definite lengths) of SNMP messages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SnmpSharpNet
{
    internal static class Ber
    {
        internal const byte Integer = 0x02, OctetString = 0x04, Null = 0x05, ObjectId = 0x06, Sequence = 0x30;
        internal const byte IpAddress = 0x40, Counter32 = 0x41, Gauge32 = 0x42, TimeTicks = 0x43, Counter64 = 0x46;
        internal const byte NoSuchObject = 0x80, NoSuchInstance = 0x81, EndOfMibView = 0x82;

        internal static byte[] Tlv(byte tag, params byte[][] parts)
        {
            int length = parts.Sum(p => p.Length);
            var result = new List<byte>(length + 6) { tag };
            if (length < 0x80)
            {
                result.Add((byte)length);
            }
            else
            {
                var octets = new List<byte>();
                for (int l = length; l > 0; l >>= 8)
                    octets.Insert(0, (byte)l);
                result.Add((byte)(0x80 | octets.Count));
                result.AddRange(octets);
            }
            foreach (var part in parts)
                result.AddRange(part);
            return result.ToArray();
        }

        internal static byte[] Int(long value)
        {
            // Two's complement in the fewest octets.
            var octets = new List<byte>();
            do
            {
                octets.Insert(0, (byte)value);
                value >>= 8;
            } while (!(value == 0 && (octets[0] & 0x80) == 0) && !(value == -1 && (octets[0] & 0x80) != 0));
            return Tlv(Integer, octets.ToArray());
        }

        internal static byte[] Octets(byte[] value) => Tlv(OctetString, value ?? Array.Empty<byte>());

        internal static long ToSigned(byte[] content)
        {
            long value = content.Length > 0 && (content[0] & 0x80) != 0 ? -1 : 0;
            foreach (byte b in content)
                value = (value << 8) | b;
            return value;
        }

        internal static ulong ToUnsigned(byte[] content)
        {
            ulong value = 0;
            foreach (byte b in content)
                value = (value << 8) | b;
            return value;
        }

        internal static byte[] EncodeOid(uint[] parts)
        {
            var octets = new List<byte>();
            var subIds = new List<uint> { parts.Length > 1 ? parts[0] * 40 + parts[1] : parts.Length == 1 ? parts[0] * 40 : 0 };
            subIds.AddRange(parts.Skip(2));
            foreach (uint id in subIds)
            {
                var base128 = new List<byte> { (byte)(id & 0x7f) };
                for (uint v = id >> 7; v > 0; v >>= 7)
                    base128.Insert(0, (byte)(0x80 | (v & 0x7f)));
                octets.AddRange(base128);
            }
            return octets.ToArray();
        }

        internal static uint[] DecodeOid(byte[] content)
        {
            var subIds = new List<uint>();
            uint value = 0;
            foreach (byte b in content)
            {
                value = (value << 7) | (uint)(b & 0x7f);
                if ((b & 0x80) == 0)
                {
                    subIds.Add(value);
                    value = 0;
                }
            }
            if (subIds.Count == 0)
                return Array.Empty<uint>();
            uint first = Math.Min(subIds[0] / 40, 2);
            return new[] { first, subIds[0] - first * 40 }.Concat(subIds.Skip(1)).ToArray();
        }
    }

    /// <summary>Reads TLVs from a buffer; Offset is the position of the content read last.</summary>
    internal sealed class BerReader
    {
        private readonly byte[] _buffer;
        private int _position;
        private readonly int _end;

        internal BerReader(byte[] buffer, int start, int end)
        {
            _buffer = buffer;
            _position = start;
            _end = end;
        }

        internal bool AtEnd => _position >= _end;

        internal int Offset { get; private set; }

        /// <summary>Reads the next TLV; returns its tag and leaves its content at Offset with the given length.</summary>
        internal byte Next(out int length)
        {
            if (_position + 2 > _end)
                throw new InvalidDataException("Truncated SNMP message.");
            byte tag = _buffer[_position++];
            int first = _buffer[_position++];
            length = first;
            if ((first & 0x80) != 0)
            {
                int count = first & 0x7f;
                if (count == 0 || count > 4 || _position + count > _end)
                    throw new InvalidDataException("Unsupported BER length in SNMP message.");
                length = 0;
                for (int i = 0; i < count; i++)
                    length = (length << 8) | _buffer[_position++];
            }
            if (length < 0 || _position + length > _end)
                throw new InvalidDataException("Truncated SNMP message.");
            Offset = _position;
            _position += length;
            return tag;
        }

        /// <summary>Enters a constructed TLV (sequence or PDU) with the expected tag.</summary>
        internal BerReader Enter(byte expectedTag)
        {
            byte tag = Next(out int length);
            if (tag != expectedTag)
                throw new InvalidDataException($"Unexpected tag 0x{tag:x2} in SNMP message, 0x{expectedTag:x2} expected.");
            return new BerReader(_buffer, Offset, Offset + length);
        }

        /// <summary>Enters the constructed TLV that comes next, whatever its tag.</summary>
        internal BerReader Enter(out byte tag)
        {
            tag = Next(out int length);
            return new BerReader(_buffer, Offset, Offset + length);
        }

        internal byte[] Read(byte expectedTag)
        {
            byte tag = Next(out int length);
            if (tag != expectedTag)
                throw new InvalidDataException($"Unexpected tag 0x{tag:x2} in SNMP message, 0x{expectedTag:x2} expected.");
            return _buffer.AsSpan(Offset, length).ToArray();
        }

        internal AsnType ReadValue()
        {
            byte tag = Next(out int length);
            return AsnType.Decode(tag, _buffer.AsSpan(Offset, length).ToArray());
        }

        internal long ReadInt() => Ber.ToSigned(Read(Ber.Integer));
    }
}
