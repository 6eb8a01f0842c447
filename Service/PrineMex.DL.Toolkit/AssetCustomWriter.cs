using System.Data;
using System.Data.Common;
using PrineMex.DL.Infrastructure;
using PrineMex.Logging;

namespace PrineMex.DL.Toolkit;

/// <summary>Writes the rows of tblAssetCustom that a DataTable filled from it holds as added or changed.</summary>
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
}
