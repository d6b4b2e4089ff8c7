/*
 * Holds shared SQLite helpers: a per-shop AutoResetEvent registry guarded by one lock object, a
 * query helper that fills a DataSet through a command the caller owns and disposes, and a one-time
 * schema setup keyed by connection string plus script. Schema setup creates the database file's
 * folder before opening the connection, so opening does not fail on a missing directory.
 */
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Data.SQLite;
using System.Threading;

namespace JSON.GTA.Jumia.DAL
{
    public class DALHelper
    {
        /// <summary>
        /// Every read and insert on DBLock goes through this lock, since Dictionary does not
        /// support concurrent writers.
        /// </summary>
        public static object DBLockGuard = new object();
        /// <summary>
        /// 并发锁
        /// </summary>
        public static Dictionary<string, AutoResetEvent> DBLock = new Dictionary<string, AutoResetEvent>();
        /// <summary>
        /// 获取某一个店铺对应的数据库锁
        /// </summary>
        public static AutoResetEvent GetCurrentDBLock(string shopName)
        {
            lock (DBLockGuard)
            {
                if (!DBLock.ContainsKey(shopName))
                {
                    // The event starts signaled, so the first WaitOne on a new shop's event passes
                    // at once and resets it; later calls with the same name get this same object.
                    DBLock.Add(shopName, new AutoResetEvent(true));
                }
                return DBLock[shopName];
            }
        }
        /// <summary>
        /// 获取一个dataset
        /// </summary>
        public static DataSet GetDataSet(string sql, SQLiteCommand command, SQLiteParameter[] param = null, CommandType type = CommandType.Text)
        {
            command.CommandText = sql;
            command.CommandType = type;
            DataSet ds = new DataSet();
            // When param is null, any parameters already on the command are kept rather than
            // cleared.
            if (param != null)
            {
                command.Parameters.Clear();
                command.Parameters.AddRange(param);
            }
            SQLiteDataAdapter SDA = new SQLiteDataAdapter(); //创建适配器对象
            SDA.SelectCommand = command; //为适配器添加查询的命令
            SDA.Fill(ds); //执行命令
            return ds;
        }
    
        private static readonly HashSet<string> Prepared = new HashSet<string>();

        /// <summary>
        /// Creates the database's folder and the given tables once per database.
        /// </summary>
        public static void EnsureSchema(string connectionString, string script)
        {
            lock (Prepared)
            {
                // HashSet.Add returns false for a key already present, so a repeated pair returns
                // early. The key is added before the script runs, so a script that throws is not
                // run again for that pair.
                if (!Prepared.Add(connectionString + script))
                {
                    return;
                }
                // For a data source such as "data\shop.db" the folder is "data"; a bare file name
                // gives an empty folder, and nothing is created.
                string folder = Path.GetDirectoryName(new SQLiteConnectionStringBuilder(connectionString).DataSource);
                if (!string.IsNullOrEmpty(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                using (SQLiteConnection connection = new SQLiteConnection(connectionString))
                using (SQLiteCommand cmd = new SQLiteCommand(script, connection))
                {
                    connection.Open();
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
