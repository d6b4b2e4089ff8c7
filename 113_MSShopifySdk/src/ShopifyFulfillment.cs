/*
 * Wraps Shopify's fulfillment, location, variant and inventory-level REST endpoints for one shop.
 * Each method builds a path under the store's API URL and hands it to the Get or Post helper of
 * the ShopifySuper base class. Some checks run before any request is sent: a null request, a blank
 * tracking number and an order id below 1 each return a response object holding the error message.
 */
using System.Linq;
using MS.Shopify.Sdk.Model;
using Newtonsoft.Json;
using MS.Shopify.Sdk.Request.Fulfillment;
using MS.Shopify.Sdk.Response.Fulfillment;
using MS.Shopify.Sdk.Response;

namespace MS.Shopify.Sdk
{
    /// <summary>
    /// https://shopify.dev/docs/admin-api/rest/reference/shipping-and-fulfillment/fulfillment?api%5Bversion%5D=2024-01#post-orders-order-id-fulfillments
    /// </summary>
    public class ShopifyFulfillment : ShopifySuper
    {
        public ShopifyFulfillment(string storeDomain, string accessToken)
            : base(storeDomain, accessToken) { }
        /// <summary>
        /// FulfillmentCreateV2 提交物流号
        /// </summary>
        /// <param name="request">请求对象</param>
        /// <returns>再FulfillmentV2中的Id属性不为NULL，表示成功</returns>
        public CreateFulfillmentsResponse CreateFulfillments(CreateFulfillmentsRequest request)
        {
            if (request == null)
            {
                // A failed check returns a response built from a message, and nothing is sent.
                return new CreateFulfillmentsResponse("请求对象不能为Null");
            }
            if (string.IsNullOrEmpty(request.TrackingInfo?.Number))
            {
                // The tracking number is the only field checked; TrackingInfo being null counts as
                // empty.
                return new CreateFulfillmentsResponse("物流单号不能为空");
            }

            //切换成后台API：https://shopify.dev/docs/api/admin-rest/2023-01/resources/fulfillment#resource-object
            request.NotifyCustomer = request.NotifyCustomer != null ? request.NotifyCustomer : true;
            // NotifyCustomer defaults to true only when it is null, so an explicit false is kept.
            var url = _storeApiUrl + "fulfillments.json";
            // The request is nested under a fulfillment key, as the endpoint expects the object at
            // that root.
            return Post<CreateFulfillmentsResponse>(url, new { fulfillment = request});
        }

        /// <summary>
        /// 聯系不用
        /// </summary>
        /// <returns></returns>
        public LocationResponseModel GetLocations()
        {
            var url = _storeApiUrl + "locations.json";
            return Get<LocationResponseModel>(url);
        }


        /// <summary>
        /// 通过变体Id获取Variant数据
        /// </summary>
        /// <param name="variantId">Shopify 变体Id</param>
        /// <returns></returns>
        public VariantResponseModel GetVariant(long variantId)
        {
            //检查地址是否正确
            var url = string.Format("{0}variants/{1}.json", _storeApiUrl, variantId);
            return Get<VariantResponseModel>(url);
        }

        /// <summary>
        /// 获取单个订单是否有货
        /// </summary>
        /// <param name="orderId">Shopify 订单Id</param>
        /// <returns></returns>
        public FulfillmentListResponseModel GetFulfillment(long orderId)
        {
            if (orderId < 1)
            {
                // Ids of 0 or below are rejected before any call is made.
                return new FulfillmentListResponseModel("订单Id不能小于1");
            }
            //检查地址是否正确
            var url = _storeApiUrl + string.Format("orders/{0}/fulfillments.json", orderId);
            return Get<FulfillmentListResponseModel>(url);
        }

        /// <summary>
        /// 获取商品各个仓库的库存
        /// </summary>
        /// <param name="inventoryItemIds"></param>
        /// <returns></returns>
        public InventoryLevelResponseModel GetInventoryLevels(params long[] inventoryItemIds)
        {
            //检查地址是否正确
            var url = _storeApiUrl + "inventory_levels.json?inventory_item_ids=" + string.Join(",", inventoryItemIds);
            // The ids are joined with commas, so ids 11 and 12 give inventory_item_ids=11,12; with
            // no ids the parameter is left empty.
            return Get<InventoryLevelResponseModel>(url);
        }


        /// <summary>
        /// 目前2021.10 Shopifyz只用了这个
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="fulfillmentId"></param>
        /// <returns></returns>
        public FulfillmentResponseModel FulfillmentComplete(long orderId, long fulfillmentId)
        {
            //检查地址是否正确
            var url = $"{_storeApiUrl}orders/{orderId}/fulfillments/{fulfillmentId}/complete.json";
            // Completing a fulfillment sends no body; the order and fulfillment ids in the path
            // are enough.
            return Post<FulfillmentResponseModel>(url, null);
        }

    }
}
