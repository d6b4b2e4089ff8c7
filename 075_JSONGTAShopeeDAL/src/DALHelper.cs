/*
 * Shared helpers for the SQLite data layer: one AutoResetEvent per shop name that callers can wait
 * on to take turns on that shop's database, and a routine that runs a query on a caller's command
 * and returns the filled DataSet.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Threading;

namespace JSON.GTA.Shopee.DAL
{
    public class DALHelper
    {
        public static object DBLockGuard = new object();
        public static Dictionary<string, AutoResetEvent> DBLock = new Dictionary<string, AutoResetEvent>();
        /// <summary>
        /// The guard lock makes the lookup and the insert one step, so concurrent first calls for a
        /// shop get the same event; it starts signaled, so the first WaitOne passes at once.
        /// </summary>
        public static AutoResetEvent GetCurrentDBLock(string shopName)
        {
            lock (DBLockGuard)
            {
                if (!DBLock.ContainsKey(shopName))
                {
                    DBLock.Add(shopName, new AutoResetEvent(true));
                }
                return DBLock[shopName];
            }
        }

        public static DataSet GetDataSet(string sql, SQLiteCommand command, SQLiteParameter[] param, CommandType type = CommandType.Text)
        {
            command.CommandText = sql;
            command.CommandType = type;
            // A null param keeps whatever parameters the command already holds; otherwise they are
            // replaced.
            if (param != null)
            {
                command.Parameters.Clear();
                command.Parameters.AddRange(param);
            }
            DataSet ds = new DataSet();
            SQLiteDataAdapter SQLiteDataAdapter1 = new SQLiteDataAdapter();
            SQLiteDataAdapter1.SelectCommand = command;
            SQLiteDataAdapter1.Fill(ds);
            return ds;
        }


    }
}
