/*
 * One shop as the message centre keeps it: ids, name, platform, site and access token.
 */
using System;
using JSON.GTA.API.Contract;

namespace JSON.GTA.IM.Model
{
    /// <summary>
    /// 消息中心的店铺(由服务器的 ShopInfo 转换而来)
    /// </summary>
    public class ImShopInfo
    {
        public int ShopId { get; set; }
        public string ShopIdentity { get; set; }
        public string ShopName { get; set; }
        public ShopType ShopPlatform { get; set; }
        public string ShopSite { get; set; }
        public string AccessToken { get; set; }
        /// <summary>
        /// ExpiresTime is nullable, so a token may carry no expiry.
        /// </summary>
        public DateTime? ExpiresTime { get; set; }
    }
}
