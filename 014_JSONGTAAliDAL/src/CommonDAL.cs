/*
 * Gives the DAL classes shared helpers: quoting of text for SQL literals, and one AutoResetEvent
 * per shop name that serialises database writes for that shop.
 */
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Threading;

namespace JSON.GTA.Ali.DAL
{
    public class CommonDAL
    {
        /// <summary>
        /// 用户数据库锁字典
        /// </summary>
        public static Dictionary<string, AutoResetEvent> DBLock = new Dictionary<string, AutoResetEvent>();

        /// <summary>
        /// All reads and writes of the DBLock dictionary go through this object, inside
        /// GetCurrentDBLock.
        /// </summary>
        public static Object DBLockGuard = new Object();

        /// <summary>
        /// 替换字符
        /// </summary>
        public static string ReplaceString(string str)
        {
            // Single quotes are doubled so the text can sit inside a SQL string literal, e.g.
            // O'Neil becomes O''Neil; null or empty gives an empty string.
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }
            return str.Replace("'", "''");
        }

        /// <summary>
        /// sql语句字符串值封装
        /// </summary>
        public static string GetSqlString(string val)
        {
            // Null, empty or whitespace-only values become the bare keyword NULL; anything else is
            // quoted with inner quotes doubled, so a'b becomes 'a''b'.
            if (string.IsNullOrWhiteSpace(val))
            {
                return "NULL";
            }
            return '\'' + val.Replace("'", "''") + '\'';
        }

        /// <summary>
        /// 获取当前用户数据库操作锁
        /// </summary>
        /// <returns></returns>
        public static AutoResetEvent GetCurrentDBLock(string shopName)
        {
            lock (DBLockGuard)
            {
                // The event for a new shop name is created signalled, so the first WaitOne returns
                // at once and later callers wait until Set is called.
                if (!DBLock.ContainsKey(shopName))
                {
                    DBLock.Add(shopName, new AutoResetEvent(true));
                }
                return DBLock[shopName];
            }
        }
    }

}
