/*
 * Wraps a DbConnection so that every member passes straight through to the inner connection,
 * except that the commands it creates are wrapped. The wrapping command, just before each
 * execution, renames the command's parameters to the spelling their names have in the SQL text,
 * then runs the inner command.
 */
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;

namespace JSON.GTA.DAL.Dapper
{
    /// <summary>
    /// A SQLite connection whose commands match parameter names to the SQL text without regard to
    /// case (@Onlineid takes the value named OnlineId), as the SQL of the data layers expects; the
    /// SQLite library itself matches them exactly.
    /// </summary>
    public class ParameterNameConnection : DbConnection
    {
        /// <summary>
        /// Owned by this wrapper: disposing the wrapper disposes it too.
        /// </summary>
        private readonly DbConnection _inner;

        public ParameterNameConnection(DbConnection inner)
        {
            _inner = inner;
        }

        public override string ConnectionString { get => _inner.ConnectionString; set => _inner.ConnectionString = value; }
        public override string Database => _inner.Database;
        public override string DataSource => _inner.DataSource;
        public override string ServerVersion => _inner.ServerVersion;
        public override ConnectionState State => _inner.State;
        public override void ChangeDatabase(string databaseName) => _inner.ChangeDatabase(databaseName);
        public override void Close() => _inner.Close();
        public override void Open() => _inner.Open();
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => _inner.BeginTransaction(isolationLevel);
        /// <summary>
        /// Only commands created through this wrapper get the renaming; commands made on the inner
        /// connection directly do not.
        /// </summary>
        protected override DbCommand CreateDbCommand() => new Command(_inner.CreateCommand());

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _inner.Dispose();
            base.Dispose(disposing);
        }

        private class Command : DbCommand
        {
            private readonly DbCommand _inner;

            public Command(DbCommand inner)
            {
                _inner = inner;
            }

            public override string CommandText { get => _inner.CommandText; set => _inner.CommandText = value; }
            public override int CommandTimeout { get => _inner.CommandTimeout; set => _inner.CommandTimeout = value; }
            public override CommandType CommandType { get => _inner.CommandType; set => _inner.CommandType = value; }
            public override bool DesignTimeVisible { get => _inner.DesignTimeVisible; set => _inner.DesignTimeVisible = value; }
            public override UpdateRowSource UpdatedRowSource { get => _inner.UpdatedRowSource; set => _inner.UpdatedRowSource = value; }
            /// <summary>
            /// Setting the connection is ignored, and reading it gives the inner connection, not
            /// this wrapper.
            /// </summary>
            protected override DbConnection DbConnection { get => _inner.Connection; set { } }
            /// <summary>
            /// Parameters added through the wrapper land in the inner command's collection, which
            /// Named then edits in place.
            /// </summary>
            protected override DbParameterCollection DbParameterCollection => _inner.Parameters;
            protected override DbTransaction DbTransaction { get => _inner.Transaction; set => _inner.Transaction = value; }
            public override void Cancel() => _inner.Cancel();
            public override void Prepare() => _inner.Prepare();
            protected override DbParameter CreateDbParameter() => _inner.CreateParameter();
            /// <summary>
            /// Each execution path renames first and then runs the inner command.
            /// </summary>
            public override int ExecuteNonQuery() => Named().ExecuteNonQuery();
            public override object ExecuteScalar() => Named().ExecuteScalar();
            protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => Named().ExecuteReader(behavior);

            /// <summary>
            /// Gives each parameter the spelling its name has in the SQL text.
            /// </summary>
            private DbCommand Named()
            {
                // Collects each word after @, : or $ once; e.g. "where Onlineid=@Onlineid" gives
                // "Onlineid", and null text gives no names, so nothing is renamed.
                var names = Regex.Matches(CommandText ?? "", @"[@:$](\w+)").Cast<Match>().Select(m => m.Groups[1].Value).Distinct().ToList();
                foreach (DbParameter parameter in _inner.Parameters)
                {
                    // The prefix is stripped only to compare, so "@OnlineId" is compared as
                    // "OnlineId".
                    var name = parameter.ParameterName.TrimStart('@', ':', '$');
                    var spelt = names.FirstOrDefault(n => string.Equals(n, name, System.StringComparison.OrdinalIgnoreCase));
                    // A match is renamed to the bare spelling from the text, e.g. "@OnlineId"
                    // becomes "Onlineid"; if no name matches, or the spelling is already the same,
                    // the parameter is left alone, and when two SQL names differ only by case the
                    // first one found wins.
                    if (spelt != null && spelt != name)
                        parameter.ParameterName = spelt;
                }
                // The renaming changes the inner command's own parameters, so it stays in place
                // for later executions.
                return _inner;
            }
        }
    }
}
