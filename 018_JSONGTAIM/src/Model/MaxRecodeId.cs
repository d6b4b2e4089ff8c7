/*
 * Pairs a platform with the largest message Id pulled for it.
 */
using JSON.GTA.API.Contract;

namespace JSON.GTA.IM.Model
{
    /// <summary>
    /// 各平台已拉取消息的最大Id
    /// </summary>
    public class MaxRecodeId
    {
        public ShopType PlatformType { get; set; }
        public long MaxId { get; set; }
    }
}
