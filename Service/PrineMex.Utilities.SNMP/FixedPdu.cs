using SnmpSharpNet;

namespace PrineMex.Utilities.SNMP
{
    /// <summary>A Get request for a fixed list of bindings (one part of a split request).</summary>
    public class FixedPdu : Pdu
    {
        public FixedPdu(VbCollection vbs)
            : base(PduType.Get)
        {
            foreach (Vb vb in vbs)
                VbList.Add(vb);
        }
    }
}
