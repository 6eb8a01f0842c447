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
    }
}
