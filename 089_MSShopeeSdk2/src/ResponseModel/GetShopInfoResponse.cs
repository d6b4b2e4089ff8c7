using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel
{
    /// <summary>
    /// Image reference returned with the shop info. Property names are kept in snake_case so
    /// Newtonsoft.Json binds them straight to the reply's keys; renaming one silently leaves it at
    /// its default.
    /// </summary>
    public class ImageInfo
    {
        public string image_id { get; set; }
        public string image_url { get; set; }
    }

    /// <summary>
    /// Shop details reply. Error fields come from BaseResponseDto, so check them before reading
    /// these values.
    /// </summary>
    public class GetShopInfoResponse : BaseResponseDto
    {
        public string shop_name { get; set; }  // (字符串) 店铺名称
        public string region { get; set; }  // (字符串) 支持下单的区域，若无可下单区域为空数组
        public string status { get; set; }  // (字符串) 店铺状态，            ACTIVE，            FROZEN，            BLOCKED,            NORMAL,            BANNED
        public List<Sip_affi_shopsItem> sip_affi_shops { get; set; } // 跨境店相关信息
        public bool is_cb { get; set; }
        public bool is_cnsc { get; set; }  // true 代表在CNSC下                     false 代表在单商家账户下
        /// <summary>
        /// Epoch seconds in an int. This works until 2038; past that, a larger value would not fit.
        /// </summary>
        public int auth_time { get; set; }  // (Epoch Seconds时间戳) 店铺授权时间，请参见epoch seconds tools
        public int expire_time { get; set; }  // (Epoch Seconds时间戳) 店铺授权到期时间，请参见epoch seconds tools
    }
    /// <summary>
    /// One cross-border affiliate shop linked to this shop.
    /// </summary>
    public class Sip_affi_shopsItem
    {
        public int affi_shop_id { get; set; }  // 跨境合作店铺id
        public string region { get; set; }  // 跨境合作店铺区域，            目前包括：MY，SG，ID
    }
}
