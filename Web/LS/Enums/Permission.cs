namespace LS.Enums
{
    /// <summary>Rights of a web console user, as the pages check them.</summary>
    public enum Permission
    {
        Admin,
        Login,
        AccessWebsite,
    }
}
