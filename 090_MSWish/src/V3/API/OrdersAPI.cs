/*
 * Wraps the order endpoints for one access token passed to WishBase. Each method builds a relative
 * path, often with the order id embedded, and delegates to a WishBase helper that sends a GET, a
 * PUT or a query-string POST and returns a BaseResponse. RefundOrder, GetOrder,
 * UpdateShippingAddress, UpdateTracking and ShipOrUpdateTracking reject a null, empty or
 * whitespace order id before any request is sent. BulkGetStatus and RefundReasons insert their ids
 * into the path without that check.
 */
using System;
using System.Collections.Generic;
using MS.Wish.V3.Model.Request.Orders;
using MS.Wish.V3.Model.Response;
using MS.Wish.V3.Model.Response.Orders;
using MS.Wish.V3.Model.Response.Orders.Infos;

namespace MS.Wish.V3.API
{
    public class OrdersAPI : WishBase
    {
        public OrdersAPI(string accessToken) : base(accessToken) { }

        /// <summary>
        /// BulkGetRequest adds no fields, so this sends the same filters as GetOrders. They go out
        /// through PostQueryString rather than HttpGet, and the result is a BulkGetResponse.
        /// </summary>
        public BaseResponse<BulkGetResponse> BulkGet(BulkGetRequest request)
        {
            return PostQueryString<BulkGetRequest, BulkGetResponse>("orders/bulk_get", request);
        }

        /// <summary>
        /// Get a bulk report status
        /// </summary>
        /// <param name="reportId"></param>
        /// <returns></returns>
        public BaseResponse<BulkGetResponse> BulkGetStatus(string reportId)
        {
            return HttpGet<BulkGetResponse>($"orders/bulk_get/{reportId}");
        }

        /// <summary>
        /// Unlike the update methods below, orderId is not validated before it is placed in the
        /// path.
        /// </summary>
        public BaseResponse<List<string>> RefundReasons(string orderId)
        {
            return HttpGet<List<string>>($"orders/{orderId}/refund_reasons");
        }

        public BaseResponse<List<ShippingCarriersRes>> ShippingCarriers(ShippingCarriersReq req)
        {
            // The carrier query travels as request data on the GET: destination country code and
            // order type, not path segments.
            return HttpGet<ShippingCarriersReq, List<ShippingCarriersRes>>("orders/shipping_carriers", req);
        }

        public BaseResponse<OrderInfo> RefundOrder(string orderId, RefundRequest request)
        {
            // IsNullOrWhiteSpace means a string such as " " also throws, and the exception type is
            // ArgumentNullException even when the value is blank rather than null.
            if (string.IsNullOrWhiteSpace(orderId))
            {
                throw new ArgumentNullException(nameof(orderId));
            }
            return HttpPut<RefundRequest, OrderInfo>($"orders/{orderId}/refund", request, true);
        }

        /// <summary>
        /// get a order
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public BaseResponse<OrderInfo> GetOrder(string orderId)
        {
            if (string.IsNullOrWhiteSpace(orderId))
            {
                throw new ArgumentNullException(nameof(orderId));
            }
            // For example, orderId "abc" requests orders/abc and parses the body as a single
            // OrderInfo.
            return HttpGet<OrderInfo>($"orders/{orderId}");
        }

        /// <summary>
        /// Get orders by filter
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public BaseResponse<OrderInfo[]> GetOrders(GetOrdersRequest request)
        {
            // Filters from GetOrdersRequest go as request data on the GET to orders; the result is
            // parsed as an array of OrderInfo.
            return HttpGet<GetOrdersRequest, OrderInfo[]>("orders", request);
        }

        /// <summary>
        /// Update an order's shipping address
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseResponse<OrderInfo> UpdateShippingAddress(string orderId, UpdateShippingAddressReq req)
        {
            if (string.IsNullOrWhiteSpace(orderId))
            {
                throw new ArgumentNullException(nameof(orderId));
            }
            return HttpPut<UpdateShippingAddressReq, OrderInfo>($"orders/{orderId}/address", req, true);
        }

        /// <summary>
        /// Update an order's tracking info (Does not mark order as fulfilled)
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseResponse<OrderInfo> UpdateTracking(string orderId, UpdateTrackingReq req)
        {
            if (string.IsNullOrWhiteSpace(orderId))
            {
                throw new ArgumentNullException(nameof(orderId));
            }
            // The path is orders/{orderId} itself, while ShipOrUpdateTracking uses
            // orders/{orderId}/tracking and UpdateShippingAddress uses orders/{orderId}/address,
            // so each request type belongs to its own endpoint.
            return HttpPut<UpdateTrackingReq, OrderInfo>($"orders/{orderId}", req, true);
        }

        /// <summary>
        /// Create or update an order's tracking number
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseResponse<OrderInfo> ShipOrUpdateTracking(string orderId, ShipOrUpdateTrackingReq req)
        {
            if (string.IsNullOrWhiteSpace(orderId))
            {
                throw new ArgumentNullException(nameof(orderId));
            }
            return HttpPut<ShipOrUpdateTrackingReq, OrderInfo>($"orders/{orderId}/tracking", req, true);
        }
    }
}
