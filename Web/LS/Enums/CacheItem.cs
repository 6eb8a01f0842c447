namespace LS.Enums
{
    public enum CacheItem
    {
        License,
        license = License,
    }
}
