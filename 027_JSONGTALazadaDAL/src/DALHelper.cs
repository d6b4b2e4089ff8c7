/*
 * Static helpers shared by the Lazada DAL classes: a per-shop lock registry, a query runner that
 * fills a DataSet through a caller's command, and a one-time schema setup that ProductCategoryDAL
 * runs on construction so the tables exist before any query.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.IO;
using System.Threading;

namespace JSON.GTA.Lazada.DAL
{
    public class DALHelper
    {
        public static object DBLockGuard = new object();
        /// <summary>
        /// One event per shop name, created signalled so the first WaitOne passes, after which each
        /// Set lets one waiter through; DBLockGuard serializes access to this dictionary.
        /// </summary>
        public static Dictionary<string, AutoResetEvent> DBLock = new Dictionary<string, AutoResetEvent>();

        public static AutoResetEvent GetCurrentDBLock(string shopName)
        {
            lock(DBLockGuard)
            {
                if (!DBLock.ContainsKey(shopName))
                {
                    DBLock.Add(shopName,new AutoResetEvent(true));
                }
                return DBLock[shopName];
            }
        }

        public static DataSet GetDataSet(string sql, SQLiteCommand command, SQLiteParameter[] param, CommandType type)
        {
            command.CommandText = sql;
            command.CommandType = type;
            // With null param the command keeps any parameters it already had; otherwise they are
            // replaced by param.
            if (param != null)
            {
                command.Parameters.Clear();
                command.Parameters.AddRange(param);
            }
            DataSet ds = new DataSet();
            SQLiteDataAdapter adapter = new SQLiteDataAdapter();
            adapter.SelectCommand = command;
            adapter.Fill(ds);
            return ds;
        }
    
        /// <summary>
        /// Connection strings whose schema script has run, compared as exact text, so two spellings
        /// of the same file each run the script once.
        /// </summary>
        private static readonly HashSet<string> Prepared = new HashSet<string>();

        /// <summary>
        /// Creates the database's folder and the Lazada tables (Schema.sql) once per database.
        /// </summary>
        public static void EnsureSchema(string connectionString)
        {
            lock (Prepared)
            {
                if (Prepared.Contains(connectionString))
                {
                    return;
                }
                string folder = Path.GetDirectoryName(new SQLiteConnectionStringBuilder(connectionString).DataSource);
                if (!string.IsNullOrEmpty(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                using (var reader = new StreamReader(typeof(DALHelper).Assembly.GetManifestResourceStream("Schema.sql")))
                using (var con = new SQLiteConnection(connectionString))
                using (var command = con.CreateCommand())
                {
                    con.Open();
                    command.CommandText = reader.ReadToEnd();
                    command.ExecuteNonQuery();
                }
                // Recorded only after the script succeeds, so a failure lets the next call try
                // again.
                Prepared.Add(connectionString);
            }
        }
    }
}
