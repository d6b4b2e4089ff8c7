/*
 * Opens a SQLite connection and begins a transaction under a write lock the caller holds; if
 * either step fails, it sets that lock before rethrowing.
 */
using System.Data.SQLite;
using System.Threading;

namespace JSON.GTA.DAL
{
    public static class SQLiteLockExtension
    {
        /// <summary>
        /// 打开连接并开始事务；失败时释放写锁
        /// </summary>
        public static SQLiteTransaction BeginLockedTransaction(this SQLiteConnection conn, EventWaitHandle dbLock)
        {
            try
            {
                conn.Open();
                return conn.BeginTransaction();
            }
            catch
            {
                // A successful open and begin leave the handle unset for the caller.
                dbLock.Set();
                throw;
            }
        }
    }
}
