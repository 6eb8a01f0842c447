using System.Security.Cryptography;
using System.Text;

namespace PrineMex.Utilities.Hashing;

public static class Sha1Hasher
{
    /// <summary>The SHA-1 of the text's UTF-8 bytes, as 40 hex digits.</summary>
    public static string GetSHA1(string text) =>
        Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty)));
}
