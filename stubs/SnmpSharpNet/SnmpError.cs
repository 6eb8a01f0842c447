// Stand-in for the SnmpSharpNet library (served by no registry here): the texts of the SNMP
// error statuses (RFC 3416) and of the SNMPv3 report counters (RFC 3412, RFC 3414).
using System.Collections.Generic;
using System.Linq;

namespace SnmpSharpNet
{
    public static class SnmpError
    {
        private static readonly string[] Messages =
        {
            "noError", "tooBig", "noSuchName", "badValue", "readOnly", "genErr", "noAccess", "wrongType",
            "wrongLength", "wrongEncoding", "wrongValue", "noCreation", "inconsistentValue",
            "resourceUnavailable", "commitFailed", "undoFailed", "authorizationError", "notWritable",
            "inconsistentName"
        };

        public static string ErrorMessage(int errorCode)
        {
            return errorCode >= 0 && errorCode < Messages.Length
                ? $"{Messages[errorCode]} ({errorCode})"
                : $"Unknown error ({errorCode})";
        }
    }

    public static class SNMPV3ReportError
    {
        private static readonly Dictionary<string, string> Reports = new Dictionary<string, string>
        {
            ["1.3.6.1.6.3.15.1.1.1.0"] = "usmStatsUnsupportedSecLevels: unsupported security level",
            ["1.3.6.1.6.3.15.1.1.2.0"] = "usmStatsNotInTimeWindows: message not in time window",
            ["1.3.6.1.6.3.15.1.1.3.0"] = "usmStatsUnknownUserNames: unknown user name",
            ["1.3.6.1.6.3.15.1.1.4.0"] = "usmStatsUnknownEngineIDs: unknown engine id",
            ["1.3.6.1.6.3.15.1.1.5.0"] = "usmStatsWrongDigests: authentication failure (wrong digest)",
            ["1.3.6.1.6.3.15.1.1.6.0"] = "usmStatsDecryptionErrors: decryption error",
            ["1.3.6.1.6.3.11.2.1.1.0"] = "snmpUnknownSecurityModels: unknown security model",
            ["1.3.6.1.6.3.11.2.1.2.0"] = "snmpInvalidMsgs: invalid message",
            ["1.3.6.1.6.3.11.2.1.3.0"] = "snmpUnknownPDUHandlers: unknown PDU handler",
            ["1.3.6.1.6.3.12.1.4.0"] = "snmpUnavailableContexts: unavailable context",
            ["1.3.6.1.6.3.12.1.5.0"] = "snmpUnknownContexts: unknown context"
        };

        /// <summary>Names the counters that a report PDU carries, with their values.</summary>
        public static string TranslateError(SnmpV3Packet packet)
        {
            var errors = packet.Pdu.VbList.Select(vb =>
                (Reports.TryGetValue(vb.Oid.ToString(), out var text) ? text : $"report {vb.Oid}") + $" (counter {vb.Value})");
            var result = string.Join("; ", errors);
            return result.Length > 0 ? result : "empty report";
        }
    }
}
