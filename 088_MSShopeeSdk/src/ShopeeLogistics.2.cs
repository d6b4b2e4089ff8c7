/*
 * Wraps the shop API's logistics endpoints: channels, init parameters, branches, tracking,
 * addresses, time slots, shipment init, airway bills and an order's chosen logistics. Most methods
 * build a small anonymous body and pass it to the typed ShopeeBase.Post, which throws on failure.
 * LogisticsInit also polls order details when the init reply has no tracking number. The
 * single-order GetAirwayBill downloads the first bill file and returns it as Base64.
 */
using MS.Shopee.Sdk.Request;
using MS.Shopee.Sdk.Response;
using MS.Shopee.Sdk.Response.Orders;
using MS.Shopee.Sdk.Request.Orders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using MS.Shopee.Sdk.ERP;
using MS.Shopee.Sdk.Response.Logistics;
using MS.Shopee.Sdk.Repose.Logistics;


namespace MS.Shopee.Sdk
{
    public class ShopeeLogistics : ShopeeBase
    {
        public ShopeeLogistics(long shopId) : base(shopId) { }

        /// <summary>
        /// 获取支持的物流渠道列表
        /// </summary>
        public GetLogisticsResponse GetLogistics()
        {
            // Uses the untyped Post, so the reply is not checked for success here;
            // GetLogisticsMapping alone turns the raw text into the response.
            var result = base.Post("/logistics/channel/get", null, true);

            return GetLogisticsMapping.LogisticsMapping(result);
        }

        /// <summary>
        /// 获取物流初始化参数
        /// </summary>
        /// <param name="ordersn">订单号</param>
        /// <returns></returns>
        public GetParameterForInitResponse GetParameterForInit(string ordersn)
        {
            // The anonymous member name becomes the JSON key, so the field is sent as "ordersn".
            var req = new
            {
                ordersn
            };

            // https://open.shopee.com/documents?id=3416&version=1
            return this.Post<GetParameterForInitResponse>("/logistics/init_parameter/get", req);
        }

        /// <summary>
        /// 查询线下网点
        /// </summary>
        /// <returns></returns>
        public GetBranchResponse GetBranch(string ordersn)
        {
            var req = new
            {
                ordersn
            };

            // https://open.shopee.com/documents?id=3419&version=1
            return this.Post<GetBranchResponse>("/logistics/branch/get", req);
        }


        public GetLogisticsMessageResponse GetLogisticsMessage(string ordersn)
        {
            var req = new
            {
                ordersn
            };

            // https://open.shopee.com/documents?id=6297&version=1
            return this.Post<GetLogisticsMessageResponse>("/logistics/tracking", req);
        }

        /// <summary>
        /// 获取地址
        /// </summary>
        /// <returns></returns>
        public GetAddressResponse GetAddress()
        {
            // https://open.shopee.com/documents?module=64&type=1&id=925&version=2&langTag=zh-Hans
            return this.Post<GetAddressResponse>("/logistics/address/get", null);
        }

        /// <summary>
        /// 地址预约时间段
        /// </summary>
        /// <returns></returns>
        public GetTimeSlotResponse GetTimeSlot(string orderNo, uint adderssId)
        {
            // The parameter names differ from the keys sent, which are ordersn and address_id.
            var request = new
            {
                ordersn = orderNo,
                address_id = adderssId
            };
            // https://open.shopee.com/documents?module=64&type=1&id=926&version=1&langTag=zh-Hans
            return this.Post<GetTimeSlotResponse>("/logistics/timeslot/get", request);
        }

        /// <summary>
        /// 存储一个订单对应的物流信息
        /// </summary>
        public LogisticsInitResponse LogisticsInit(LogisticsInitRequest model)
        {
            // Used only for the tracking-number lookups after init.
            ShopeeOrder shopeeOrder = new ShopeeOrder(_shopId);
            object request = null;
            // Only the first non-null mode is sent, checked in the order pickup, dropoff,
            // non-integrated. With none set, the body carries only the fields GetPostBody adds.
            if (model.PickupModle != null)
            {
                request = new
                {
                    ordersn = model.ordersn,
                    pickup = model.PickupModle
                };
            }
            else if (model.DropoffModle != null)
            {
                request = new
                {
                    ordersn = model.ordersn,
                    dropoff = model.DropoffModle
                };
            }
            else if (model.NonIntegratedModle != null)
            {
                request = new
                {
                    ordersn = model.ordersn,
                    non_integrated = model.NonIntegratedModle
                };
            }

            // With isRetry false, a timeout on init is rethrown at once; only name-resolution
            // failures are retried.
            var result = this.Post<LogisticsInitResponse>("/logistics/init", request, isRetry: false);
            if (!result.IsSuccess)
            {
                return result;
            }

            // An init reply can arrive without a tracking number. The order details are then read
            // up to three times with no pause, and the first non-blank tracking_no is copied into
            // the result.
            if (string.IsNullOrWhiteSpace(result.tracking_number))
            {
                List<string> ordernoList = new List<string>() { model.ordersn };
                int count = 3;
                // Post-decrement: count 3, 2 and 1 pass the test and 0 stops it, giving three
                // lookups.
                while (count-- > 0)
                {
                    var orderInfo = shopeeOrder.GetOrderDetails(ordernoList);
                    // The detail call names a single order, so only index 0 is read; a reply with
                    // no orders ends the lookups and the result goes back without a number.
                    if (orderInfo.orders == null || orderInfo.orders.Length == 0)
                    {
                        break;
                    }
                    if (!string.IsNullOrWhiteSpace(orderInfo.orders[0].tracking_no))
                    {
                        result.tracking_number = orderInfo.orders[0].tracking_no;
                        return result;
                    }
                }
            }

            // Reached when the number was present from the start, when the lookups ran out, or
            // when no order came back; in the last two cases tracking_number stays blank.
            return result;
        }

        /// <summary>
        /// 获取订单的的面单信息
        /// </summary>
        public GetAirwayBillResponse GetAirwayBill(List<string> orderlist, bool isBatch)
        {
            // Duplicate order numbers are removed before sending, and a null list stays null
            // instead of throwing.
            var req = new
            {
                // 订单号数组(list, required)
                orderlist = orderlist?.Distinct().ToList(),
                //isz是否批量下载面单(TRUE:是，FALSE，否)(Boolean，required)
                isBatch
            };

            // https://open.shopee.com/documents?module=64&type=1&id=934&version=1&langTag=zh-Hans
            return this.Post<GetAirwayBillResponse>("/logistics/airway_bill/get_mass", req);
        }

        /// <summary>
        /// 获取订单的的面单信息(单个订单下载)
        /// </summary>
        public GetAirwayBillSingleResponse GetAirwayBill(string orderNo, bool isBatch)
        {
            var req = new
            {
                // 订单号数组(list, required)
                orderlist = new string[] { orderNo },
                //isz是否批量下载面单(TRUE:是，FALSE，否)(Boolean，required)
                isBatch
            };

            // Uses the same batch endpoint as the list overload, with a one-element list.
            var result = this.Post<GetAirwayBillSingleResponse>("/logistics/airway_bill/get_mass", req);

            // A missing batch_result makes the condition false, so nothing is downloaded and
            // BuuferBase64 stays unset.
            if (result.batch_result?.airway_bills.Length > 0)
            {
                var url = result.batch_result.airway_bills[0];
                // Only the first bill URL is fetched, with a plain WebClient that adds no
                // Authorization header and no retry. A failed download throws out of this method.
                using (var httpWebClient = new WebClient())
                {
                    var img = httpWebClient.DownloadData(url);
                    result.BuuferBase64 = Convert.ToBase64String(img);
                }
            }

            return result;
        }

        /// <summary>
        /// 获取物流信息
        /// </summary>
        /// <param name="ordersn"></param>
        /// <returns></returns>
        public GetLogisticInfoResponse GetLogisticInfo(string ordersn)
        {
            var req = new
            {
                ordersn = ordersn
            };

            // https://open.shopee.com/documents?module=64&type=1&id=932&version=1&langTag=zh-Hans
            return this.Post<GetLogisticInfoResponse>("/logistics/init_info/get", req);
        }

        /// <summary>
        /// 查询当前订单选择的物流信息
        /// </summary>
        /// <param name="ordersn">订单号</param>
        /// <returns></returns>
        public GetOrderLogisticsResponse GetOrderLogistics(string ordersn)
        {
            var req = new
            {
                ordersn = ordersn
            };

            // https://open.shopee.com/documents?module=64&type=1&id=933&version=1&langTag=zh-Hans
            return this.Post<GetOrderLogisticsResponse>("/logistics/order/get", req);
        }
    }
}
