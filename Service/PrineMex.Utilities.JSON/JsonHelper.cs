namespace PrineMex.Utilities.JSON;

public static class JsonHelper
{
    /// <summary>
    /// The JSON text of a file that the updater wrote. The updater and its encryption are not
    /// part of this installation, so the file is read as the plain text it holds.
    /// </summary>
    public static string ReadEncryptedJsonContentFromFile(string path) => File.ReadAllText(path);
}
