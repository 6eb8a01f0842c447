// Stand-in for SQL Server: SQL Server can't be had here, so this connection gives ADO.NET access to one
// SQLite file ("Data Source=<path>"; other SQL Server keys are accepted and ignored). Under .NET it wraps
// Microsoft.Data.Sqlite, under Mono (NETFRAMEWORK build) Mono.Data.Sqlite, which reaches the system libsqlite3.
// It supplies the T-SQL function that the given SQL calls, GETDATE(), as a SQLite function. One construct
// no function can supply is rewritten in the command text before it runs: "SELECT [DISTINCT] TOP n" and
// "TOP (n)" become "SELECT [DISTINCT] ... LIMIT n" at the end of that SELECT; and a column named after a
// SQLite keyword that T-SQL takes after a table name ("tblfields.Values") is bracketed. Nothing else is changed.
// Readers report the column types that SQL Server would (int, bit, datetime, ...) from the declared types.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
#if NETFRAMEWORK
using Mono.Data.Sqlite;
#else
using Microsoft.Data.Sqlite;
#endif

namespace SqlServerStandIn
{
    public sealed class SqlServerConnection : DbConnection
    {
        private string _connectionString = string.Empty;
        private SqliteConnection _inner = new SqliteConnection();

#if NETFRAMEWORK
        static SqlServerConnection()
        {
            // Mono.Data.Sqlite binds registered functions to every connection opened after this.
            SqliteFunction.RegisterFunction(typeof(GetDateFunction));
        }
#endif

        public SqlServerConnection()
        {
        }

        public SqlServerConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get => _connectionString;
            set => _connectionString = value ?? string.Empty;
        }

        private string Value(string key)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = _connectionString };
            return builder.TryGetValue(key, out var value) ? value?.ToString() ?? string.Empty : string.Empty;
        }

        public override string Database => Value("Initial Catalog");
        public override string DataSource => Value("Data Source");
        public override string ServerVersion => _inner.ServerVersion;
        public override ConnectionState State => _inner.State;

        internal SqliteConnection Inner => _inner;

        public override void ChangeDatabase(string databaseName)
        {
        }

        public override void Open()
        {
            if (_inner.State == ConnectionState.Open)
            {
                return;
            }

            var path = Path.GetFullPath(DataSource);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
#if NETFRAMEWORK
            _inner.ConnectionString = "Data Source=" + path + ";Version=3;Default Timeout=30";
            _inner.Open();
#else
            _inner.ConnectionString = new SqliteConnectionStringBuilder { DataSource = path, DefaultTimeout = 30 }.ToString();
            _inner.Open();
            _inner.CreateFunction("GETDATE", () => GetDate());
#endif
        }

        public override void Close() => _inner.Close();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _inner.Dispose();
            }

            base.Dispose(disposing);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) =>
            _inner.BeginTransaction(IsolationLevel.Serializable);

        protected override DbCommand CreateDbCommand() => new SqlServerCommand(this);

        public DbDataAdapter CreateDataAdapter(DbCommand selectCommand) => new SqlServerDataAdapter(selectCommand);

        /// <summary>A parameter of the wrapped provider, for code that builds parameters before it has a command.</summary>
#if NETFRAMEWORK
        public static DbParameter NewParameter(string name, object value) => new SqliteParameter(name, value);
#else
        public static DbParameter NewParameter(string name, object value) => new SqlServerParameter { ParameterName = name, Value = value };
#endif

        // GETDATE(): the local date and time, in the text form that both providers read back as a DateTime.
        internal static string GetDate() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);

#if NETFRAMEWORK
        [SqliteFunction(Name = "GETDATE", Arguments = 0, FuncType = FunctionType.Scalar)]
        private sealed class GetDateFunction : SqliteFunction
        {
            public override object Invoke(object[] args) => GetDate();
        }
#endif

        private static readonly Regex Top = new Regex(@"\bSELECT(\s+DISTINCT)?\s+TOP\s*(?:\(\s*(\d+)\s*\)|(\d+))", RegexOptions.IgnoreCase);

        private static readonly Regex KeywordColumn = new Regex(@"(?<=\w)\.(Values)\b", RegexOptions.IgnoreCase);

        // "SELECT TOP n x ..." -> "SELECT x ... LIMIT n", the LIMIT placed where that SELECT ends.
        internal static string RewriteTop(string sql)
        {
            if (string.IsNullOrEmpty(sql))
            {
                return sql;
            }

            sql = KeywordColumn.Replace(sql, ".[$1]");

            for (var match = Top.Match(sql); match.Success; match = Top.Match(sql))
            {
                var count = match.Groups[2].Success ? match.Groups[2].Value : match.Groups[3].Value;
                var end = EndOfSelect(sql, match.Index + match.Length);
                sql = sql.Substring(0, end) + " LIMIT " + count + " " + sql.Substring(end);
                sql = sql.Substring(0, match.Index) + "SELECT" + match.Groups[1].Value + " " + sql.Substring(match.Index + match.Length);
            }

            return sql;
        }

        private static int EndOfSelect(string sql, int i)
        {
            var depth = 0;
            for (; i < sql.Length; i++)
            {
                var c = sql[i];
                if (c == '\'')
                {
                    i = sql.IndexOf('\'', i + 1);
                    if (i < 0)
                    {
                        return sql.Length;
                    }
                }
                else if (c == '(')
                {
                    depth++;
                }
                else if (c == ')' && depth-- == 0 || c == ';' && depth == 0)
                {
                    return i;
                }
            }

            return i;
        }
    }

    /// <summary>A command of the wrapped provider whose text is run after the TOP rewrite.</summary>
    internal sealed class SqlServerCommand : DbCommand
    {
        private readonly SqliteCommand _inner = new SqliteCommand();
        private SqlServerConnection _connection;
        private string _commandText = string.Empty;

        public SqlServerCommand(SqlServerConnection connection)
        {
            DbConnection = connection;
        }

        public override string CommandText
        {
            get => _commandText;
            set
            {
                _commandText = value ?? string.Empty;
                _inner.CommandText = SqlServerConnection.RewriteTop(_commandText);
            }
        }

        public override int CommandTimeout { get => _inner.CommandTimeout; set => _inner.CommandTimeout = value; }
        public override CommandType CommandType { get => _inner.CommandType; set => _inner.CommandType = value; }
        public override bool DesignTimeVisible { get => _inner.DesignTimeVisible; set => _inner.DesignTimeVisible = value; }
        public override UpdateRowSource UpdatedRowSource { get => _inner.UpdatedRowSource; set => _inner.UpdatedRowSource = value; }

        protected override DbConnection DbConnection
        {
            get => _connection;
            set
            {
                _connection = (SqlServerConnection)value;
                _inner.Connection = _connection?.Inner;
            }
        }

        protected override DbParameterCollection DbParameterCollection => _inner.Parameters;

        protected override DbTransaction DbTransaction
        {
            get => _inner.Transaction;
            set => _inner.Transaction = (SqliteTransaction)value;
        }

        public override void Cancel() => _inner.Cancel();
#if NETFRAMEWORK
        protected override DbParameter CreateDbParameter() => _inner.CreateParameter();
#else
        protected override DbParameter CreateDbParameter() => new SqlServerParameter();
#endif
        public override int ExecuteNonQuery() => _inner.ExecuteNonQuery();
        public override void Prepare() => _inner.Prepare();

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => new SqlServerDataReader(_inner.ExecuteReader(behavior));

        public override object ExecuteScalar()
        {
            using (var reader = ExecuteReader())
            {
                return reader.Read() && reader.FieldCount > 0 ? reader.GetValue(0) : null;
            }
        }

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
