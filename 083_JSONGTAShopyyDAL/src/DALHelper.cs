/*
 * Shared SQLite plumbing for the Shopyy data layer, built on two static collections that each
 * guard themselves with a lock. GetCurrentDBLock hands out one AutoResetEvent per shop name for
 * callers to serialise writes. GetDataSet fills a DataSet from a caller-owned command.
 * EnsureSchema runs an embedded creation script once per connection string.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Threading;

namespace JSON.GTA.Shopyy.DAL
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
                // A null shop name maps to the empty-string key, so every unnamed caller shares
                // one lock.
                if (!DBLock.ContainsKey(shopName ?? string.Empty))
                {
                    // Created signalled: the first WaitOne passes and resets it, so each writer
                    // must call Set afterwards or the next writer blocks.
                    DBLock.Add(shopName ?? string.Empty, new AutoResetEvent(true));
                }
                return DBLock[shopName ?? string.Empty];
            }
        }

        /// <summary>
        /// Runs sql on the command (with param, when given, in place of its parameters) and
        /// returns every result set.
        /// </summary>
        public static DataSet GetDataSet(string sql, SQLiteCommand command, SQLiteParameter[] param, CommandType type = CommandType.Text)
        {
            command.CommandText = sql;
            command.CommandType = type;
            if (param != null)
            {
                // Parameters left from an earlier use of the same command are cleared; when param
                // is null, the command's current parameters are used as they are.
                command.Parameters.Clear();
                command.Parameters.AddRange(param);
            }
            DataSet ds = new DataSet();
            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(command))
            {
                adapter.Fill(ds);
            }
            return ds;
        }

        /// <summary>
        /// Creates the database's folder and the tables of the embedded script once per database.
        /// </summary>
        public static void EnsureSchema(string connectionString, string script)
        {
            // The lock is held while the script runs, so two threads cannot both create one
            // database's tables.
            lock (Prepared)
            {
                if (Prepared.Contains(connectionString))
                {
                    return;
                }
                string folder = Path.GetDirectoryName(new SQLiteConnectionStringBuilder(connectionString).DataSource);
                // A bare file name gives an empty folder, and nothing is created.
                if (!string.IsNullOrEmpty(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                using (var reader = new StreamReader(typeof(DALHelper).Assembly.GetManifestResourceStream(script)))
                using (SQLiteConnection connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand(reader.ReadToEnd(), connection))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
                // Recorded only after the script succeeds, so a failed run is retried on the next
                // call.
                Prepared.Add(connectionString);
            }
        }
    }
}
