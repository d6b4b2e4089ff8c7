/*
 * Address-based request that adds user info, locale, client and remark, under camelCase JSON keys,
 * to the members BigBagAddress declares.
 */
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Request
{
    /// <summary>
    /// 根据用户地址信息获取距离其最近的CP点位信息集合
    /// </summary>
    public class GetAddressInformaitonReq : BigBagAddress
    {
        [JsonProperty("userInfo")]
        public BigBagUserInfo UserInfo { get; set; }

        [JsonProperty("locale")]
        public string Locale { get; set; }

        [JsonProperty("client")]
        public string Client { get; set; }

        [JsonProperty("remark")]
        public string Remark { get; set; }
    }
}
