using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using LS;
using LS.Enums;

/// <summary>Base page of the newer console pages: a page title, an error state and a SqlCommander.</summary>
public class LsPage : NoViewStatePage
{
    public string PageTitle { get; set; }
    public LsPageError LsPageError { get; set; }
    public SqlCommander SqlCommander { get; } = new SqlCommander();
}

/// <summary>
/// Runs the page's queries on the console database. Parameters added with
/// AddParameterAndReturnString go with the next query that is run.
/// </summary>
public class SqlCommander
{
    private readonly List<DbParameter> parameters = new List<DbParameter>();

    /// <summary>Adds one parameter per value and returns their names for an IN (...) list; "0" for no values.</summary>
    public string AddParameterAndReturnString(List<int> values)
    {
        if (values == null || values.Count == 0)
        {
            return "0";
        }
        var names = new List<string>();
        foreach (int value in values)
        {
            string name = "@p" + parameters.Count;
            parameters.Add(DB.NewDBParameter(name, value));
            names.Add(name);
        }
        return string.Join(",", names);
    }

    public DataTable GetDataTable(string sql)
    {
        DbParameter[] pending = parameters.ToArray();
        parameters.Clear();
        return DB.ExecuteDataset(sql, pending.Length > 0, pending);
    }

    public int GetScalarInt(string sql)
    {
        return GetScalarInt(sql, false);
    }

    /// <summary>The first column of the first row as an int; 0 when there is no row.</summary>
    public int GetScalarInt(string sql, bool parameterized)
    {
        DataTable table = GetDataTable(sql);
        return table.Rows.Count == 0 || table.Rows[0][0] == DBNull.Value ? 0 : Convert.ToInt32(table.Rows[0][0]);
    }

    /// <summary>One T per row, its public properties filled from the columns of the same name.</summary>
    public List<T> GetList<T>(string sql) where T : new()
    {
        return Utils.DataTableToList<T>(GetDataTable(sql));
    }
}
