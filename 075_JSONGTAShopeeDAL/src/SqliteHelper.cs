using System;
using System.Data;

namespace JSON.GTA.Shopee.DAL
{
    /// <summary>
    /// Reading helpers for SQLite query results.
    /// </summary>
    public static class SqliteHelper
    {
        /// <summary>
        /// The column's text; NULL gives null.
        /// </summary>
        public static string GetString(IDataRecord reader, string column)
        {
            var value = reader[column];
            return value == DBNull.Value ? null : Convert.ToString(value);
        }
    }
}
