// Stand-in for the SnmpSharpNet library (served by no registry here): the SNMP value types that
// the scanning service uses (AsnType, Oid, OctetString, NoSuchObject, NoSuchInstance), decoded
// from the BER of an agent's response.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SnmpSharpNet
{
    /// <summary>An SNMP value as it came from the agent: its BER tag and its content octets.</summary>
    public class AsnType
    {
        internal byte Tag;
        internal byte[] Content;

        internal AsnType(byte tag, byte[] content)
        {
            Tag = tag;
            Content = content ?? Array.Empty<byte>();
        }

        internal static AsnType Decode(byte tag, byte[] content)
        {
            switch (tag)
            {
                case Ber.ObjectId: return new Oid(content);
                case Ber.OctetString: return new OctetString(content);
                case Ber.NoSuchObject: return new NoSuchObject();
                case Ber.NoSuchInstance: return new NoSuchInstance();
                default: return new AsnType(tag, content);
            }
        }

        public override string ToString()
        {
            switch (Tag)
            {
                case Ber.Integer: return Ber.ToSigned(Content).ToString();
                case Ber.Counter32:
                case Ber.Gauge32:
                case Ber.TimeTicks:
                case Ber.Counter64: return Ber.ToUnsigned(Content).ToString();
                case Ber.IpAddress: return string.Join(".", Content.Select(b => b.ToString()));
                case Ber.Null: return "Null";
                case Ber.EndOfMibView: return "endOfMibView";
                default: return BitConverter.ToString(Content).Replace('-', ' ');
            }
        }
    }

    /// <summary>An object identifier, e.g. 1.3.6.1.2.1.1.1.0.</summary>
    public class Oid : AsnType
    {
        private readonly uint[] _parts;

        public Oid(string oid) : this(Parse(oid))
        {
        }

        private Oid(uint[] parts) : base(Ber.ObjectId, Ber.EncodeOid(parts))
        {
            _parts = parts;
        }

        internal Oid(byte[] content) : base(Ber.ObjectId, content)
        {
            _parts = Ber.DecodeOid(content);
        }

        private static uint[] Parse(string oid)
        {
            return oid.Trim().TrimStart('.').Split('.', StringSplitOptions.RemoveEmptyEntries).Select(uint.Parse).ToArray();
        }

        public override bool Equals(object obj)
        {
            return obj is Oid other && _parts.SequenceEqual(other._parts);
        }

        public override int GetHashCode()
        {
            int hash = 17;
            foreach (uint part in _parts)
                hash = hash * 31 + (int)part;
            return hash;
        }

        public override string ToString()
        {
            return string.Join(".", _parts);
        }
    }

    /// <summary>An octet string value; also holds the user, secrets and context of the USM parameters.</summary>
    public class OctetString : AsnType
    {
        public OctetString() : base(Ber.OctetString, Array.Empty<byte>())
        {
        }

        internal OctetString(byte[] content) : base(Ber.OctetString, content)
        {
        }

        public void Set(string value)
        {
            Content = Encoding.UTF8.GetBytes(value ?? string.Empty);
        }

        public override string ToString()
        {
            // Text when every octet is printable (a trailing NUL is allowed), else hex as agents show it.
            var text = Content.Length > 0 && Content[^1] == 0 ? Content[..^1] : Content;
            return text.All(b => b >= 0x20 && b < 0x7f || b == '\r' || b == '\n' || b == '\t')
                ? Encoding.ASCII.GetString(text)
                : BitConverter.ToString(Content).Replace('-', ' ');
        }
    }

    /// <summary>The agent has no such object (SNMPv2 exception value).</summary>
    public class NoSuchObject : AsnType
    {
        public NoSuchObject() : base(Ber.NoSuchObject, Array.Empty<byte>())
        {
        }

        public override string ToString() => "noSuchObject";
    }

    /// <summary>The agent has no such instance (SNMPv2 exception value).</summary>
    public class NoSuchInstance : AsnType
    {
        public NoSuchInstance() : base(Ber.NoSuchInstance, Array.Empty<byte>())
        {
        }

        public override string ToString() => "noSuchInstance";
    }
}
