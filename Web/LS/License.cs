using System;

namespace LS
{
    public enum LicenseStatus
    {
        InvalidKey,
        UsedTrialKey,
        OnGraceExpired,
    }

    /// <summary>
    /// The installation's licence as the web console shows it. The console holds no key check of its
    /// own, so no key is taken as valid here: with or without a saved key the status is InvalidKey and
    /// the licensed asset count is 0.
    /// </summary>
    public class License
    {
        public LicenseStatus Status { get; private set; } = LicenseStatus.InvalidKey;
        public int Assets { get; private set; }

        public static License Load()
        {
            return new License();
        }

        // What the frame shows of the licence: with no valid key all of it stays empty.
        public LS.Enums.LicenseType Edition { get; private set; } = LS.Enums.LicenseType.None;
        public DateTime Validto { get; private set; } = DateTime.MinValue;
        public int GraceDaysLeft { get; private set; }
        public string Orderedby { get; private set; } = "";
        public string OrderReference { get; private set; } = "";
        /// <summary>The order reference that the update check sends.</summary>
        public string UpdateCheckOrderReference => OrderReference;
        /// <summary>Helpdesk agent licences in error: 1 one agent, more several.</summary>
        public int AgentLicenseError { get; private set; }

        /// <summary>More active assets than the licence allows (an asset count of 0 licenses none).</summary>
        public bool AboveAssetLimit(int assetCount)
        {
            return assetCount > Assets;
        }

        /// <summary>The asset count is more than 10% above the licensed number.</summary>
        public bool Above10PercentOfAssetLimitMargin(int assetCount)
        {
            return assetCount > Assets * 1.1;
        }
    }
}
