using System;
using System.Data;

namespace JSON.GTA
{
    /// <summary>
    /// Every reader here except GetValue indexes the row directly, so an unknown column name throws
    /// ArgumentException.
    /// </summary>
    public static class DataTableExt
    {
        public static int? ToInt32(this DataRow row, string name)
        {
            var cellValue = row[name];

            if (!IsNullOrEmpty(cellValue))
            {
                return cellValue.ToInt32();
            }

            return null;
        }

        public static int ToInt32(this DataRow row, string name, int defaultValue)
        {
            var cellValue = row[name];

            if (!IsNullOrEmpty(cellValue))
            {
                return cellValue.ToInt32(defaultValue);
            }

            return defaultValue;
        }

        public static long? ToInt64(this DataRow row, string name)
        {
            var cellValue = row[name];

            if (!IsNullOrEmpty(cellValue))
            {
                return cellValue.ToInt64();
            }

            return null;
        }

        public static long ToInt64(this DataRow row, string name, long defaultValue)
        {
            var cellValue = row[name];

            if (!IsNullOrEmpty(cellValue))
            {
                return cellValue.ToInt64(defaultValue);
            }

            return defaultValue;
        }

        public static DateTime? ToDateTime(this DataRow row, string name)
        {
            var cellValue = row[name];

            if (!IsNullOrEmpty(cellValue))
            {
                return cellValue.ToDateTime();
            }

            return null;
        }

        public static double? ToDouble(this DataRow row, string name)
        {
            var cellValue = row[name];

            if (!IsNullOrEmpty(cellValue))
            {
                return cellValue.ToDouble();
            }

            return null;
        }
        public static bool ToBoolean(this DataRow row, string name,bool defaultValue)
        {
            var cellValue = row[name];

            if (!IsNullOrEmpty(cellValue))
            {
                return cellValue.ToBoolean(defaultValue);
            }

            return defaultValue;
        }
        public static byte? ToByte(this DataRow row, string name)
        {
            var cellValue = row[name];

            if (!IsNullOrEmpty(cellValue))
            {
                return cellValue.ToByte();
            }

            return null;
        }
          
        /// <summary>
        /// Any failure returns null instead of throwing. This includes an unknown column and a
        /// value Convert.ChangeType cannot turn into T. The conversion uses the current culture.
        /// </summary>
        public static T? GetValue<T>(this DataRow dr, string name) where T : struct
        {
            object cellValue = null;
            try
            {
                cellValue = dr[name];

                if (cellValue == DBNull.Value)
                {
                    return null;
                }

                if (cellValue is T)
                {
                    return (T)cellValue;
                }
                else
                {
                    return (T)Convert.ChangeType(cellValue, typeof(T));
                }
            }
            catch
            {
                return null;
            }
        }
         
        public static T GetValue<T>(this DataRow dr, string name, T defaultValue) where T : struct
        {
            var result = dr.GetValue<T>(name);

            return result.HasValue ? result.Value : defaultValue;
        }

        /// <summary>
        /// DBNull gives null, while an empty string comes back as an empty string.
        /// </summary>
        public static string GetString(this DataRow row, string name)
        {
            var cellValue = row[name];

            if (cellValue != null && cellValue != DBNull.Value)
            {
                return cellValue.ToString();
            }

            return null;
        }

        public static string[] GetArray(this DataRow row, string name, char separator)
        {
            var cellValue = row[name];

            if (cellValue != null && cellValue != DBNull.Value)
            {
                // Empty parts are dropped, so "a,,b" with ',' gives {"a", "b"}. An empty string
                // gives an empty array rather than null.
                return cellValue.ToString().Split(new char[] { separator }, StringSplitOptions.RemoveEmptyEntries);
            }

            return null;
        }

        /// <summary>
        /// Only null and DBNull count as empty. An empty string still goes to the parser, so it
        /// becomes null or the default.
        /// </summary>
        private static bool IsNullOrEmpty(object val)
        {
            if (val == null || val == DBNull.Value)
            {
                return true;
            }

            return false;
        }
    }
}
