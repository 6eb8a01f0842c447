namespace LS.Enums
{
    /// <summary>Languages of the console's texts; the site ships the English texts.</summary>
    public enum Language
    {
        English = 0,
    }
}
