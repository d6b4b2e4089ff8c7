/*
 * Caches one API wrapper per shop and wrapper type in a static dictionary, creating it on the
 * first request by passing the shop to the type's constructor.
 */
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;

namespace JSON.GTA.TikTok.API
{
    /// <summary>
    /// Api工厂
    /// 一个店铺只能创建一个Api
    /// </summary>
    public class ApiFactory
    {
        //string : 店铺标识（shopId+apiType）， object : T
        private static readonly Dictionary<string, object> Dict =
            new Dictionary<string, object>();
        /// <summary>
        /// 获取TT对应的api接口
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="shop"></param>
        /// <returns></returns>
        public static T GetApi<T>(OnlineShop shop) where T : class
        {
            // The lock makes the lookup and the insert one step, so concurrent callers for the
            // same shop share one instance.
            lock (Dict)
            {
                T api = null;
                // ShopId 42 with CategoryApi gives "42-CategoryApi"; later shop objects with that
                // ShopId get the cached wrapper back.
                var key = string.Format("{0}-{1}", shop.ShopId, typeof(T).Name);
                object cachedApi;
                if (!Dict.TryGetValue(key, out cachedApi))
                {
                    api = Activator.CreateInstance(typeof(T), new object[] { shop }) as T;
                    Dict[key] = api;
                }
                else
                {
                    api = cachedApi as T;
                }

                return api;
            }

        }
    }
}
