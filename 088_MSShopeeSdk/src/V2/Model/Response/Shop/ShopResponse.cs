/*
 * Shop details reply. Json.NET fills these properties by matching the snake_case names to JSON
 * keys and leaves absent ones at their defaults.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk.V2.Model.Response.Shop
{
    public class ShopResponse: BaseResponse
    {
        public string shop_name { set; get; }
        public string region { set; get; }
        public string status { set; get; }

        /// <summary>
        /// Null when the reply has no such list.
        /// </summary>
        public List<SipAffiShopsItem> sip_affi_shops { set; get; }
        public bool is_cb { set; get; }
        public bool is_cnsc { set; get; }
        public long auth_time { set; get; }
        public long expire_time { set; get; }
    }
    public class SipAffiShopsItem
    {
        public int affi_shop_id { set; get; }
        public string region { set; get; }
    }
}
