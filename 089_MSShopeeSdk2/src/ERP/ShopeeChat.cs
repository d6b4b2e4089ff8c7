/*
 * Wraps the seller chat message endpoint: GetMessage serializes its request model to JSON and
 * POSTs it through HttpHelper.Request to /sellerchat/get_message, returning the reply typed as
 * BaseResponseModel<GetMessageResponseModel>.
 */
using MS.Shopee.Sdk2.Enum;
using MS.Shopee.Sdk2.RequestModel;
using MS.Shopee.Sdk2.RequestModel.Chat;
using MS.Shopee.Sdk2.RequestModel.Discount;
using MS.Shopee.Sdk2.RequestModel.GlobalProduct;
using MS.Shopee.Sdk2.RequestModel.Logistics;
using MS.Shopee.Sdk2.RequestModel.Product;
using MS.Shopee.Sdk2.ResponseModel;
using MS.Shopee.Sdk2.ResponseModel.Chat;
using MS.Shopee.Sdk2.ResponseModel.Discount;
using MS.Shopee.Sdk2.ResponseModel.GlobalProduct;
using MS.Shopee.Sdk2.ResponseModel.Logistics;

namespace MS.Shopee.Sdk2.ERP
{
    public class ShopeeChat : ShopeeToolBase
    {
        /// <summary>
        /// Takes only shop and token. The base gets 0 as its third argument and true as its fourth,
        /// while the discount and global product clients pass false there.
        /// </summary>
        public ShopeeChat(long shopId, string accessToken) : base(shopId, accessToken, 0L, true)
        {

        }

        /// <summary>
        /// 获取聊天信息
        /// </summary>
        /// <param name="info">请求参数</param>
        /// <returns></returns>
        public BaseResponseModel<GetMessageResponseModel> GetMessage(GetMessageRequestModel info)
        {
            // The request model travels as a JSON body built by Common.ToJsonString, not as a
            // query string.
            return HttpHelper.Request<BaseResponseModel<GetMessageResponseModel>>("/sellerchat/get_message", Common.ToJsonString(info), RequestMethodEnum.POST);
        }
    }
}
