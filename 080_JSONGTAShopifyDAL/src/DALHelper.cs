/*
 * Static helpers for the shops' SQLite databases: a write lock per shop name, a query runner that
 * fills a DataSet, and a one-time schema setup. Both static collections live for the whole process
 * and are only ever added to.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Threading;

namespace JSON.GTA.Shopify.DAL
{
    public class DALHelper
    {
        private static readonly Dictionary<string, AutoResetEvent> DBLock = new Dictionary<string, AutoResetEvent>();
        private static readonly HashSet<string> Prepared = new HashSet<string>();

        /// <summary>
        /// One write lock per shop name, created signalled so the first writer passes.
        /// </summary>
        public static AutoResetEvent GetCurrentDBLock(string shopName)
        {
            lock (DBLock)
            {
                // A null shop name shares the lock of the empty name.
                if (!DBLock.ContainsKey(shopName ?? string.Empty))
                {
                    // An AutoResetEvent lets one WaitOne through and then resets, so a writer must
                    // call Set afterwards or the next writer blocks.
                    DBLock.Add(shopName ?? string.Empty, new AutoResetEvent(true));
                }
                return DBLock[shopName ?? string.Empty];
            }
        }

        public static DataSet GetDataSet(string sql, SQLiteCommand command, SQLiteParameter[] param, CommandType type)
        {
            command.CommandText = sql;
            command.CommandType = type;
            // A null param array leaves the command's earlier parameters in place.
            if (param != null)
            {
                command.Parameters.Clear();
                command.Parameters.AddRange(param);
            }
            DataSet ds = new DataSet();
            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(command))
            {
                // Fill adds one DataTable for each result set the command returns.
                adapter.Fill(ds);
            }
            return ds;
        }

        /// <summary>
        /// Creates the database's folder and the product tables (Schema.sql) once per database.
        /// </summary>
        public static void EnsureSchema(string connectionString)
        {
            // One lock covers all databases, so the setups of different shops run one after
            // another.
            lock (Prepared)
            {
                // Keyed by the exact text of the connection string.
                if (Prepared.Contains(connectionString))
                {
                    return;
                }
                string folder = Path.GetDirectoryName(new SQLiteConnectionStringBuilder(connectionString).DataSource);
                if (!string.IsNullOrEmpty(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                string script;
                // The embedded resource must be named exactly Schema.sql.
                using (var reader = new StreamReader(typeof(DALHelper).Assembly.GetManifestResourceStream("Schema.sql")))
                {
                    script = reader.ReadToEnd();
                }
                using (SQLiteConnection connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand(script, connection))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
                // Added only after the script has run, so a failed setup is tried again on the
                // next call.
                Prepared.Add(connectionString);
            }
        }
    }
}
