/*
 * Wraps SQLiteCommand execution in static helpers and converts reader columns to typed values.
 * Overloads taking a connection string open a connection of their own and close it before
 * returning. Overloads taking a connection or transaction run on the caller's connection, which
 * PrepareCommand opens when needed and which they leave open. Every execution path goes through
 * PrepareCommand, and all but ExecuteReader clear the command's parameters afterwards. The
 * GetValue family turns a named column into a typed value with a default for missing or NULL
 * columns. ToSqlParamterValue and ToSqlValue turn values into parameter values or SQL literals.
 */
using System;
using System.Data;
using System.Globalization;
using System.Data.SQLite;

namespace JSON.GTA.Ali.DAL
{
    public abstract class SqliteHelper
    {
        /// <summary>
        /// The connection is not opened here but by PrepareCommand, and finally closes it even when
        /// the statement throws. Returns the affected row count.
        /// </summary>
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
                        // Detaches the caller's SQLiteParameter objects from the command before it
                        // is disposed.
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

        /// <summary>
        /// Leaves the connection open after running, so several statements can share it; the caller
        /// closes it.
        /// </summary>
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

        /// <summary>
        /// The command runs on the transaction's own connection and is enlisted in it, so its
        /// change commits or rolls back with the caller's transaction, as SaveAllSizeChart uses it.
        /// </summary>
        public static int ExecuteNonQuery(SQLiteTransaction trans, CommandType cmdType, string cmdText, params SQLiteParameter[] commandParameters)
        {
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                PrepareCommand(cmd, trans.Connection, trans, cmdType, cmdText, commandParameters);
                int val = cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                return val;
            }
        }

        /// <summary>
        /// Opens a fresh connection, fills a DataSet with one table per result set and closes the
        /// connection in finally. The DataSet is disconnected, so it stays readable afterwards.
        /// </summary>
        public static DataSet ExecuteDataSet(string connectionString, CommandType cmdType, string cmdText, params SQLiteParameter[] commandParameters)
        {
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

        /// <summary>
        /// Same fill on the caller's connection, which stays open.
        /// </summary>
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
        /// Like ExecuteDataSet, but fills a single DataTable from the first result set.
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
        /// The reader is returned still open on the caller's connection. The caller must dispose it
        /// and keep the connection open until reading ends; parameters are not cleared here.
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

        /// <summary>
        /// Returns the first column of the first row, or null when the query yields no rows.
        /// </summary>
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

        /// <summary>
        /// Enlisted in the caller's transaction like the ExecuteNonQuery overload above.
        /// </summary>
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

        public static object ToSqlParamterValue(object value)
        {
            // ADO.NET sends a parameter as SQL NULL only when its value is DBNull.Value, so null
            // is mapped to it; any other value passes through unchanged.
            return value ?? DBNull.Value;
        }

        public static object ToSqlParamterValue<T>(T? value) where T : struct
        {
            // For a nullable struct, (int?)null gives DBNull.Value and (int?)5 gives a boxed 5.
            return value.HasValue ? (object)value.Value : DBNull.Value;
        }

        /// <summary>
        /// The value as an SQL literal for statements built as text: NULL, or quoted with its quotes doubled.
        /// </summary>
        public static string ToSqlValue(object value)
        {
            // Other values become their invariant-culture text in single quotes with inner quotes
            // doubled. O'Brien becomes 'O''Brien', and 12.5 becomes '12.5' whatever the thread
            // culture, so numbers are quoted too.
            if (value == null || value == DBNull.Value)
                return "NULL";
            return "'" + Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''") + "'";
        }

        /// <summary>
        /// The column's value converted to T, or defaultValue when the column is missing or null.
        /// </summary>
        public static T GetValue<T>(IDataRecord reader, string name, T defaultValue = default(T))
        {
            int index;
            // GetOrdinal throws IndexOutOfRangeException for an unknown column name, which is
            // turned into the default here.
            try { index = reader.GetOrdinal(name); }
            catch (IndexOutOfRangeException) { return defaultValue; }
            if (reader.IsDBNull(index))
                return defaultValue;
            var value = reader.GetValue(index);
            // A value already of type T is returned as is, without conversion.
            if (value is T)
                return (T)value;
            // For a nullable T such as long?, conversion targets the underlying long.
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type.IsEnum)
                return (T)Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            if (type == typeof(bool) && value is string)
                return (T)(object)(value.ToString() == "1" || bool.Parse(value.ToString()));
            // Everything else goes through Convert.ChangeType with invariant culture, such as an
            // Int64 column read as int; a value out of range throws OverflowException.
            return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        public static string GetString(IDataRecord reader, string name, string defaultValue = null)
        {
            return GetValue(reader, name, defaultValue);
        }

        public static int GetInt(IDataRecord reader, string name, int defaultValue = 0)
        {
            return GetValue(reader, name, defaultValue);
        }

        /// <summary>
        /// Needs an explicit default; the overload without one returns null for a missing or NULL
        /// column.
        /// </summary>
        public static long GetInt64(IDataRecord reader, string name, long defaultValue)
        {
            return GetValue(reader, name, defaultValue);
        }

        /// <summary>
        /// Null for a missing or null column.
        /// </summary>
        public static long? GetInt64(IDataRecord reader, string name)
        {
            return GetValue<long?>(reader, name, null);
        }

        public static byte GetByte(IDataRecord reader, string name, byte defaultValue = 0)
        {
            return GetValue(reader, name, defaultValue);
        }

        public static double GetDouble(IDataRecord reader, string name, double defaultValue = 0)
        {
            return GetValue(reader, name, defaultValue);
        }

        /// <summary>
        /// Integer columns go through ChangeType, where any nonzero value gives true.
        /// </summary>
        public static bool GetBoolean(IDataRecord reader, string name, bool defaultValue = false)
        {
            return GetValue(reader, name, defaultValue);
        }

        /// <summary>
        /// Text dates are parsed by ChangeType with invariant culture.
        /// </summary>
        public static DateTime GetDateTime(IDataRecord reader, string name, DateTime defaultValue = default(DateTime))
        {
            return GetValue(reader, name, defaultValue);
        }

        private static void PrepareCommand(SQLiteCommand cmd, SQLiteConnection conn, SQLiteTransaction trans, CommandType cmdType, string cmdText, SQLiteParameter[] cmdParms)
        {
            // Only a connection that is not open is opened, so the caller-connection overloads
            // reuse an open one and leave it open afterwards.
            if (conn.State != System.Data.ConnectionState.Open)
                conn.Open();

            cmd.Connection = conn;
            cmd.CommandText = cmdText;

            if (trans != null)
                cmd.Transaction = trans;

            cmd.CommandType = cmdType;

            // A null parameter array adds nothing; otherwise parameters are added in array order.
            if (cmdParms != null)
            {
                foreach (SQLiteParameter parm in cmdParms)
                    cmd.Parameters.Add(parm);
            }
        }
    }
}
