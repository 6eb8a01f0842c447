namespace PrineMex.Domain;

/// <summary>An event message, stored once by its hash (tblNtlogMessage).</summary>
public class NtlogMessage
{
    public int MessageID { get; set; }

    public string Hash { get; set; }

    public string Message { get; set; }
}
