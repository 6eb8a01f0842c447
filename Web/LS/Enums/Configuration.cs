namespace LS.Enums
{
    /// <summary>Configuration pages, by the folder name under Configuration/.</summary>
    public enum Configuration
    {
        LinkWithCloudSite,
    }
}
