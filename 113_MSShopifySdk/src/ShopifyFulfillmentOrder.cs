using MS.Shopify.Sdk.Request.Fulfillment;
using MS.Shopify.Sdk.Response.FulfillmentOrder;
using System;

namespace MS.Shopify.Sdk
{
    /// <summary>
    /// https://shopify.dev/docs/api/admin-rest/2024-07/resources/fulfillmentorder#get-orders-order-id-fulfillment-orders
    /// </summary>
    public class ShopifyFulfillmentOrder : ShopifySuper
    {
        public ShopifyFulfillmentOrder(string storeDomain, string accessToken)
            : base(storeDomain, accessToken) { }
        /// <summary>
        /// Retrieves a list of fulfillment orders that are assigned to a specific order.
        /// </summary>
        /// <param name="orderId">要检索的Shopify订单Id</param>
        /// <returns></returns>
        public RetrievesFulfillmentOrdersResponse RetrievesByOrderId(long orderId)
        {

            //检查地址是否正确
            var url = _storeApiUrl + string.Format("orders/{0}/fulfillment_orders.json", orderId);
            return Get<RetrievesFulfillmentOrdersResponse>(url);
        }
        /// <summary>
        /// Retrieves a specific fulfillment order by its ID.
        /// </summary>
        /// <param name="fulfillmentOrderId">要检索的Shopify的fulfiment_orders的Id</param>
        /// <returns></returns>
        public RetrievesFulfillmentOrderResponse RetrievesByFulfillmentOrderId(long fulfillmentOrderId)
        {

            //检查地址是否正确
            var url = _storeApiUrl + string.Format("fulfillment_orders/{0}.json", fulfillmentOrderId);
            return Get<RetrievesFulfillmentOrderResponse>(url);
        }
        /// <summary>
        /// You can request access to specified granular access scopes. They can be either mandatory or optional.
        /// Mandatory granular access scopes affect the normal operation of a granted app. If they're rejected or left out in your request, then the user is unable to proceed with the app installation.
        /// Optional granular access scopes won't affect the normal operation of a granted app, even if they're rejected.
        /// </summary>
        /// <param name="requestedScopes">Requested access scopes.</param>
        /// <returns>Returns the same scopes that are specified in the request.</returns>
        /// <exception cref="ArgumentNullException"></exception>
        public new object RequestGranularAccessScopes(string[] requestedScopes)
        {
            // A null or empty list is rejected before any request is sent.
            if (requestedScopes == null || requestedScopes.Length < 1)
            {
                throw new ArgumentNullException("requestedScopes");
            }

            // This uses the store host without the versioned API path, because the endpoint sits
            // outside /admin/api.
            string url = this._storeHost + "/admin/request_granular_access_scopes.json";
            return this.Post<object>(url, new
            {
                requested_scopes = requestedScopes
            });
        }

    }
}
