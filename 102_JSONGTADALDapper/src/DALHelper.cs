/*
 * Hands out one shared AutoResetEvent for each shop id and one for each connection string. Each
 * event is created on first request, so every caller asking for the same key gets the same gate
 * and can run its database work one at a time. Each dictionary has its own guard object, which
 * makes the check-then-add step atomic.
 */
using System.Collections.Generic;
using System.Threading;

namespace JSON.GTA.DAL.Dapper
{
    public class DALHelper
    {
        /// <summary>
        /// 锁对象
        /// </summary>
        public static object DBLockGuard = new object();

        /// <summary>
        /// 连接字符串的锁
        /// </summary>
        public static object objConnectionString = new object();

        /// <summary>
        /// shopId对应对应数据库锁
        /// </summary>
        public static Dictionary<long, AutoResetEvent> DBLock = new Dictionary<long, AutoResetEvent>();

        /// <summary>
        /// 连接字符串和数据库锁
        /// </summary>
        public static Dictionary<string, AutoResetEvent> ConnectionStrDBLock = new Dictionary<string, AutoResetEvent>();

        /// <summary>
        /// 通过shopId获取数据库锁
        /// </summary>
        public static AutoResetEvent GetCurrentDBLock(long shopId)
        {
            lock (DBLockGuard)
            {
                if (!DBLock.ContainsKey(shopId))
                {
                    // Starting signaled lets the first WaitOne pass at once; the event then resets
                    // itself, so each Set lets exactly one waiter through.
                    DBLock.Add(shopId, new AutoResetEvent(true));
                }

                // This class only adds entries, so repeated calls with the same shopId keep
                // returning the same event.
                return DBLock[shopId];
            }
        }

        /// <summary>
        /// 通过连接字符串获取数据库锁
        /// </summary>
        public static AutoResetEvent GetCurrentDBLock(string connection)
        {
            lock (objConnectionString)
            {
                // Keys are compared as exact strings, so two differently written strings that
                // point to the same database get separate locks.
                if (!ConnectionStrDBLock.ContainsKey(connection))
                {
                    ConnectionStrDBLock.Add(connection, new AutoResetEvent(true));
                }

                return ConnectionStrDBLock[connection];
            }
        }
    }
}
