using System;
using System.Data.SQLite;

namespace JSON.GTA.Arise.DAL
{
    /// <summary>
    /// Reads a column of the current row by name; a NULL column gives the type's default.
    /// </summary>
    public static class SqliteHelper
    {
        public static long GetInt64(SQLiteDataReader reader, string name)
        {
            var value = reader[name];
            return value == null || value is DBNull ? 0L : Convert.ToInt64(value);
        }

        public static string GetString(SQLiteDataReader reader, string name)
        {
            var value = reader[name];
            return value == null || value is DBNull ? null : Convert.ToString(value);
        }
    }
}
