/*
 * Reads columns of the current row by name, each method handing the name and a fallback to
 * SqliteHelper.GetValue, which does the lookup and conversion. Because they take a string name,
 * these extensions sit beside IDataRecord's own index-based GetString, GetInt32 and the rest, and
 * a call with a string resolves to them. GetInt64, GetBoolean, GetDouble and GetDateTime come in
 * two forms. The form without a default returns a nullable, so a null column can be told apart
 * from a stored value. The form with a default returns that default instead.
 */
using System;
using System.Data;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// Reads a column of the current row by name, with a default for a missing or null value.
    /// </summary>
    public static class DataReaderExt
    {
        /// <summary>
        /// T is inferred only from defaultValue, so a call that leaves the default out must name T
        /// explicitly.
        /// </summary>
        public static T GetValue<T>(this IDataRecord reader, string name, T defaultValue = default(T))
        {
            return SqliteHelper.GetValue(reader, name, defaultValue);
        }

        public static string GetString(this IDataRecord reader, string name, string defaultValue = null)
        {
            return SqliteHelper.GetValue(reader, name, defaultValue);
        }

        /// <summary>
        /// There is no nullable form, so GetInt32(reader, "x") gives 0 for a missing or null column
        /// unless another default is passed.
        /// </summary>
        public static int GetInt32(this IDataRecord reader, string name, int defaultValue = 0)
        {
            return SqliteHelper.GetValue(reader, name, defaultValue);
        }

        public static long GetInt64(this IDataRecord reader, string name, long defaultValue)
        {
            return SqliteHelper.GetValue(reader, name, defaultValue);
        }

        /// <summary>
        /// Null for a missing or null column.
        /// </summary>
        public static long? GetInt64(this IDataRecord reader, string name)
        {
            return SqliteHelper.GetValue<long?>(reader, name, null);
        }

        /// <summary>
        /// Null for a missing or null column.
        /// </summary>
        public static bool? GetBoolean(this IDataRecord reader, string name)
        {
            return SqliteHelper.GetValue<bool?>(reader, name, null);
        }

        public static bool GetBoolean(this IDataRecord reader, string name, bool defaultValue)
        {
            return SqliteHelper.GetValue(reader, name, defaultValue);
        }

        public static byte GetByte(this IDataRecord reader, string name, byte defaultValue = 0)
        {
            return SqliteHelper.GetValue(reader, name, defaultValue);
        }

        /// <summary>
        /// Null for a missing or null column.
        /// </summary>
        public static double? GetDouble(this IDataRecord reader, string name)
        {
            return SqliteHelper.GetValue<double?>(reader, name, null);
        }

        public static double GetDouble(this IDataRecord reader, string name, double defaultValue)
        {
            return SqliteHelper.GetValue(reader, name, defaultValue);
        }

        public static decimal GetDecimal(this IDataRecord reader, string name, decimal defaultValue = 0)
        {
            return SqliteHelper.GetValue(reader, name, defaultValue);
        }

        /// <summary>
        /// Null for a missing or null column.
        /// </summary>
        public static DateTime? GetDateTime(this IDataRecord reader, string name)
        {
            return SqliteHelper.GetValue<DateTime?>(reader, name, null);
        }

        public static DateTime GetDateTime(this IDataRecord reader, string name, DateTime defaultValue)
        {
            return SqliteHelper.GetValue(reader, name, defaultValue);
        }

        public static Guid GetGuid(this IDataRecord reader, string name, Guid defaultValue = default(Guid))
        {
            // The raw value is fetched as object and its stored form picks the conversion. A Guid
            // is returned as is. A byte array goes through the Guid byte constructor, which throws
            // unless it holds 16 bytes. Anything else is parsed from its text.
            var text = SqliteHelper.GetValue<object>(reader, name, null);
            if (text == null)
                return defaultValue;
            if (text is Guid)
                return (Guid)text;
            if (text is byte[])
                return new Guid((byte[])text);
            Guid value;
            // Text that does not parse, such as "abc", yields defaultValue rather than an
            // exception.
            return Guid.TryParse(text.ToString(), out value) ? value : defaultValue;
        }
    }
}
