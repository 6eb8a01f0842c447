using System.Collections.Generic;
using SnmpSharpNet;

namespace PrineMex.Utilities.SNMP
{
    /// <summary>
    /// Base of the SNMP providers (one per protocol version): Get, GetBulk and a validity check
    /// against a device, each request waiting at most Timeout milliseconds.
    /// </summary>
    public abstract class SnmpProvider
    {
        protected SnmpProvider(int timeout)
        {
            Timeout = timeout;
        }

        public int Timeout { get; }

        public abstract SnmpVersion Version { get; }

        public abstract Dictionary<Oid, AsnType> Get(Pdu request, string vlanCommunityModifier = "");

        public abstract bool Valid { get; }

        public abstract Dictionary<Oid, AsnType> GetBulk(string subtree, int repetitions = 20);
    }
}
