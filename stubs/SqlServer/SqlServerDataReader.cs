// Part of the SQL Server stand-in (see SqlServerConnection.cs). SQLite providers report integers as long
// (Microsoft.Data.Sqlite also dates as text); this reader reports the type that SQL Server would from the
// declared column type (int/integer -> Int32, bit -> Boolean, datetime -> DateTime, ...; an integer
// expression such as COUNT(1) -> Int32). Under .NET the
// parameters also keep their SourceVersion, which a DbCommandBuilder's WHERE clause needs (Original values),
// and take Size 0 as SQL Server does (size from the value) rather than as a cut to 0 characters.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;

namespace SqlServerStandIn
{
#if !NETFRAMEWORK
    internal sealed class SqlServerParameter : Microsoft.Data.Sqlite.SqliteParameter
    {
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;

        public override int Size
        {
            get => base.Size;
            set => base.Size = value == 0 ? -1 : value;
        }
    }

#endif

    internal sealed class SqlServerDataReader : DbDataReader
    {
        private readonly DbDataReader _inner;

        public SqlServerDataReader(DbDataReader inner)
        {
            _inner = inner;
        }

        public override Type GetFieldType(int ordinal)
        {
            var name = _inner.GetDataTypeName(ordinal).ToLowerInvariant();
            var paren = name.IndexOf('(');
            switch (paren < 0 ? name.Trim() : name.Substring(0, paren).Trim())
            {
                case "int": case "integer": return typeof(int);
                case "": return _inner.GetFieldType(ordinal) == typeof(long) ? typeof(int) : _inner.GetFieldType(ordinal);
                case "bigint": return typeof(long);
                case "smallint": return typeof(short);
                case "tinyint": return typeof(byte);
                case "bit": return typeof(bool);
                case "date": case "datetime": case "datetime2": case "smalldatetime": return typeof(DateTime);
                case "uniqueidentifier": return typeof(Guid);
                case "decimal": case "numeric": case "money": case "smallmoney": return typeof(decimal);
                case "float": case "real": return typeof(double);
                case "text": case "ntext": case "varchar": case "nvarchar": case "char": case "nchar": case "xml": return typeof(string);
                case "blob": case "binary": case "varbinary": case "image": return typeof(byte[]);
                default: return _inner.GetFieldType(ordinal);
            }
        }

        public override object GetValue(int ordinal)
        {
            if (_inner.IsDBNull(ordinal))
            {
                return DBNull.Value;
            }

            var type = GetFieldType(ordinal);
            if (type == typeof(int)) return _inner.GetInt32(ordinal);
            if (type == typeof(long)) return _inner.GetInt64(ordinal);
            if (type == typeof(short)) return _inner.GetInt16(ordinal);
            if (type == typeof(byte)) return _inner.GetByte(ordinal);
            if (type == typeof(bool)) return _inner.GetBoolean(ordinal);
            if (type == typeof(DateTime)) return _inner.GetDateTime(ordinal);
            if (type == typeof(Guid)) return _inner.GetGuid(ordinal);
            if (type == typeof(decimal)) return _inner.GetDecimal(ordinal);
            if (type == typeof(double)) return _inner.GetDouble(ordinal);
            if (type == typeof(string)) return _inner.GetString(ordinal);
            return _inner.GetValue(ordinal);
        }

        public override int GetValues(object[] values)
        {
            var count = Math.Min(values.Length, FieldCount);
            for (var i = 0; i < count; i++)
            {
                values[i] = GetValue(i);
            }

            return count;
        }

        public override DataTable GetSchemaTable()
        {
            var table = _inner.GetSchemaTable();
            foreach (DataRow row in table.Rows)
            {
                row["DataType"] = GetFieldType((int)row["ColumnOrdinal"]);
            }

            return table;
        }

        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));
        public override int Depth => _inner.Depth;
        public override int FieldCount => _inner.FieldCount;
        public override bool HasRows => _inner.HasRows;
        public override bool IsClosed => _inner.IsClosed;
        public override int RecordsAffected => _inner.RecordsAffected;
        public override bool GetBoolean(int ordinal) => _inner.GetBoolean(ordinal);
        public override byte GetByte(int ordinal) => _inner.GetByte(ordinal);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => _inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override char GetChar(int ordinal) => _inner.GetChar(ordinal);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => _inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        public override string GetDataTypeName(int ordinal) => _inner.GetDataTypeName(ordinal);
        public override DateTime GetDateTime(int ordinal) => _inner.GetDateTime(ordinal);
        public override decimal GetDecimal(int ordinal) => _inner.GetDecimal(ordinal);
        public override double GetDouble(int ordinal) => _inner.GetDouble(ordinal);
        public override IEnumerator GetEnumerator() => new DbEnumerator(this);
        public override float GetFloat(int ordinal) => _inner.GetFloat(ordinal);
        public override Guid GetGuid(int ordinal) => _inner.GetGuid(ordinal);
        public override short GetInt16(int ordinal) => _inner.GetInt16(ordinal);
        public override int GetInt32(int ordinal) => _inner.GetInt32(ordinal);
        public override long GetInt64(int ordinal) => _inner.GetInt64(ordinal);
        public override string GetName(int ordinal) => _inner.GetName(ordinal);
        public override int GetOrdinal(string name) => _inner.GetOrdinal(name);
        public override string GetString(int ordinal) => _inner.GetString(ordinal);
        public override bool IsDBNull(int ordinal) => _inner.IsDBNull(ordinal);
        public override bool NextResult() => _inner.NextResult();
        public override bool Read() => _inner.Read();
        public override void Close() => _inner.Close();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _inner.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
