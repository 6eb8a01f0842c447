// Stand-in for the SnmpSharpNet library (served by no registry here): the protocol data unit
// (request or response) with its variable bindings, encoded and decoded as BER.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SnmpSharpNet
{
    /// <summary>PDU types; the values are their BER tags (RFC 3416).</summary>
    public enum PduType : byte
    {
        Get = 0xA0,
        GetNext = 0xA1,
        Response = 0xA2,
        GetBulk = 0xA5,
        Report = 0xA8
    }

    /// <summary>One variable binding: an OID and its value (Null in a request).</summary>
    public class Vb
    {
        public Vb(Oid oid) : this(oid, new AsnType(Ber.Null, Array.Empty<byte>()))
        {
        }

        internal Vb(Oid oid, AsnType value)
        {
            Oid = oid;
            Value = value;
        }

        public Oid Oid { get; set; }

        public AsnType Value { get; set; }

        public override string ToString() => $"{Oid}: {Value}";
    }

    /// <summary>The variable bindings of a PDU, in order; the int indexer is 0-based.</summary>
    public class VbCollection : IEnumerable<Vb>
    {
        private readonly List<Vb> _list = new List<Vb>();

        public int Count => _list.Count;

        public Vb this[int index] => _list[index];

        public void Add(Vb vb) => _list.Add(vb);

        public bool ContainsOid(Oid oid) => _list.Any(vb => vb.Oid.Equals(oid));

        public IEnumerator<Vb> GetEnumerator() => _list.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A PDU: a request, or the agent's response or report with its error status and index.</summary>
    public class Pdu
    {
        public Pdu(PduType type)
        {
            Type = type;
        }

        public PduType Type { get; set; }

        public VbCollection VbList { get; } = new VbCollection();

        public int ErrorStatus { get; internal set; }

        /// <summary>1-based position of the binding that caused the error (0 when none).</summary>
        public int ErrorIndex { get; internal set; }

        internal int RequestId { get; set; }

        internal byte[] Encode()
        {
            var bindings = VbList.Select(vb => Ber.Tlv(Ber.Sequence, Ber.Tlv(Ber.ObjectId, vb.Oid.Content), Ber.Tlv(vb.Value.Tag, vb.Value.Content)));
            return Ber.Tlv((byte)Type, Ber.Int(RequestId), Ber.Int(ErrorStatus), Ber.Int(ErrorIndex), Ber.Tlv(Ber.Sequence, bindings.ToArray()));
        }

        internal static Pdu Decode(BerReader reader)
        {
            var body = reader.Enter(out byte tag);
            var pdu = new Pdu((PduType)tag)
            {
                RequestId = (int)body.ReadInt(),
                ErrorStatus = (int)body.ReadInt(),
                ErrorIndex = (int)body.ReadInt()
            };
            var bindings = body.Enter(Ber.Sequence);
            while (!bindings.AtEnd)
            {
                var binding = bindings.Enter(Ber.Sequence);
                var oid = new Oid(binding.Read(Ber.ObjectId));
                pdu.VbList.Add(new Vb(oid, binding.ReadValue()));
            }
            return pdu;
        }
    }
}
