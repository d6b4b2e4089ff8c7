/*
 * Wraps the Lazada SDK for the chat client and turns SDK responses into the app's own session,
 * product, order and shop models. Each call builds a new SDK tool through the ApiBase helpers,
 * using the shop's access token and site. It sends one request, or a short retry loop for image
 * uploads, and then maps the result. A failure either returns null or false, or throws an
 * Exception carrying the server's message, depending on the method. Authorization has two steps.
 * GetAuthUrl or GetRefreshAuthUrl embeds a GUID as the callback state, and ShopAuth later
 * exchanges the resulting code for tokens, producing one ShopInfo per country.
 */
using JSON.GTA.Utilities;
using Ms.Lazada;
using Ms.Lazada.Sdk.Model.IMRequest;
using Ms.Lazada.Sdk.Model.IMResponse;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Threading;

namespace JSON.GTA.IM.API
{
    using global::JSON.GTA.IM.Model;
    using UploadImageResponse = Ms.Lazada.Model.Response.UploadImageResponse;

    /// <summary>
    /// Stateless apart from the app key constant, so one instance can serve every shop; the shop is
    /// passed to each method.
    /// </summary>
    public class LazadaApi : ApiBase
    {
        /// <summary>
        /// Sent as client_id in both authorization URLs, so changing it changes which Lazada app
        /// the seller authorizes.
        /// </summary>
        private const string LappappId = "YOUR_LAZADA_APP_KEY";

        /// <summary>
        /// 获取会话详情
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public SessionInfo GetSessionInfo(ImShopInfo shop, string sessionId)
        {
            // A fresh IM tool is built for this one call from the shop's token and upper-cased
            // site.
            var response = GetImTools(shop).GetSessionDetail(new GetSessionDetailRequest { session_id = sessionId });
            // An unsuccessful response yields null instead of an exception, so callers must check
            // for null.
            if (response.success)
            {
                // ShopId and SiteId come from the local shop, not the response; the three position
                // and time fields are converted from the API's raw values with ToDateTime.
                return new SessionInfo
                {
                    SelfPosition = response.data.self_position.ToDateTime(),
                    SessionId = response.data.session_id,
                    ShopId = shop.ShopId,
                    SiteId = shop.ShopSite,
                    ToPosition = response.data.to_position.ToDateTime(),
                    UnreadCount = response.data.unread_count,
                    HeadUrl = response.data.head_url,
                    Summary = response.data.summary,
                    LastMessageId = response.data.last_message_id,
                    LastMessageTime = response.data.last_message_time.ToDateTime(),
                    Title = response.data.title,
                    Tags = response.data.tags,
                    BuyerId = response.data.buyer_id.ToString()
                };
            }
            return null;
        }

        /// <summary>
        /// 设置会话已读
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="sessionId"></param>
        /// <param name="lastMessageId"></param>
        public bool SetReadSession(ImShopInfo shop, string sessionId, string lastMessageId)
        {
            // Marks the session read up to the given message; only the success flag is passed
            // back, and error details are dropped.
            var data = GetImTools(shop).ReadSession(new ReadSessionRequest { last_read_message_id = lastMessageId, session_id = sessionId });
            return data.success;
        }
        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public string SendMessage(ImShopInfo shop, SendMessage message)
        {
            // The template is sent as the numeric string of the enum value, so MessageTemplate.Img
            // becomes "3" and Item becomes "10006".
            SendMessageResponse response =
                GetImTools(shop).SendMessage(new SendMessageRequest
                {
                    height = message.Height,
                    img_url = message.ImgUrl,
                    item_id = message.ItemId,
                    order_id = message.OrderId,
                    session_id = message.SessionId,
                    template_id = ((int)message.TemplateId).ToString(),
                    txt = message.Txt,
                    width = message.Width
                });
            // Only code "0" counts as success; any other code throws with the server message
            // prefixed, so callers never receive an id for a failed send.
            if (response.code != "0")
            {
                throw new Exception("发送失败：" + response.message);
            }
            return response.data.message_id;
        }

        /// <summary>
        /// 上传图片
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="imageUrl"></param>
        /// <returns></returns>
        public string UploadImage(ImShopInfo shop, string imageUrl)
        {
            // Image uploads go through the product tool, not the IM tool.
            var tool = GetProTools(shop);
            // Counts the retries already made after a "service timeout" reply.
            int timeOut = 0;
            while (true)
            {
                // The image bytes are fetched again through GetImageBy on every attempt, whether
                // from a local file or a web download.
                var response = tool.UploadImageByte(GetImageBy(imageUrl));
                // Success is judged only by the presence of data.image; its url is returned.
                if (response?.data?.image != null)
                {
                    return response.data.image.url;
                }
                // The loop retries only when the message mentions "service timeout", and stops at
                // once for a blank or different message. Trace: failures at timeOut 0, 1 and 2
                // each sleep and increment, and the fourth failure sees timeOut 3 and breaks. That
                // makes at most four uploads and about nine seconds of waiting.
                if (string.IsNullOrWhiteSpace(response.message)||(!response.message.Contains("service timeout")) || timeOut >= 3)
                {
                    break;
                }
                else
                {
                    timeOut++;
                    // Blocks the calling thread for three seconds between attempts.
                    Thread.Sleep(3000);
                }
            }

            // Null means the upload failed for a non-timeout reason or the retries ran out.
            return null;
        }
        /// <summary>
        /// 获取授权登陆页面地址
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public string GetAuthUrl(Guid guid)
        {
            // The GUID rides in the callback's state parameter. ShopBLL later asks its backend for
            // the authorization code stored under that same GUID, so the two must match.
            string callBackUri = @"https://im-auth.example/Authorization.html?state=" + guid.ToString();
            return $"https://auth.lazada.com/oauth/authorize?response_type=code&force_auth=true&redirect_uri={callBackUri}&client_id={LappappId}";
        }

        /// <summary>
        /// Same URL as GetAuthUrl plus a country parameter, used when re-authorizing a shop on a
        /// known site.
        /// </summary>
        public string GetRefreshAuthUrl(Guid guid, string site)
        {
            string callBackUri = @"https://im-auth.example/Authorization.html?state=" + guid.ToString();
            return $"https://auth.lazada.com/oauth/authorize?response_type=code&force_auth=true&redirect_uri={callBackUri}&client_id={LappappId}&country={site}";
        }
        /// <summary>
        /// 根据授权码获取店铺信息
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public List<ShopInfo> ShopAuth(string code)
        {
            // No access token exists yet, so the tool is built with an empty token and a fixed MY
            // site. Each resulting shop takes its site from country_user_info instead.
            var response = new Ms.Lazada.API.Product.LazadaIMTools("", CountryEnum.MY).GetShopInfo(code);
            // A blank access_token is treated as a failed exchange, whatever else the response
            // holds.
            if (string.IsNullOrWhiteSpace(response.access_token))
            {
                throw new Exception("授权失败：" + response.message);
            }
            //SellerId值就是店铺Id，每个站点的SellerId都不一样
            //店铺账号就是登陆lazada店铺的账号
            string accessToken = response.access_token;
            string accountId = response.account;
            // Expiry is the current local time plus the seconds given; for example, expires_in of
            // 86400 gives one day from now. The refresh token's expiry is computed the same way.
            DateTime expiresTime = DateTime.Now.AddSeconds(response.expires_in);//accesstoken过期时间
            DateTime refreshExpiresTime = DateTime.Now.AddSeconds(response.refresh_expires_in); //refreshtoken过期时间
            string refreshToken = response.refresh_token;
            List<ShopInfo> shops = new List<ShopInfo>();
            // One ShopInfo is made per country entry. All of them share one token pair and account
            // and differ only in seller id, user id and country.
            foreach (ShopModel.Country_User_Info item in response.country_user_info)
            {
                ShopInfo shop = new ShopInfo
                {
                    AccessToken = accessToken,
                    AccountId = accountId,
                    ExpiresTime = expiresTime,
                    RefreshExpiresTime = refreshExpiresTime,
                    RefreshToken = refreshToken,
                    SellerId = item.seller_id,
                    UserId = item.user_id,
                    ShopSite = item.country,
                    ShopPlatform = PlatformType.Lazada
                };
                shops.Add(shop);
            }
            return shops;
        }

        /// <summary>
        /// 消息撤回
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="sessionId"></param>
        /// <param name="messageId"></param>
        /// <returns></returns>
        public bool MessageRecall(ImShopInfo shop, string sessionId, string messageId)
        {
            // Recall either returns true or throws; it never returns false.
            var response =
                GetImTools(shop)
                    .MessageRecall(new MessageRecallRequest
                    {
                        session_id = sessionId,
                        message_id = messageId
                    });
            if (!response.success)
            {
                // This specific server text is replaced with a friendlier message. Any other error
                // text is thrown as-is.
                if (response.err_message == "message recall fail")
                {
                    throw new Exception("当前消息不支持撤回");
                }
                else
                {
                    throw new Exception(response.err_message);
                }
            }
            return response.success;
        }

        /// <summary>
        /// 获取发布中商品
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public List<ProductInfo> GetProductList(ImShopInfo shop, int offset)
        {
            // Requests one page of at most 50 live products; callers page by advancing offset,
            // e.g. 0, 50, 100.
            var response = GetProTools(shop).GetProductInfos(new Ms.Lazada.Model.ProductModel.ProductInfo()
            {
                limit = 50,
                offset = offset,
                filter = "live"
            });
            List<ProductInfo> products = new List<Model.ProductInfo>();
            // These strings are reused across loop iterations and overwritten for each product.
            string attrs = string.Empty;
            string skus = string.Empty;
            string images = string.Empty;
            // An empty or missing product list gives an empty result rather than null.
            if (response.data != null && response.data.products.IsEmptyAndGreaterThanZero())
            {
                var models = response.data.products;

                foreach (var item in models)
                {
                    ProductInfo model = new ProductInfo();
                    // Attributes and SKUs are turned back into JSON text so they can be re-parsed
                    // as a dictionary and an array.
                    attrs = (item.attributes).ToString();
                    skus = (item.skus).ToString();
                    model.ItemId = item.item_id;

                    // The first entry of the product-level images becomes the thumbnail, when
                    // there is one.
                    images = (item.images)?.ToString();
                    if (!string.IsNullOrWhiteSpace(images))
                    {
                        JArray imgs = JArray.Parse(images);
                        if (imgs.IsEmptyAndGreaterThanZero())
                        {
                            model.ImageUrl = imgs.FirstOrDefault().ToString();
                        }
                    }
                    // Attributes are read as string pairs, and a missing "name" key leaves Name
                    // empty.
                    var attr = JsonConvert.DeserializeObject<Dictionary<string, string>>(attrs);
                    model.Name = attr.Keys.Contains("name") ? attr["name"] : string.Empty;
                    // Every SKU's SellerSku is collected, in array order.
                    var skuArray = JArray.Parse(skus);
                    model.Skus = new List<string>();
                    foreach (var sku in skuArray)
                    {
                        model.Skus.Add(sku.Value<string>("SellerSku"));
                    }
                    // Price and quantity come from the first SKU only. With SKUs priced 12.5
                    // (quantity 3) and 15, the product shows 12.5 and 3.
                    model.Price = skuArray.FirstOrDefault().Value<double>("price");
                    model.Quantity = skuArray.FirstOrDefault().Value<int>("quantity");
                    // Currency is derived from the shop's site, not from the product data.
                    model.Curreny = CurrenyConverter(shop.ShopSite);
                    // Falls back to the first non-blank image of the first SKU. Any exception
                    // there, such as a SKU without an Images array, is swallowed, so the product
                    // is still added with an empty image.
                    if (string.IsNullOrWhiteSpace(model.ImageUrl))
                    {
                        try
                        {
                            var picJarr = skuArray.FirstOrDefault().Value<JArray>("Images").Where(t => !string.IsNullOrWhiteSpace(t.ToString()));
                            if (string.IsNullOrWhiteSpace(model.ImageUrl) && picJarr != null && picJarr.Any())
                            {
                                model.ImageUrl = picJarr.FirstOrDefault().ToString();
                            }
                        }
                        catch
                        {

                        }
                    }
                    products.Add(model);
                }
            }
            return products;
        }

        /// <summary>
        /// Upper-cases the site first, so "th" and "TH" both give "THB"; an unlisted site comes
        /// back upper-cased, e.g. "xx" gives "XX".
        /// </summary>
        private string CurrenyConverter(string site)
        {
            site = site.ToUpper();
            if (site == "SG")
            {
                return "SGD";
            }
            else if (site == "ID")
            {
                return "IDR";
            }
            else if (site == "VN")
            {
                return "VND";
            }
            else if (site == "PH")
            {
                return "PHP";
            }
            else if (site == "TH")
            {
                return "THB";
            }
            else if(site=="MY")
            {
                return "MYR";
            }
            else
            {
                return site;
            }
        }

        /// <summary>
        /// 获取订单
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="offset"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        public List<OrderInfo> GetOrderInfos(ImShopInfo shop, DateTime? startTime, DateTime? endTime, int offset, int limit, out long totalCount)
        {
            // Stays 0 when the response has no data.
            totalCount = 0;
            var service = GetImTools(shop);
            // A null bound leaves that side of the update window open. Set bounds use local time
            // with its zone offset, in the form HH:mm:ss followed by +08:00 style.
            var response = service.GetOrders(new GetOrdersRequest
            {
                update_after = startTime == null ? null : startTime.Value.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                update_before = endTime == null ? null : endTime.Value.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                offset = offset,
                limit = limit
            });
            List<OrderInfo> orders = new List<OrderInfo>();
            try
            {
                if (response.data != null)
                {
                    // data.count is converted with 0 as the fallback value.
                    totalCount = response.data.count.ToInt64(0);
                    // Order ids arrive as strings and are parsed so all items of the page can be
                    // fetched in a single batch call. long.Parse throws on a non-numeric id.
                    long[] orderIds =
                Array.ConvertAll(response.data.orders.Select(s => s.order_id).ToArray(), s => long.Parse(s));
                    // One request covers the items of every order on this page.
                    var orderItems = service.GetOrdersItems(orderIds);
                    foreach (var item in response.data.orders)
                    {
                        var order = new OrderInfo
                        {
                            Address = new AddressModel
                            {
                                Address1 = item.address_shipping.address1,
                                Address2 = item.address_shipping.address2,
                                Address3 = item.address_shipping.address3,
                                Address4 = item.address_shipping.address4,
                                Address5 = item.address_shipping.address5,
                                City = item.address_shipping.city,
                                Country = item.address_shipping.country,
                                FirstName = item.address_shipping.first_name,
                                LastName = item.address_shipping.last_name,
                                Phone = item.address_shipping.phone,
                                Phone2 = item.address_shipping.phone2,
                                Postcode = item.address_shipping.post_code
                            },
                            DeliveryInfo = item.delivery_info,
                            GiftMessage = item.gift_message,
                            OrderCreateTime = item.created_at.ToDateTime(),
                            OrderId = item.order_id,
                            PaymentMethod = item.payment_method,
                            Price = item.price.ToDouble(),
                            Remarks = item.remarks,
                            ShippingFee = item.shipping_fee.ToDouble(),
                            ShopId = shop.ShopId,
                            Voucher = item.voucher.ToDouble(),
                            VoucherPlatform = item.voucher_platform.ToDouble(),
                            VoucherSeller = item.voucher_seller.ToDouble(),
                            OrderStatus = orderStatusConverter(item.statuses)
                        };
                        // Items are matched to the order by comparing order_id as Int64 on both
                        // sides.
                        if (orderItems.data != null && orderItems.data.IsEmptyAndGreaterThanZero())
                        {
                            var items =
                                orderItems.data.FirstOrDefault(s => s.order_id == item.order_id.ToInt64());
                            List<OrderProduct> products = new List<OrderProduct>();
                            // When no items match, OrderProducts, BuyerId and Currency stay unset
                            // on that order.
                            if (items != null)
                            {
                                foreach (var t in items.order_items)
                                {
                                    products.Add(new OrderProduct
                                    {
                                        BuyerId = t.buyer_id.ToString(),
                                        CreatedAt = t.created_at.ToDateTime(),
                                        Currency = t.currency,
                                        ItemPrice = t.item_price,
                                        Name = t.name,
                                        OrderFlag = t.order_flag,
                                        OrderItemId = t.order_item_id,
                                        PackageId = t.package_id,
                                        PaidPrice = t.paid_price,
                                        ProductDetailUrl = t.product_detail_url,
                                        ProductMainImage = t.product_main_image,
                                        PromisedShippingTime = t.promised_shipping_time,
                                        Reason = t.reason,
                                        ReasonDetail = t.reason_detail,
                                        ReturnStatus = t.return_status,
                                        ShipmentProvider = t.shipment_provider,
                                        ShippingAmount = t.shipping_amount,
                                        ShippingProviderType = t.shipping_provider_type,
                                        ShippingServiceCost = t.shipping_service_cost,
                                        ShippingType = t.shipping_type,
                                        Sku = t.sku,
                                        Status = t.status.ToEmun(OrderStatus.none),
                                        TrackingCode = t.tracking_code,
                                        Variation = t.variation,
                                        VoucherAmount = t.voucher_amount
                                    });
                                }
                                order.OrderProducts = products;
                                // Buyer and currency are taken from the first item, since the
                                // order header does not carry them.
                                order.BuyerId = products.FirstOrDefault()?.BuyerId;
                                order.Currency = products.FirstOrDefault()?.Currency;
                            }
                        }
                        orders.Add(order);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return orders;
        }

        /// <summary>
        /// 发货状态转换
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        private OrderStatus[] orderStatusConverter(string[] status)
        {
            // Converts each status string with ToEmun, using OrderStatus.none as the fallback, and
            // keeps input order and length.
            List<OrderStatus> states = new List<OrderStatus>();
            foreach (string t in status)
            {
                states.Add(t.ToEmun<OrderStatus>(OrderStatus.none));
            }
            return states.ToArray();
        }
    }
}
