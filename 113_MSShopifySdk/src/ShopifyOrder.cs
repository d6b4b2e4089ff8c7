/*
 * Reads orders for one shop: filtered lists, counts and single orders. The list and count methods
 * build a query string from a PullOrderRequestModel in the same way, with time filters converted
 * by GetAtlantic. The list method then fetches each line item's product to fill in its image URL.
 * Single-product and count calls go through NetworkRequest.Get using the shop's token.
 */
using System;
using Newtonsoft.Json;
using System.Linq;
using MS.Shopify.Sdk.Request;
using MS.Shopify.Sdk.Response;

namespace MS.Shopify.Sdk
{
    public class ShopifyOrder : ShopifySuper
    {
        public ShopifyOrder(string storeDomain, string accessToken=null)
            : base(storeDomain, accessToken) { }

        public PullOrderResponseDto GetOrderList(PullOrderRequestModel data)
        {
            var resultStr = _storeApiUrl + "orders.json";
            if (data != null)
            {
                // Every filter is appended with a leading ampersand, and the later Replace turns
                // the first one into the separator. For example, ids 1 and 2 with limit 50 give
                // orders.json?&ids=1,2&limit=50, which becomes orders.json?ids=1,2&limit=50.
                resultStr += "?";
                if (data.ids?.Count() > 0)
                {
                    resultStr = resultStr + "&ids=" + string.Join(",", data.ids);
                }

                // A limit of 0 or less leaves the limit parameter out.
                if (data.limit > 0)
                {
                    resultStr = resultStr + "&limit=" + data.limit;
                }
                // GetAtlantic returns null for an unset date, and appending null adds nothing.
                resultStr += GetAtlantic("created_at_max", data.created_at_max);
                resultStr += GetAtlantic("created_at_min", data.created_at_min);
                resultStr += GetAtlantic("updated_at_max", data.updated_at_max);
                resultStr += GetAtlantic("updated_at_min", data.updated_at_min);

                if (!string.IsNullOrWhiteSpace(data.status))
                {
                    resultStr = resultStr + "&status=" + data.status;
                }
                if (!string.IsNullOrWhiteSpace(data.fulfillment_status))
                {
                    resultStr = resultStr + "&fulfillment_status=" + data.fulfillment_status;
                }
                if (!string.IsNullOrWhiteSpace(data.financial_status))
                {
                    resultStr = resultStr + "&financial_status=" + data.financial_status;
                }

                var list = Get<PullOrderResponseDto>(resultStr.Replace("?&", "?"));
                //获取商品SKU图片
                if (list != null && list.orders != null)
                {
                    foreach (var order in list.orders)
                    {
                        foreach (var item in order.line_items)
                        {
                            // One extra product request is made per line item, so an order with
                            // five items costs five calls.
                            var product = JsonConvert.DeserializeObject<SingleProductResponse>(NetworkRequest.Get($"{_storeApiUrl}products/{item.product_id}.json", _accessToken));
                            // An item keeps its old productImageurl when the product or its image
                            // is missing.
                            if (product != null && product.product != null && product.product.image != null)
                            {
                                item.productImageurl = product.product.image.src;
                            }
                        }
                    }
                }

                return list;
            }
            else
            {
                // A null model is rejected instead of listing all orders.
                throw new Exception("请求数据异常,不能为空!");
            }
        }


        public OrderCountResponseModel GetCount(PullOrderRequestModel data)
        {
            // The count endpoint takes the same filters as the list, except limit.
            var resultStr = _storeApiUrl + "orders/count.json";
            if (data != null)
            {
                resultStr += "?";
                if (data.ids?.Count() > 0)
                {
                    resultStr = resultStr + "&ids=" + string.Join(",", data.ids);
                }
                resultStr += GetAtlantic("created_at_max", data.created_at_max);
                resultStr += GetAtlantic("created_at_min", data.created_at_min);
                resultStr += GetAtlantic("updated_at_max", data.updated_at_max);
                resultStr += GetAtlantic("updated_at_min", data.updated_at_min);

                if (!string.IsNullOrWhiteSpace(data.status))
                {
                    resultStr = resultStr + "&status=" + data.status;
                }
                if (!string.IsNullOrWhiteSpace(data.fulfillment_status))
                {
                    resultStr = resultStr + "&fulfillment_status=" + data.fulfillment_status;
                }
                if (!string.IsNullOrWhiteSpace(data.financial_status))
                {
                    resultStr = resultStr + "&financial_status=" + data.financial_status;
                }
                return JsonConvert.DeserializeObject<OrderCountResponseModel>(NetworkRequest.Get(resultStr.Replace("?&", "?"), _accessToken));
            }
            else
            {
                throw new Exception("请求数据异常,不能为空!");
            }
        }

        public OrderResponseModel GetOrder(long orderId)
        {
            return JsonConvert.DeserializeObject<OrderResponseModel>(NetworkRequest.Get($"{_storeApiUrl}orders/{orderId}.json", _accessToken));
        }

        private string GetAtlantic(string filed, DateTime? date)
        {
            // A missing field name, null or DateTime.MinValue means the filter is unset.
            if (date == null || date == DateTime.MinValue || string.IsNullOrWhiteSpace(filed))
            {
                return null;
            }
            //解決時區問題
            TimeZoneInfo TzInfo = TimeZoneInfo.FindSystemTimeZoneById("Atlantic Standard Time");
            // A date of unspecified kind is read as local time and shifted to -04:00, so 12:00 on
            // a UTC+8 machine becomes 00:00-04:00.
            DateTimeOffset AST2 = TimeZoneInfo.ConvertTime(new DateTimeOffset(date.Value), TzInfo);
            // The round-trip format keeps the offset, so Shopify receives an unambiguous moment.
            return "&" + filed + "=" + AST2.ToString("o");
        }
    }
}
