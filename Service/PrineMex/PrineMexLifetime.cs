namespace PrineMex.Utilities;

/// <summary>The token that ends the service's background work (handed in by the host at start).</summary>
public static class PrineMexLifetime
{
    public static CancellationToken Token { get; private set; }

    public static void SetToken(CancellationToken token) => Token = token;

    /// <summary>Ends the work in progress (OperationCanceledException) once the service is stopping.</summary>
    public static void ThrowIfServiceIsStopping() => Token.ThrowIfCancellationRequested();
}
