namespace PrineMex.Utilities.SNMP
{
    /// <summary>Tells what to check for an SNMPv3 report error (as SNMPV3ReportError names it).</summary>
    public static class SnmpV3ErrorTranslator
    {
        public static string MakeErrorHumanReadable(string error)
        {
            if (string.IsNullOrEmpty(error))
                return string.Empty;
            if (error.Contains("usmStatsWrongDigests"))
                return "The authentication password or digest does not match the device's SNMPv3 user.";
            if (error.Contains("usmStatsUnknownUserNames"))
                return "The device has no SNMPv3 user with this name.";
            if (error.Contains("usmStatsUnsupportedSecLevels"))
                return "The device's SNMPv3 user needs another security level: check the authentication and privacy settings.";
            if (error.Contains("usmStatsNotInTimeWindows"))
                return "The device's engine time did not match the request; the next scan retries.";
            if (error.Contains("usmStatsDecryptionErrors"))
                return "The privacy password or protocol does not match the device's SNMPv3 user.";
            if (error.Contains("Contexts"))
                return "The device does not know the SNMPv3 context name.";
            return "Check the SNMPv3 credentials configured for this device.";
        }
    }
}
