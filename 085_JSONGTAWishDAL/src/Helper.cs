/*
 * Builds SQLite connections and runs simple commands for the DAL classes. Connections come either
 * from the shop's own per-type database entries or from shared DatabaseInfo connection strings.
 * None of them is opened here, so callers must open and dispose them. GetDataSet and AddParameter
 * let one command be reused by resetting its text and parameters.
 */
using JSON.GTA.Entity;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace JSON.GTA.Wish.DAL
{
    public static class Helper
    {
        /// <summary>
        /// Uses the shop's main database entry, unlike CreateProductConnection, which reads the
        /// product entry of the same shop.
        /// </summary>
        public static SQLiteConnection CreateConnection(OnlineShop currendShop)
        {
            string connectionString = currendShop.Databases[DatabaseType.main].ConnectionString;
            SQLiteConnection conn = new SQLiteConnection(connectionString);
            return conn;
        }

        public static SQLiteConnection CreateProductAttrConnection()
        {
            SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.WsAttributeDB.ConnectionString);
            return conn;
        }

        public static SQLiteConnection CreateProductConnection(OnlineShop currentShop)
        {
            string connectionString = currentShop.Databases[DatabaseType.product].ConnectionString;
            SQLiteConnection conn = new SQLiteConnection(connectionString);
            return conn;
        }

        public static SQLiteConnection CreateShopConnection()
        {
            SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.WSShopDB.ConnectionString);
            return conn;
        }

        public static SQLiteConnection CreateShopDeclareConnection()
        {
            SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.WSDeclareDB.ConnectionString);
            return conn;
        }

        /// <summary>
        /// Fills a new DataSet through an adapter whose select command is the caller's command, so
        /// the query runs on whatever connection that command already holds.
        /// </summary>
        public static DataSet GetDataSet(string sql, SQLiteCommand command, SQLiteParameter[] param = null, CommandType type = CommandType.Text)
        {
            command.CommandText = sql;
            command.CommandType = type;
            // When param is null the existing parameters are kept, so a reused command still
            // carries whatever it was given last.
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

        public static void AddParameter(this SQLiteCommand command, SQLiteParameter[] param)
        {
            // Clears the parameters even when param is null, so the command ends up with exactly
            // the given parameters or with none.
            command.Parameters.Clear();
            if (param != null)
            {
                foreach (var item in param)
                {
                    command.Parameters.Add(item);
                }
            }
        }
    }
}
