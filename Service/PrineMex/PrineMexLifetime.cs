namespace PrineMex;

/// <summary>The token that ends the service's background work (handed in by the host at start).</summary>
public static class PrineMexLifetime
{
    public static CancellationToken Token { get; private set; }

    public static void SetToken(CancellationToken token) => Token = token;
}
