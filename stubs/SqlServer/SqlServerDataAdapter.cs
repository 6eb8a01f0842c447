// Part of the SQL Server stand-in (see SqlServerConnection.cs): a DbDataAdapter and a DbCommandBuilder
// over the stand-in's commands, as SqlDataAdapter / SqlCommandBuilder are used with SQL Server
// (neither wrapped SQLite provider has one that takes these commands).
using System;
using System.Data;
using System.Data.Common;

namespace SqlServerStandIn
{
    public sealed class SqlServerDataAdapter : DbDataAdapter
    {
        public SqlServerDataAdapter()
        {
        }

        public SqlServerDataAdapter(DbCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public event EventHandler<RowUpdatingEventArgs> RowUpdating;

        protected override void OnRowUpdating(RowUpdatingEventArgs value) => RowUpdating?.Invoke(this, value);
    }

    public sealed class SqlServerCommandBuilder : DbCommandBuilder
    {
        public SqlServerCommandBuilder()
        {
            QuotePrefix = "[";
            QuoteSuffix = "]";
        }

        public SqlServerCommandBuilder(SqlServerDataAdapter adapter) : this()
        {
            DataAdapter = adapter;
        }

        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
        {
        }

        protected override string GetParameterName(int parameterOrdinal) => "@p" + parameterOrdinal;
        protected override string GetParameterName(string parameterName) => "@" + parameterName;
        protected override string GetParameterPlaceholder(int parameterOrdinal) => "@p" + parameterOrdinal;

        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
            if (adapter == DataAdapter)
            {
                ((SqlServerDataAdapter)adapter).RowUpdating -= Handler;
            }
            else
            {
                ((SqlServerDataAdapter)adapter).RowUpdating += Handler;
            }
        }

        private void Handler(object sender, RowUpdatingEventArgs e) => RowUpdatingHandler(e);
    }
}
