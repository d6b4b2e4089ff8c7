/*
 * Merchant profile with its own request_id, a CNSC flag, the currency, and auth and expiry times
 * as int.
 */
namespace MS.Shopee.Sdk2.ResponseModel
{
    public class GetMerchantInfoRes
    {
        public string merchant_name { get; set; }
        public bool is_cnsc { get; set; }
        public string request_id { get; set; }
        public int auth_time { get; set; }
        public int expire_time { get; set; }
        public string merchant_currency { get; set; }
    }
}
