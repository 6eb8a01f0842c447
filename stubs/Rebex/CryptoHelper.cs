// Stand-in for the Rebex library (paid licence, not to be used): only the FIPS switch that the
// service sets at start; nothing here uses Rebex's algorithms.
namespace Rebex.Security.Cryptography;

public static class CryptoHelper
{
    public static bool UseFipsAlgorithmsOnly { get; set; }
}
