/*
 * Holds the server's cache timing in minutes: how often the sweep runs, and how long a silent
 * client stays listed.
 */
namespace JSON.Libraries.Socket.Core.Common
{
    public class ServerCacheConfig
    {
        public ServerCacheConfig(int cleanInterval, int cacheTime)
        {
            CleanInterval = cleanInterval;
            CacheTime = cacheTime;
            // Non-positive inputs fall back to defaults, e.g. (0, -5) becomes CleanInterval 10 and
            // CacheTime 30.
            if (cleanInterval <= 0)
            {
                CleanInterval = 10;
            }
            if (cacheTime <= 0)
            {
                CacheTime = 30;
            }
        }

        /// <summary>
        ///  清理缓存时间间隔 单位分钟
        /// </summary>
        public int CleanInterval { get; set; }
        /// <summary>
        /// 缓存时间
        /// </summary>
        public int CacheTime { get; set; }
    }
}
