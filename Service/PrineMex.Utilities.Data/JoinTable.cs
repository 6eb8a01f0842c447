namespace PrineMex.Utilities.Data;

/// <summary>A table joined into IDB.ExecuteDelete's filter: Table.OtherColumn = deleted table's Column.</summary>
public class JoinTable
{
    public JoinTable(string table, string column, string otherColumn)
    {
        Table = table;
        Column = column;
        OtherColumn = otherColumn ?? column;
    }

    public string Table { get; }

    public string Column { get; }

    public string OtherColumn { get; }
}
