using System.Data;
using System.Data.SQLite;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// Static helpers only; abstract so it is never instantiated. Overloads taking a connection
    /// string open and close their own connection. Overloads taking a connection or transaction
    /// leave that connection open and owned by the caller.
    /// </summary>
    public abstract class SqliteHelper
    {
        public static int ExecuteNonQuery(string connectionString, CommandType cmdType, string cmdText, params SQLiteParameter[] commandParameters)
        {
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                try
                {
                    using (SQLiteCommand cmd = new SQLiteCommand())
                    {
                        PrepareCommand(cmd, conn, null, cmdType, cmdText, commandParameters);
                        int val = cmd.ExecuteNonQuery();
                        // Clearing detaches the caller's parameter objects from this command
                        // before it is disposed.
                        cmd.Parameters.Clear();
                        return val;
                    }
                }
                finally
                {
                    // The connection was opened inside PrepareCommand because a new connection
                    // starts closed.
                    conn.Close();
                }
            }
        }

        public static int ExecuteNonQuery(SQLiteConnection connection, CommandType cmdType, string cmdText, params SQLiteParameter[] commandParameters)
        {
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                PrepareCommand(cmd, connection, null, cmdType, cmdText, commandParameters);
                int val = cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                return val;
            }
        }

        public static int ExecuteNonQuery(SQLiteTransaction trans, CommandType cmdType, string cmdText, params SQLiteParameter[] commandParameters)
        {
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                // Runs on the transaction's connection; committing or rolling back stays with the
                // caller.
                PrepareCommand(cmd, trans.Connection, trans, cmdType, cmdText, commandParameters);
                int val = cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                return val;
            }
        }

        public static DataSet ExecuteDataSet(string connectionString, CommandType cmdType, string cmdText, params SQLiteParameter[] commandParameters)
        {
            // Opened before try and closed in finally whether the fill succeeds or throws.
            SQLiteConnection conn = new SQLiteConnection(connectionString);
            conn.Open();
            try
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    PrepareCommand(cmd, conn, null, cmdType, cmdText, commandParameters);
                    DataSet ds = new DataSet();
                    using (SQLiteDataAdapter da = new SQLiteDataAdapter())
                    {
                        da.SelectCommand = cmd;
                        // Fill adds one DataTable per result set, so a single select lands in
                        // Tables[0].
                        da.Fill(ds);
                        cmd.Parameters.Clear();
                        return ds;
                    }
                }
            }
            finally
            {
                conn.Close();
            }
        }

        public static DataSet ExecuteDataSet(SQLiteConnection connection, CommandType cmdType, string cmdText, params SQLiteParameter[] commandParameters)
        {
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                PrepareCommand(cmd, connection, null, cmdType, cmdText, commandParameters);
                DataSet ds = new DataSet();
                using (SQLiteDataAdapter da = new SQLiteDataAdapter())
                {
                    da.SelectCommand = cmd;
                    da.Fill(ds);
                    cmd.Parameters.Clear();
                    return ds;
                }
            }
        }

        /// <summary>
        /// Same as ExecuteDataSet but fills a single table from the first result set.
        /// </summary>
        public static DataTable ExecuteDataTable(string connectionString, CommandType cmdType, string cmdText, params SQLiteParameter[] commandParameters)
        {
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                conn.Open();
                try
                {
                    using (SQLiteCommand cmd = new SQLiteCommand())
                    {
                        PrepareCommand(cmd, conn, null, cmdType, cmdText, commandParameters);
                        DataTable dt = new DataTable();
                        using (SQLiteDataAdapter da = new SQLiteDataAdapter())
                        {
                            da.SelectCommand = cmd;
                            da.Fill(dt);
                            cmd.Parameters.Clear();
                            return dt;
                        }
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        public static DataTable ExecuteDataTable(SQLiteConnection connection, CommandType cmdType, string cmdText, params SQLiteParameter[] commandParameters)
        {
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                PrepareCommand(cmd, connection, null, cmdType, cmdText, commandParameters);
                DataTable dt = new DataTable();
                using (SQLiteDataAdapter da = new SQLiteDataAdapter())
                {
                    da.SelectCommand = cmd;
                    da.Fill(dt);
                    cmd.Parameters.Clear();
                    return dt;
                }
            }
        }

        /// <summary>
        /// The returned reader needs the connection to stay open until the caller has finished
        /// reading; closing the reader is the caller's job.
        /// </summary>
        public static SQLiteDataReader ExecuteReader(SQLiteConnection connection, CommandType cmdType, string cmdText, params SQLiteParameter[] commandParameters)
        {
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                PrepareCommand(cmd, connection, null, cmdType, cmdText, commandParameters);
                var reader = cmd.ExecuteReader();
                return reader;
            }
        }

        public static object ExecuteScalar(string connectionString, CommandType cmdType, string cmdText, params SQLiteParameter[] commandParameters)
        {
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                conn.Open();
                try
                {
                    using (SQLiteCommand cmd = new SQLiteCommand())
                    {
                        PrepareCommand(cmd, conn, null, cmdType, cmdText, commandParameters);
                        // ExecuteScalar returns the first column of the first row, or null when
                        // there is no row.
                        object val = cmd.ExecuteScalar();
                        cmd.Parameters.Clear();
                        return val;
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        public static object ExecuteScalar(SQLiteConnection connection, CommandType cmdType, string cmdText)
        {
            // Built on the connection directly; this overload takes no parameters.
            using (SQLiteCommand cmd = new SQLiteCommand(connection))
            {
                cmd.CommandText = cmdText;
                object val = cmd.ExecuteScalar();
                cmd.Parameters.Clear();
                return val;
            }
        }

        public static object ExecuteScalar(SQLiteConnection connection, CommandType cmdType, string cmdText, params SQLiteParameter[] commandParameters)
        {
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                PrepareCommand(cmd, connection, null, cmdType, cmdText, commandParameters);
                object val = cmd.ExecuteScalar();
                cmd.Parameters.Clear();
                return val;
            }
        }

        public static object ExecuteScalar(SQLiteTransaction trans, CommandType cmdType, string cmdText, params SQLiteParameter[] commandParameters)
        {
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                PrepareCommand(cmd, trans.Connection, trans, cmdType, cmdText, commandParameters);
                object val = cmd.ExecuteScalar();
                cmd.Parameters.Clear();
                return val;
            }
        }

        private static void PrepareCommand(SQLiteCommand cmd, SQLiteConnection conn, SQLiteTransaction trans, CommandType cmdType, string cmdText, SQLiteParameter[] cmdParms)
        {
            // An already-open connection is used as is; a closed one is opened here and, with the
            // connection-taking overloads, stays open after the call.
            if (conn.State != System.Data.ConnectionState.Open)
                conn.Open();

            cmd.Connection = conn;
            cmd.CommandText = cmdText;

            if (trans != null)
                cmd.Transaction = trans;

            cmd.CommandType = cmdType;

            if (cmdParms != null)
            {
                // Parameters are added as the caller's own objects, not copies.
                foreach (SQLiteParameter parm in cmdParms)
                    cmd.Parameters.Add(parm);
            }
        }
    }
}
