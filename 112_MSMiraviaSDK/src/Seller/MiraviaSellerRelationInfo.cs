/*
 * Links a seller id to a channel seller id, with that channel's name, currency, shop name and
 * business type.
 */
namespace MS.Miravia.SDK.Seller
{
    public class MiraviaSellerRelationInfo
    {
        public long channel_seller_id { get; set; }
        public long seller_id { get; set; }
        public string channel_currency { get; set; }
        public string channel { get; set; }
        public string channel_shop_name { get; set; }
        public string business_type { get; set; }
    }
}
