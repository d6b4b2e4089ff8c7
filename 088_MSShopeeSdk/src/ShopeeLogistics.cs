/*
 * Wraps the logistics endpoints for one shop. Each public method builds an anonymous request
 * object from its own arguments plus partner_id, shopid and a Unix timestamp, serializes it with
 * Json.NET, posts it through Http.DownloadPost to _apiUrl plus a fixed path, and turns the reply
 * string into a typed response. Most replies are read with JavaScriptSerializer; the channel list
 * goes through GetLogisticsMapping instead. Apart from the inherited _partnerId, _shopId and
 * _apiUrl the methods keep no state of their own, so they can be called in any order.
 * LogisticsInit also calls ShopeeOrder and may block while it polls for a tracking number.
 */
using MS.Shopee.Sdk.Enum;
using MS.Shopee.Sdk.Model;
using MS.Shopee.Sdk.Request;
using MS.Shopee.Sdk.Response;
using MS.Shopee.Sdk.Response.Logistics;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Web.Script.Serialization;

namespace MS.Shopee.Sdk
{
    public class ShopeeLogistics : ShopeeToolBase
    {
        /// <summary>
        /// The shop id is handed to the base constructor; every request below sends _shopId under
        /// the shopid key.
        /// </summary>
        public ShopeeLogistics(long shopId) : base(shopId)
        { }

        /// <summary>
        /// 获取物流列表
        /// https://open.shopee.com/documents?module=55&type=1&id=576&version=2
        /// </summary>
        /// <returns></returns>
        public GetLogisticsResponse GetLogistics()
        {
            // Anonymous-type property names become the JSON keys exactly as written, so renaming
            // partner_id, shopid or timestamp changes what the endpoint receives. The timestamp is
            // read from the clock on each call rather than cached.
            var req = new { partner_id = _partnerId, shopid = _shopId, timestamp = Common.GetDateTimeStampUnix(DateTime.Now) };

            // Unlike the other methods, the raw reply is passed to
            // GetLogisticsMapping.LogisticsMapping, which builds the PascalCase
            // GetLogisticsResponse instead of a direct deserialization.
            return GetLogisticsMapping.LogisticsMapping(Http.DownloadPost(_apiUrl + "/logistics/channel/get", JsonConvert.SerializeObject(req)));
        }

        /// <summary>
        /// 获取初始化参数
        /// https://open.shopee.com/documents?module=55&type=1&id=577&version=2
        /// </summary>
        public GetParameterForInitResponse GetParameterForInit(string ordersn)
        {
            var req = new { ordersn = ordersn, partner_id = _partnerId, shopid = _shopId, timestamp = Common.GetDateTimeStampUnix(DateTime.Now) };

            // The reply is bound to GetParameterForInitResponse by JavaScriptSerializer, which
            // matches JSON keys to property names; a new serializer is created per call, as in the
            // methods below.
            string result = Http.DownloadPost(_apiUrl + "/logistics/init_parameter/get", JsonConvert.SerializeObject(req));
            JavaScriptSerializer jsSerialize = new JavaScriptSerializer();
            return jsSerialize.Deserialize<GetParameterForInitResponse>(result);
        }

        /// <summary>
        /// 获取分店
        /// https://open.shopee.com/documents?module=55&type=1&id=581&version=2
        /// </summary>
        /// <param name="ordersn"></param>
        /// <returns></returns>
        public GetBranchResponse GetBranch(string ordersn)
        {
            var req = new { ordersn = ordersn, partner_id = _partnerId, shopid = _shopId, timestamp = Common.GetDateTimeStampUnix(DateTime.Now) };

            string result = Http.DownloadPost(_apiUrl + "/logistics/branch/get", JsonConvert.SerializeObject(req));

            JavaScriptSerializer jsSerialize = new JavaScriptSerializer();
            return jsSerialize.Deserialize<GetBranchResponse>(result);
        }

        /// <summary>
        /// 获取物流信息
        /// https://open.shopee.com/documents?module=55&type=1&id=583&version=2
        /// </summary>
        /// <param name="ordersn"></param>
        /// <returns></returns>
        public GetLogisticsMessageResponse GetLogisticsMessage(string ordersn)
        {
            var req = new { ordersn = ordersn, partner_id = _partnerId, shopid = _shopId, timestamp = Common.GetDateTimeStampUnix(DateTime.Now) };

            // Same request shape as GetBranch and GetParameterForInit; only the path and the
            // response type differ.
            string result = Http.DownloadPost(_apiUrl + "/logistics/tracking", JsonConvert.SerializeObject(req));
            JavaScriptSerializer jsSerialize = new JavaScriptSerializer();
            return jsSerialize.Deserialize<GetLogisticsMessageResponse>(result);
        }

        /// <summary>
        /// 获取发货地址
        /// https://open.shopee.com/documents?module=55&type=1&id=584&version=2
        /// </summary>
        /// <returns></returns>
        public GetAddressResponse GetAddress()
        {
            // Needs no order number; only the shop-level fields are sent.
            var req = new { partner_id = _partnerId, shopid = _shopId, timestamp = Common.GetDateTimeStampUnix(DateTime.Now) };

            string result = Http.DownloadPost(_apiUrl + "/logistics/address/get", JsonConvert.SerializeObject(req));
            JavaScriptSerializer jsSerialize = new JavaScriptSerializer();
            return jsSerialize.Deserialize<GetAddressResponse>(result);
        }

        /// <summary>
        /// 
        ///获取各时间段上门取件配额 https://open.shopee.com/documents?module=55&type=1&id=585&version=2
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="adderssId"></param>
        /// <returns></returns>
        public GetTimeSlotResponse GetTimeSlot(string orderNo, uint adderssId)
        {
            // address_id is taken as uint, so a negative address id cannot be passed; orderNo goes
            // out under the ordersn key.
            var req = new { ordersn = orderNo, address_id = adderssId, partner_id = _partnerId, shopid = _shopId, timestamp = Common.GetDateTimeStampUnix(DateTime.Now) };

            string result = Http.DownloadPost(_apiUrl + "/logistics/timeslot/get", JsonConvert.SerializeObject(req));
            JavaScriptSerializer jsSerialize = new JavaScriptSerializer();
            return jsSerialize.Deserialize<GetTimeSlotResponse>(result);
        }

        /// <summary>
        /// 创建物流订单
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public LogisticsInitResponse LogisticsInit(LogisticsInitRequest model)
        {
            //获取订单详情
            ShopeeOrder shopeeOrder = new ShopeeOrder(_shopId);
            // Stays empty when the model sets none of the three modes, so the method then returns
            // a blank response without calling the API.
            string result = string.Empty;

            //揽件方式模式
            if (model.PickupModle != null)
            {
                // The modes are checked in the order pickup, dropoff, non_integrated, and only the
                // first non-null one is sent; a model with both pickup and dropoff set sends
                // pickup only. Each mode object travels under its own key.
                var req = new { ordersn = model.ordersn, pickup = model.PickupModle, partner_id = _partnerId, shopid = _shopId, timestamp = Common.GetDateTimeStampUnix(DateTime.Now) };
                
                result = Http.DownloadPost(_apiUrl + "/logistics/init", JsonConvert.SerializeObject(req),true,false);
            }
            else if (model.DropoffModle != null)
            {
                var req = new { ordersn = model.ordersn, dropoff = model.DropoffModle, partner_id = _partnerId, shopid = _shopId, timestamp = Common.GetDateTimeStampUnix(DateTime.Now) };
                result = Http.DownloadPost(_apiUrl + "/logistics/init", JsonConvert.SerializeObject(req),true,false);
            }
            else if (model.NonIntegratedModle != null)
            {
                var req = new { ordersn = model.ordersn, non_integrated = model.NonIntegratedModle, partner_id = _partnerId, shopid = _shopId, timestamp = Common.GetDateTimeStampUnix(DateTime.Now) };
                result = Http.DownloadPost(_apiUrl + "/logistics/init", JsonConvert.SerializeObject(req),true,false);
            }

            // A null or whitespace-only reply yields a fresh LogisticsInitResponse with IsSuccess
            // never set and no tracking number.
            if (string.IsNullOrWhiteSpace(result))
            {
                return new LogisticsInitResponse();
            }
            //揽件
            else
            {
                JavaScriptSerializer jsSerialize = new JavaScriptSerializer();
                LogisticsInitResponse logisticsInit = jsSerialize.Deserialize<LogisticsInitResponse>(result);

                // A non-empty msg ends the call at once, before any tracking check, so IsSuccess
                // is not set and no order lookups are made.
                if (logisticsInit.msg != "" && logisticsInit.msg != null)
                {
                    return logisticsInit;
                }

                // Any non-empty tracking number in the direct reply counts as success, and no
                // order lookup follows.
                if (logisticsInit.tracking_number != null && logisticsInit.tracking_number != "")
                {
                    logisticsInit.IsSuccess = true;
                }
                else
                {
                    // Otherwise the order details are fetched a limited number of times, with a
                    // pause between tries. When the first order shows a tracking number, it is
                    // copied into the reply.
                    int i = 0;
                    // At most 10 lookups are made, each followed by a 1000 ms sleep when no number
                    // is found, so an order that never gets a tracking number blocks the caller
                    // for about ten seconds plus ten request times before returning without
                    // IsSuccess.
                    while (i < 10)
                    {
                        GetOrderDetailsResponse orderDetail = shopeeOrder.GetOrderDetails(model.ordersn);
                        // A null reply or an empty order list stops polling early and returns the
                        // init reply unchanged.
                        if (orderDetail == null || orderDetail.orders == null || !orderDetail.orders.Any())
                        {
                            return logisticsInit;
                        }
                        // Here a whitespace-only tracking_no counts as missing, while the direct
                        // check above accepts any non-empty string, spaces included.
                        if (!string.IsNullOrWhiteSpace(orderDetail.orders[0].tracking_no))
                        {
                            logisticsInit.IsSuccess = true;
                            logisticsInit.tracking_number = orderDetail.orders[0].tracking_no;
                            return logisticsInit;
                        }
                        i++;
                        // The sleep follows the increment, so even the tenth failed lookup (i
                        // going from 9 to 10) is followed by a pause before the loop exits.
                        Thread.Sleep(1000);
                    }
                }
                return logisticsInit;
            }

        }


        /// <summary>
        /// 正式获取运单 多单获取运单号
        /// </summary>
        /// <param name="orderlist"></param>
        /// <param name="isBatch"></param>
        /// <returns></returns>
        public MS.Shopee.Sdk.Response.Logistics.GetAirwayBillResponse GetAirwayBill(List<string> orderlist, bool isBatch)
        {
            // ordersn_list serializes as a JSON array of order numbers; is_batch is passed through
            // as given.
            var req = new { ordersn_list = orderlist, is_batch = isBatch, partner_id = _partnerId, shopid = _shopId, timestamp = Common.GetDateTimeStampUnix(DateTime.Now) };

            string result = Http.DownloadPost(_apiUrl + "/logistics/airway_bill/get_mass", JsonConvert.SerializeObject(req));
            JavaScriptSerializer jsSerialize = new JavaScriptSerializer();
            return jsSerialize.Deserialize<MS.Shopee.Sdk.Response.Logistics.GetAirwayBillResponse>(result);

        }

        /// <summary>
        /// 获取一个订单可用的承运商及相关信息
        /// </summary>
        /// <param name="ordersn"></param>
        /// <returns></returns>
        public MS.Shopee.Sdk.Response.Logistics.GetLogisticInfoResponse GetLogisticInfo(string ordersn)
        {
            var req = new { ordersn = ordersn, partner_id = _partnerId, shopid = _shopId, timestamp = Common.GetDateTimeStampUnix(DateTime.Now) };

            // This is the only call here that passes true for both extra DownloadPost flags;
            // LogisticsInit passes true, false and the rest use the two-argument form.
            string result = Http.DownloadPost(_apiUrl + "/logistics/init_info/get", JsonConvert.SerializeObject(req), true, true);
            JavaScriptSerializer jsSerialize = new JavaScriptSerializer();
            return jsSerialize.Deserialize<MS.Shopee.Sdk.Response.Logistics.GetLogisticInfoResponse>(result);
        }

        /// <summary>
        /// 获取某个订单的物流信息
        /// </summary>
        /// <param name="ordersn"></param>
        /// <returns></returns>
        public MS.Shopee.Sdk.Response.Logistics.GetOrderLogisticsResponse GetOrderLogistics(string ordersn)
        {
            var req = new { ordersn = ordersn, partner_id = _partnerId, shopid = _shopId, timestamp = Common.GetDateTimeStampUnix(DateTime.Now) };

            string result = Http.DownloadPost(_apiUrl + "/logistics/order/get", JsonConvert.SerializeObject(req));
            JavaScriptSerializer jsSerialize = new JavaScriptSerializer();
            return jsSerialize.Deserialize<MS.Shopee.Sdk.Response.Logistics.GetOrderLogisticsResponse>(result);
        }
    }
}
