/*
 * Retrieves orders from the marketplace API and turns each JSON order into a WishOrder.
 * GetALLFulfillOrder and GetALLOrder build the same paged query (offset, limit, an optional since
 * time and the access token). They differ only in the endpoint they call, check the reply with
 * Helper.CheckIsSuccess, and map each element's "Order" object through SetOrder. RetrieveAnOrder
 * fetches a single order by id using a bare access token. SetOrder is the mapping they all share:
 * it copies scalar fields, rounds money to three decimals, converts two timestamps to local time,
 * and fills the receiver address from "ShippingDetail".
 */
using Langs = MS.Wish.WishLangs;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Specialized;
using System.Linq;
using static MS.Wish.WishOrderModel;

namespace MS.Wish
{
    /// <summary>
    /// Wish订单API
    /// </summary>
    public static class OrderAPI
    {

        /// <summary>
        /// 获取配送已确认的订单
        /// </summary>
        /// <param name="StartTime">起始时间</param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="shop"></param>
        /// <returns></returns>
        public static WishOrder[] GetALLFulfillOrder(DateTime? StartTime, int pageIndex, int pageSize, ShopInfoModel shop)
        {
            // Without a token, the method throws the localized re-authorization message and does
            // not call the API.
            if (String.IsNullOrWhiteSpace(shop.ShopToken))
            {

                throw new Exception(Langs.WishRefreshAuthorization);
            }
            NameValueCollection nameValue = new NameValueCollection();
            // pageIndex is 1-based: pageIndex 3 with pageSize 50 sends start=100 and limit=50.
            nameValue.Add("start", ((pageIndex - 1) * pageSize).ToString());
            nameValue.Add("limit", pageSize.ToString());
            // A null DateTime? turns into an empty string, so "since" is sent only when StartTime
            // has a value.
            if (!String.IsNullOrWhiteSpace(StartTime.ToString()))
            {
                // The time is converted to UTC and formatted with no offset, so 08:00 local in a
                // UTC+8 zone is sent as 00:00.
                nameValue.Add("since", Convert.ToDateTime(StartTime).ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss"));
            }
            nameValue.Add("access_token", shop.ShopToken);
 
            JObject orderJsonStr = JObject.Parse(Helper.DownloadString(Helper.GetAllFulfill, nameValue, shop));
            JToken token;
            // The method returns null, not an empty array, when the success check fails or "data"
            // is missing or empty.
            if (Helper.CheckIsSuccess(orderJsonStr,shop) && orderJsonStr.TryGetValue("data", out token) &&token!=null && token.HasValues)
            {
                // "data" is parsed again from its string form, so it must be a JSON array, or
                // JArray.Parse throws.
                JArray jarrayorder = JArray.Parse(orderJsonStr["data"].ToString());
                WishOrder[] order_ = new WishOrder[jarrayorder.Count];

                for (int i = 0; i < order_.Count(); i++)
                {
                    order_[i] = new WishOrder();

                    // Each array element wraps the actual order under the key "Order".
                    JToken order = jarrayorder[i].Value<JToken>("Order");

                    order_[i]=SetOrder(order);
                }
                return order_;
            }
            return null;
        }

        /// <summary>
        /// Works the same way as GetALLOrder's fulfilled-order counterpart above, with the same
        /// paging, since and token rules, but calls the Helper.GetAllOrder endpoint.
        /// </summary>
        public static WishOrder[] GetALLOrder(DateTime? StartTime, int pageIndex, int pageSize, ShopInfoModel shop)
        {
            if (String.IsNullOrWhiteSpace(shop.ShopToken))
            {

                throw new Exception(Langs.WishRefreshAuthorization);
            }
            NameValueCollection nameValue = new NameValueCollection();
            // An offset of (pageIndex - 1) * pageSize, so page 1 starts at 0.
            nameValue.Add("start", ((pageIndex - 1) * pageSize).ToString());
            nameValue.Add("limit", pageSize.ToString());
            if (!String.IsNullOrWhiteSpace(StartTime.ToString()))
            {

                nameValue.Add("since", Convert.ToDateTime(StartTime).ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss"));
            }

            nameValue.Add("access_token", shop.ShopToken);
            JObject orderJsonStr = JObject.Parse(Helper.DownloadString(Helper.GetAllOrder, nameValue, shop));
            JToken token;
            // A failed check or an empty "data" gives null, just as in GetALLFulfillOrder.
            if (Helper.CheckIsSuccess(orderJsonStr, shop) && orderJsonStr.TryGetValue("data", out token) && token!=null && token.HasValues)
            {
                JArray jarrayorder = JArray.Parse(orderJsonStr["data"].ToString());
                WishOrder[] order_ = new WishOrder[jarrayorder.Count];

                for (int i = 0; i < order_.Count(); i++)
                {
                    order_[i] = new WishOrder();

                    JToken order = jarrayorder[i].Value<JToken>("Order");

                    order_[i]=SetOrder(order);
                }
                return order_;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// 获取某个订单详情
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="accessToken"></param>
        /// <returns></returns>
        public static WishOrder RetrieveAnOrder(string orderId, string accessToken)
        {
            // A blank token throws before any request is sent.
            if (string.IsNullOrWhiteSpace(accessToken))
                throw new Exception("AccessToken为空");
            NameValueCollection nameValue = new NameValueCollection();
            nameValue.Add("id", orderId);
            // Requests the original shipping detail together with the order.
            nameValue.Add("show_original_shipping_detail", "True");
            nameValue.Add("access_token", accessToken);

            // The temporary ShopInfoModel only carries the token to Helper.DownloadString. The
            // null-conditional chain turns a missing "data" or "Order" into null, which the next
            // check reports as order not found.
            JToken order = JObject.Parse(Helper.DownloadString(Helper.GetOneOrder, nameValue, new ShopInfoModel { ShopToken = accessToken }))?.Value<JToken>("data")?.Value<JToken>("Order");
            if (order == null)
                throw new Exception("订单" + orderId + "未找到");
            return SetOrder(order);
            
        }


        /// <summary>
        /// Creates a new WishOrder from one order token, reading each field by its JSON key with
        /// Json.NET's Value&lt;T&gt;.
        /// </summary>
        private static WishOrder SetOrder(JToken order)
        {
            WishOrder order_ = new WishOrder();
            order_.is_fbw = order.Value<bool>("is_fbw");
            order_.currency_code = order.Value<string>("currency_code");
            order_.requires_delivery_confirmation = order.Value<string>("requires_delivery_confirmation");
            order_.tracking_confirmed = order.Value<string>("tracking_confirmed");
            order_.advanced_logistics = order.Value<bool>("advanced_logistics");
            order_.Color = order.Value<string>("color");
            // Money values are rounded to three decimals with Math.Round's default midpoint rule,
            // which rounds to even.
            order_.Cost = Math.Round(order.Value<double>("cost"), 3);
            order_.DaysToFulfill = order.Value<int>("days_to_fulfill");
            // ToLocalTime treats a DateTime with Unspecified kind as UTC, so a time parsed without
            // an offset is shifted into the machine's zone.
            order_.LastUpdate = order.Value<DateTime>("last_updated").ToLocalTime();
            order_.OrderID = order.Value<string>("order_id");
            order_.TransactionID = order.Value<string>("transaction_id");
            order_.ProductID = order.Value<string>("product_id");
            order_.VariantID = order.Value<string>("variant_id");
            order_.Quantity = order.Value<int>("quantity");
            order_.SKU = order.Value<string>("sku");
            order_.Size = order.Value<string>("size");
            order_.IsWishExpress = order.Value<bool>("is_wish_express");
            // Enum.Parse is case-sensitive here, so "state" must match a WishOrderOnlineState
            // member name exactly. Any other value throws ArgumentException, and a missing value
            // throws ArgumentNullException.
            order_.OnlineState = (WishOrderOnlineState)(Enum.Parse(typeof(WishOrderOnlineState), order.Value<string>("state")));

            // A blank provider or tracking number is skipped, so the WishOrder keeps its default
            // value for that property.
            if (!String.IsNullOrWhiteSpace(order.Value<string>("shipping_provider")))
            {

                order_.ShippingProvider = order.Value<string>("shipping_provider");
            }

            if (!String.IsNullOrWhiteSpace(order.Value<string>("tracking_number")))
            {

                order_.TrackingNumber = order.Value<string>("tracking_number");
            }

            // Shipped and refunded times go through Helper.IsNullOrTime and are not converted with
            // ToLocalTime, unlike last_updated and order_time.
            order_.ShippingDate = Helper.IsNullOrTime(order.Value<DateTime>("shipped_date"));
            order_.ShipNote = order.Value<string>("ship_note");
            order_.OrderTotal = Math.Round(order.Value<double>("order_total"), 3);
            order_.Price = Math.Round(order.Value<double>("price"), 3);
            order_.Shipping = Math.Round(order.Value<double>("shipping"), 3);
            order_.ShippingCost = Math.Round(order.Value<double>("shipping_cost"), 3);
            order_.ProductName = order.Value<string>("product_name");
            order_.ProductImageUrl = order.Value<string>("product_image_url");

            //需要转换时区，本地时区
            order_.OrderTime = order.Value<DateTime>("order_time").ToLocalTime();
            order_.ShippingDetails = order.Value<string>("shipping_details");
            order_.BuyerID = order.Value<string>("buyer_id");
            order_.RefundedBy = order.Value<string>("refunded_by");
            order_.RefundedReason = order.Value<string>("refunded_reason");
            order_.RefundedTime = Helper.IsNullOrTime(order.Value<DateTime>("refunded_time"));
            order_.IsCombinedOrder = order.Value<bool>("is_combined_order");

            #region 配送地址

            // The address fields are written straight into order_.Receiver, so a newly created
            // WishOrder must already have a Receiver. Each field is copied only when it is
            // non-blank.
            var receiver=order.Value<JToken>("ShippingDetail");

            if (!String.IsNullOrWhiteSpace(receiver.Value<string>("city")))
            {

                order_.Receiver.City = receiver.Value<string>("city");
            }

            if (!String.IsNullOrWhiteSpace(receiver.Value<string>("country")))
            {

                order_.Receiver.Country = receiver.Value<string>("country");
            }

            if (!String.IsNullOrWhiteSpace(receiver.Value<string>("phone_number")))
            {

                order_.Receiver.PhoneNumber = receiver.Value<string>("phone_number");
            }

            if (!String.IsNullOrWhiteSpace(receiver.Value<string>("name")))
            {

                order_.Receiver.ReceiverName = receiver.Value<string>("name");
            }

            if (!String.IsNullOrWhiteSpace(receiver.Value<string>("state")))
            {

                order_.Receiver.State = receiver.Value<string>("state");
            }

            if (!String.IsNullOrWhiteSpace(receiver.Value<string>("street_address1")))
            {

                order_.Receiver.Street1 = receiver.Value<string>("street_address1");
            }

            if (!String.IsNullOrWhiteSpace(receiver.Value<string>("street_address2")))
            {

                order_.Receiver.Street2 = receiver.Value<string>("street_address2");
            }

            if (!String.IsNullOrWhiteSpace(receiver.Value<string>("zipcode")))
            {

                order_.Receiver.ZipCode = receiver.Value<string>("zipcode");
            }
            #endregion

            // Each call returns a new WishOrder and does not change the JSON token it reads.
            return order_;


        }
    }
}
