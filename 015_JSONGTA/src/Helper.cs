using System;
using System.Data;
using System.Data.SQLite;

namespace JSON.GTA
{
    /// <summary>
    /// SQLite helpers of the DAL classes.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// A null value becomes DBNull, so it can be a command parameter's value.
        /// </summary>
        public static object ToSqlParamterValue(this object value)
        {
            return value ?? DBNull.Value;
        }

        /// <summary>
        /// Runs the statements and returns one table per result set.
        /// </summary>
        public static DataSet GetDataSet(string sql, SQLiteCommand command, SQLiteParameter[] param, CommandType type)
        {
            command.CommandText = sql;
            command.CommandType = type;
            if (param != null)
            {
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
    }
}
