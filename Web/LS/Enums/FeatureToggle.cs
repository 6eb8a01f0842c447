namespace LS.Enums
{
    /// <summary>Features whose use FeatureError.aspx explains when they are not available.</summary>
    public enum FeatureToggle
    {
        KickExemptManualAndPeriodicUpdateInstall,
    }
}
