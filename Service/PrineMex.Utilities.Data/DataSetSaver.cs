using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using PrineMex.Database;
using PrineMex.DL.Infrastructure;
using PrineMex.Domain.Scanning;
using PrineMex.Domain.Softwares;
using PrineMex.Logging;

namespace PrineMex.Utilities.Data;

/// <summary>
/// Merges a section's new scan into the rows read from its table: rows matched on the key columns
/// take the scanned values, scanned rows without a match are added, stored rows that the scan no
/// longer found are deleted. The table then holds the changes that AssetCustomWriter writes.
/// </summary>
public static class DataSetSaver
{
    public static void CompareDataSets(CompareDataSetsModel model)
    {
        var original = model.RstOriginal;
        var keys = model.KeyColumns.Select(k => original.Columns[k].ColumnName).ToList();
        var ignored = new HashSet<string>(model.IgnoreColumns ?? new List<string>(), StringComparer.OrdinalIgnoreCase);
        original.ExtendedProperties["Table"] = model.Table;
        original.ExtendedProperties["KeyColumns"] = keys;
        var now = DateTime.Now;
        var matched = new HashSet<DataRow>();
        foreach (DataRow scanned in model.RstNewScan.Rows)
        {
            var row = original.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted && !matched.Contains(r) && SameKey(r, scanned, keys));
            if (row == null)
            {
                row = original.NewRow();
                foreach (DataColumn column in original.Columns)
                {
                    row[column] = scanned[column.ColumnName];
                }

                SetLastChanged(row, now);
                original.Rows.Add(row);
                matched.Add(row);
                continue;
            }

            matched.Add(row);
            var changed = false;
            foreach (DataColumn column in original.Columns)
            {
                var value = scanned[column.ColumnName];
                if (value == DBNull.Value || ignored.Contains(column.ColumnName) || keys.Contains(column.ColumnName) || IsLastChanged(column))
                {
                    continue;
                }

                if (!string.Equals(Convert.ToString(row[column], System.Globalization.CultureInfo.InvariantCulture), Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), StringComparison.Ordinal))
                {
                    row[column] = value;
                    changed = true;
                }
            }

            if (changed)
            {
                SetLastChanged(row, now);
            }
        }

        foreach (var row in original.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Added && r.RowState != DataRowState.Deleted && !matched.Contains(r)).ToList())
        {
            row.Delete();
        }
    }

    public static void GenerateReportData(CompareDataSetsModel model) => CompareDataSets(model);

    /// <summary>The same merge for tables whose rows are told apart by every column that the scan fills.</summary>
    public static void AddReportIfDifferent(string section, DataTable original, DataTable newScan, string table, IScanningAsset asset, IDbConnection conn) =>
        CompareDataSets(new CompareDataSetsModel
        {
            Section = section,
            RstOriginal = original,
            RstNewScan = newScan,
            Table = table,
            MyScanningAsset = asset,
            SqlCon = conn,
            KeyColumns = newScan.Columns.Cast<DataColumn>().Where(c => newScan.Rows.Cast<DataRow>().Any(r => r[c] != DBNull.Value)).Select(c => c.ColumnName).DefaultIfEmpty("AssetID").ToList(),
        });

    /// <summary>A push or agent scan's section merged into its stored rows, told apart as <see cref="AddReportIfDifferent"/> does.</summary>
    /// <remarks>An empty section of a table without AssetID (its rows belong to the asset through a parent) is told apart by its key, the first column.</remarks>
    public static void MergeScanResults(string section, DataTable original, DataTable newScan, string table, IScanningAsset asset, IDbConnection conn)
    {
        if (newScan.Rows.Count > 0 || original.Columns.Contains("AssetID"))
        {
            AddReportIfDifferent(section, original, newScan, table, asset, conn);
            return;
        }

        CompareDataSets(new CompareDataSetsModel
        {
            Section = section, RstOriginal = original, RstNewScan = newScan, Table = table, MyScanningAsset = asset, SqlCon = conn,
            KeyColumns = new List<string> { original.Columns[0].ColumnName },
        });
    }

    private static bool SameKey(DataRow stored, DataRow scanned, List<string> keys) =>
        keys.All(k => string.Equals(Convert.ToString(stored[k], System.Globalization.CultureInfo.InvariantCulture).Trim(),
            Convert.ToString(scanned[k], System.Globalization.CultureInfo.InvariantCulture).Trim(), StringComparison.OrdinalIgnoreCase));

    private static bool IsLastChanged(DataColumn column) => string.Equals(column.ColumnName, "Lastchanged", StringComparison.OrdinalIgnoreCase);

    private static void SetLastChanged(DataRow row, DateTime now)
    {
        var column = row.Table.Columns.Cast<DataColumn>().FirstOrDefault(IsLastChanged);
        if (column != null)
        {
            row[column] = now;
        }
    }
}

/// <summary>Writes the rows that DataSetSaver added, changed or deleted to their table, and the rows of tblAssetCustom.</summary>
public static class AssetCustomWriter
{
    public static void SaveAssetCustom(DbDataAdapter adapter, string section, DataTable table, IDbConnection conn, bool logChanges)
    {
        var db = DB.Instance;
        foreach (DataRow row in table.Rows)
        {
            if (row.RowState == DataRowState.Added)
            {
                var columns = table.Columns.Cast<DataColumn>().Where(c => row[c] != DBNull.Value).ToList();
                db.ExecuteNonQuery(conn,
                    $"INSERT INTO tblAssetCustom ({string.Join(", ", columns.Select(c => c.ColumnName))}) VALUES ({string.Join(", ", columns.Select((c, i) => "@p" + i))})",
                    columns.Select((c, i) => db.NewDBParameter("@p" + i, row[c])).ToArray());
            }
            else if (row.RowState == DataRowState.Modified)
            {
                var columns = table.Columns.Cast<DataColumn>()
                    .Where(c => !Equals(row[c, DataRowVersion.Original], row[c, DataRowVersion.Current])).ToList();
                if (columns.Count == 0)
                {
                    continue;
                }

                var parameters = columns.Select((c, i) => db.NewDBParameter("@p" + i, row[c])).ToList();
                parameters.Add(db.NewDBParameter("@assetId", row["AssetID"]));
                db.ExecuteNonQuery(conn,
                    $"UPDATE tblAssetCustom SET {string.Join(", ", columns.Select((c, i) => c.ColumnName + " = @p" + i))} WHERE AssetID = @assetId",
                    parameters.ToArray());
            }

            if (logChanges && row.RowState != DataRowState.Unchanged)
            {
                Logger.LogSection(LogSection.Cleanup, LogLevel.Debug, $"{section}: tblAssetCustom of asset {row["AssetID"]} saved");
            }
        }

        table.AcceptChanges();
    }

    public static void Commit(DbDataAdapter adapter, string section, DataTable table, IDbConnection conn) => Write(adapter, section, table, conn);

    public static void UpdateTable(DbDataAdapter adapter, string section, DataTable table, IDbConnection conn, bool track) => Write(adapter, section, table, conn);

    public static void SaveChanges(DbDataAdapter adapter, string section, DataTable table, IDbConnection conn, bool track) => Write(adapter, section, table, conn);

    public static void FinishDataAdapter(DbDataAdapter adapter, string section, DataTable table, IDbConnection conn, bool track) => Write(adapter, section, table, conn);

    private static void Write(DbDataAdapter adapter, string section, DataTable table, IDbConnection conn)
    {
        var name = table.ExtendedProperties["Table"] as string
                   ?? Regex.Match(adapter.SelectCommand?.CommandText ?? string.Empty, @"FROM\s+(\w+)", RegexOptions.IgnoreCase).Groups[1].Value;
        var keys = table.ExtendedProperties["KeyColumns"] as List<string>;
        if (string.IsNullOrEmpty(name) || keys == null || table.GetChanges() == null)
        {
            return;
        }

        var db = DB.Instance;
        foreach (DataRow row in table.Rows.Cast<DataRow>().ToList())
        {
            switch (row.RowState)
            {
                case DataRowState.Added:
                {
                    var columns = table.Columns.Cast<DataColumn>().Where(c => row[c] != DBNull.Value).ToList();
                    db.ExecuteNonQuery(conn,
                        $"INSERT INTO {name} ({string.Join(", ", columns.Select(c => c.ColumnName))}) VALUES ({string.Join(", ", columns.Select((c, i) => "@v" + i))})",
                        columns.Select((c, i) => db.NewDBParameter("@v" + i, row[c])).ToArray());
                    break;
                }
                case DataRowState.Modified:
                {
                    var columns = table.Columns.Cast<DataColumn>().Where(c => !Equals(row[c, DataRowVersion.Original], row[c, DataRowVersion.Current])).ToList();
                    var parameters = columns.Select((c, i) => db.NewDBParameter("@v" + i, row[c])).Concat(KeyParameters(row, keys)).ToArray();
                    db.ExecuteNonQuery(conn,
                        $"UPDATE {name} SET {string.Join(", ", columns.Select((c, i) => c.ColumnName + " = @v" + i))} WHERE {KeyCondition(keys)}", parameters);
                    break;
                }
                case DataRowState.Deleted:
                    db.ExecuteNonQuery(conn, $"DELETE FROM {name} WHERE {KeyCondition(keys)}", KeyParameters(row, keys).ToArray());
                    break;
            }
        }

        table.AcceptChanges();
        Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, $"{section}: {name} written");
    }

    private static string KeyCondition(List<string> keys) => string.Join(" AND ", keys.Select((k, i) => $"{k} = @k{i}"));

    private static IEnumerable<IDbDataParameter> KeyParameters(DataRow row, List<string> keys) =>
        keys.Select((k, i) => DB.Instance.NewDBParameter("@k" + i, row[k, DataRowVersion.Original]));
}

/// <summary>Writes software additions and removals to the software history (tblSoftwareHist).</summary>
public static class HistoryWriter
{
    public static void SaveSoftwareHistory(List<SoftwareHistory> changes)
    {
        using var conn = DB.Instance.NewDbConnection();
        foreach (var change in changes)
        {
            DB.Instance.ExecuteNonQuery(conn,
                "INSERT INTO tblSoftwareHist (AssetID, softID, softwareVersion, Action, Installdate, CurrentUser, Is32Bit, MSI, MsStore, Lastchanged) VALUES (@assetId, @softId, @version, @action, @installDate, @currentUser, @is32Bit, @msi, @msStore, @now)",
                DB.Instance.NewDBParameter("@assetId", change.AssetId),
                DB.Instance.NewDBParameter("@softId", change.SoftwareId),
                DB.Instance.NewDBParameter("@version", change.SoftwareVersion),
                DB.Instance.NewDBParameter("@action", change.Action),
                DB.Instance.NewDBParameter("@installDate", change.InstallDate),
                DB.Instance.NewDBParameter("@currentUser", change.CurrentUser),
                DB.Instance.NewDBParameter("@is32Bit", change.Is32Bit),
                DB.Instance.NewDBParameter("@msi", change.MSI),
                DB.Instance.NewDBParameter("@msStore", change.MsStore),
                DB.Instance.NewDBParameter("@now", DateTime.Now));
        }
    }
}

/// <summary>Loads a table to add a scan's new rows to: its columns and no rows (the rows are only added).</summary>
public static class DataTableLoader
{
    public static void FillTables(string table, string section, ref DbDataAdapter adapter, ref DataTable dataTable, IDbConnection conn, bool track)
    {
        adapter.SelectCommand = DB.Instance.NewDbCommand($"SELECT * FROM {table} WHERE 1 = 0", conn);
        adapter.Fill(dataTable);
        dataTable.ExtendedProperties["Table"] = table;
        dataTable.ExtendedProperties["KeyColumns"] = new List<string>();
    }
}
