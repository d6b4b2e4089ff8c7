/*
 * Hands out one AutoResetEvent per shop id. Each event is created signaled on first request, under
 * a shared guard lock, so concurrent callers for the same shop receive the same instance.
 */
using System.Threading;
using System.Collections.Generic;

namespace JSON.GTA.Arise.DAL
{
    public class DALHelper
    {
        public static object DBLockGuard = new object();
        public static Dictionary<long, AutoResetEvent> DBLock = new Dictionary<long, AutoResetEvent>();

        public static AutoResetEvent GetCurrentDBLock(long shopId)
        {
            lock (DBLockGuard)
            {
                if (!DBLock.ContainsKey(shopId))
                {
                    DBLock.Add(shopId, new AutoResetEvent(true));
                }
                return DBLock[shopId];
            }
        }
    }
}
