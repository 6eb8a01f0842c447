namespace PrineMex.AD;

/// <summary>A value of an AD object written to a column of its subtype table (cut to MaxLength when above 0).</summary>
public class AdField
{
    public AdField(string adName, string columnName, int maxLength)
    {
        AdName = adName;
        ColumnName = columnName;
        MaxLength = maxLength;
    }

    public string AdName { get; }

    public string ColumnName { get; }

    public int MaxLength { get; }
}
