using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

/// <summary>
/// Data helpers of the pages (global: 022 uses LS.Utils as a namespace, so the class can't be LS.Utils).
/// </summary>
public static class Utils
{
    /// <summary>One T per row, its public settable properties filled from the columns of the same name.</summary>
    public static List<T> DataTableToList<T>(DataTable table) where T : new()
    {
        var properties = typeof(T).GetProperties().Where(p => p.CanWrite && table.Columns.Contains(p.Name)).ToList();
        var list = new List<T>();
        foreach (DataRow row in table.Rows)
        {
            var item = new T();
            foreach (var property in properties)
            {
                object value = row[property.Name];
                if (value != DBNull.Value)
                {
                    Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                    property.SetValue(item, type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type));
                }
            }
            list.Add(item);
        }
        return list;
    }
}
