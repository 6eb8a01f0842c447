namespace LS.Enums
{
    public enum LsPageError
    {
        None,
        UnknownException,
    }
}
