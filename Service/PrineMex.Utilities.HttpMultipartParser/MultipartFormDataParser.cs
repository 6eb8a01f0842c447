using System.Text;

namespace PrineMex.Utilities.HttpMultipartParser;

public class ParameterPart
{
    public string Name { get; set; }

    public string Data { get; set; }
}

public class FilePart
{
    public string Name { get; set; }

    public string FileName { get; set; }

    public byte[] Data { get; set; }
}

/// <summary>
/// Reads a multipart/form-data body: its first line is the boundary; each part's
/// Content-Disposition gives its name (and file name for a file part).
/// </summary>
public class MultipartFormDataParser
{
    public MultipartFormDataParser(Stream stream)
    {
        using var buffer = new MemoryStream();
        stream.CopyTo(buffer);
        var body = buffer.ToArray();
        var latin1 = Encoding.Latin1.GetString(body);
        var boundary = latin1.Substring(0, Math.Max(0, latin1.IndexOf("\r\n", StringComparison.Ordinal)));
        if (boundary.Length == 0)
        {
            return;
        }

        foreach (var part in latin1.Split(boundary).Skip(1))
        {
            var headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            if (headerEnd < 0)
            {
                continue;
            }

            var headers = part.Substring(0, headerEnd);
            var content = part.Substring(headerEnd + 4);
            if (content.EndsWith("\r\n", StringComparison.Ordinal))
            {
                content = content.Substring(0, content.Length - 2);
            }

            var name = Attribute(headers, "name");
            var fileName = Attribute(headers, "filename");
            if (fileName != null)
            {
                Files.Add(new FilePart { Name = name, FileName = fileName, Data = Encoding.Latin1.GetBytes(content) });
            }
            else if (name != null)
            {
                Parameters[name] = new ParameterPart { Name = name, Data = Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(content)) };
            }
        }
    }

    public Dictionary<string, ParameterPart> Parameters { get; } = new();

    public List<FilePart> Files { get; } = new();

    /// <summary>A Content-Disposition parameter: quoted (name="x") or a plain token (name=x).</summary>
    private static string Attribute(string headers, string attribute)
    {
        var match = System.Text.RegularExpressions.Regex.Match(headers,
            "(?:^|[;\\s])" + attribute + "=(?:\"([^\"]*)\"|([^;\\s]+))", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        return !match.Success ? null : match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Value;
    }
}
