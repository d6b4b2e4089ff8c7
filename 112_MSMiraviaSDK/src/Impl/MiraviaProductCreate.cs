/*
 * Creates a product for the authorized account. It fills a zero seller id or a blank channel from
 * the account, then posts channel_seller_id, channel and the fastJSON-serialized product as
 * separate parameters, and returns the new product's id info.
 */
using FastJSON;
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos;
using MS.Miravia.SDK.Dtos.Response;
using MS.Miravia.SDK.Interface;
using MS.Miravia.SDK.Product;

namespace MS.Miravia.SDK.Impl
{
    /// <summary>
    ///  商品上传-创建API
    /// </summary>
    public class MiraviaProductCreate : MiraviaServiceBase, IMiraviaProductCreate
    {
        public MiraviaProductCreate(MiraviaAccountInfo accountInfo) : base(accountInfo)
        {
        }

        public MiraviaResponse<MiraviaProductIdInfo> CreateOnlineProduct(MiraviaProductPostInfo productPostInfo)
        {
            //获取可选参数
            productPostInfo.channel_seller_id = GetChannelSellerId(productPostInfo.channel_seller_id);
            productPostInfo.channel = GetChannel(productPostInfo.channel);

            var fac = new ApiUtils("arise.product.create", _accountInfo.AccessToken);
            // LogInfo runs before any parameter is added. With no explicit null check, a null
            // productPostInfo throws at its first property read above.
            fac.LogInfo();
            fac.AddApiParameter("channel_seller_id", productPostInfo.channel_seller_id.ToString());
            fac.AddApiParameter("product", JsonConvert(productPostInfo.product));
            fac.AddApiParameter("channel", productPostInfo.channel);
            return fac.Post<MiraviaProductIdInfo>();
        }
    }
}
