/*
 * Asks for a seller's addresses, limited to one or more listed address types.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    public class MerchantAddressListRequest
    {
        public long channel_seller_id { get; set; }

        /// <summary>
        /// MerchantSelfdestory：退货 SellerPickup：退件地址信息
        /// </summary>
        public string[] address_types { get; set; }
    }
}
