/*
 * Order calls against the ERP endpoint. Each method flattens its request with Conver and the core
 * token, posts it under an action name and deserializes the reply. It shares the host and tokens
 * with ShopyyTools through ShopyyToolsBase.
 */
using MS.Shopyy.Sdk.Request.Order;
using MS.Shopyy.Sdk.Response.Order;
using Newtonsoft.Json;

namespace MS.Shopyy.Sdk
{
    /// <summary>
    ///https://help.shopyy.com/%E5%BC%80%E5%8F%91%E8%80%85/%E5%95%86%E5%BA%97%E5%BC%80%E5%8F%91/API%20%E6%96%87%E6%A1%A3(ERP)
    /// </summary>
    public class ShopyyOrder : ShopyyToolsBase
    {
        public ShopyyOrder(string domainUrl, string coreToken, string commonToken) : base(domainUrl, coreToken, commonToken)
        {

        }
        /// <summary>
        /// 获取订单列表
        /// </summary>
        public ShopyyGetOrderListRequst ShopyyGetOrderList(ShopyyGetOrderListRequest data)
        {
            var res = Common.Conver<ShopyyGetOrderListRequest>(data, CoreToken);
            // The reply is read into the Requst-named model. A null data still posts, with only
            // the token.
            return JsonConvert.DeserializeObject<ShopyyGetOrderListRequst>(Common.Post(Url1, DomainUrl, "orderList", res));
        }

        /// <summary>
        /// 订单批量发货
        /// </summary>
        public ShopyyOrderShipRequst ShopyyOrderShip(ShopyyOrderShipRequest data)
        {
            var res = Common.Conver<ShopyyOrderShipRequest>(data, CoreToken);
            return JsonConvert.DeserializeObject<ShopyyOrderShipRequst>(Common.Post(Url1, DomainUrl, "orderShip", res));
        }
    }
}
