namespace PrineMex;

/// <summary>The start of the scanning service.</summary>
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
