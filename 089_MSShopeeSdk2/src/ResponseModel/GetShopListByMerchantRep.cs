/*
 * Models a merchant's shop list. The outer class carries its own request_id, error and message
 * fields instead of inheriting them, together with the CNSC flag, the shops and a more flag. Each
 * Shop_list entry holds a shop id, its own CNSC flag and any linked affiliate shops.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel
{
    public class GetShopListByMerchantRep {
        public string request_id { get; set; }  // 请求 Id
        public string error { get; set; }  // 错误关键字
        public string message { get; set; }  // 错误描述信息
        public bool is_cnsc { get; set; }  // true 代表在CNSC下                     false 代表在单商家账户下
        public List<Shop_list> shop_list { get; set; }
        public bool more { get; set; }  // 若值为true，表示该商家账户下还有其他关联店铺授权，需要调用/api/v2/shop/get_shops_by_partner获取           返回下一页关联店铺信息；若值为false，则该商家账户下无其他关联店铺。
    }

    /// <summary>
    /// This Shop_list is distinct from the one in the Merchant namespace, which carries only
    /// shop_id; code importing both namespaces must qualify the name.
    /// </summary>
    public class Shop_list {
        public int shop_id { get; set; }  // 店铺ID
        public bool shop_is_cnsc { get; set; } // 店铺是否是cnsc
        public List<sip_affi_shops> sip_affi_shops { get; set; } // 受权账户关联的本土店铺id
    }

    public class sip_affi_shops {
        public int affi_shop_id { get; set; }  // 本土店铺 ID
    }
}
