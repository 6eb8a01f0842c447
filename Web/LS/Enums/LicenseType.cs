namespace LS.Enums
{
    public enum LicenseType
    {
        None,
        Premium,
        PremiumTrial,
    }
}
