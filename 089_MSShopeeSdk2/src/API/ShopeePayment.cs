/*
 * Reads the escrow details of one order from the shop's payment endpoint, sending the order number
 * as the `order_sn` query parameter.
 */
using MS.Shopee.Sdk2.ResponseModel;
using MS.Shopee.Sdk2.ResponseModel.Payment;

namespace MS.Shopee.Sdk2.API
{
    /// <summary>
    /// 支付
    /// </summary>
    public class ShopeePayment : ShopeeBase
    {
        public ShopeePayment(long shopId, string accessToken) : base(shopId, accessToken)
        {
        }
        /// <summary>
        /// 获取托管明细
        /// </summary>
        /// <returns></returns>
        public BaseResponseModel<GetEscrowDetailResponse> GetEscrowDetail(string orderSn)
        {
            var req = new
            {
                order_sn = orderSn,
            };

            return Get<GetEscrowDetailResponse>("/api/v2/payment/get_escrow_detail", req);
        }
    }
}
