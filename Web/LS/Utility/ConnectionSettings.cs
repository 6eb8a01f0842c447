using System.Net;

namespace LS.Utility
{
    public static class ConnectionSettings
    {
        /// <summary>Lets outgoing HTTPS requests negotiate TLS 1.2 (and 1.1) besides what the runtime offers.</summary>
        public static void CheckAndEnableTlsSslForOutgoingConnections()
        {
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11;
        }
    }
}
