/*
 * Extension methods named Mapping turn AliExpress and Cainiao logistics API responses into the
 * application's own entities: seller addresses, fee records, online shipments, carriers, shipping
 * services, label bytes, logistics orders, notices, domestic carriers, tracking events and print
 * fields. The methods are independent and the static class holds no state, but they differ on
 * missing data: some return null, some an empty collection, one throws, one returns a built-in
 * list, and the domestic-carrier mapping changes the response it is given. The logistics-order
 * mapping picks one fee and currency per order from several money fields, using the private
 * AmountConver helper as the last fallback.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Entity.AliWarehouse;
using JSON.GTA.Entity.LogisticsTracking;
using JSON.GTA.Entity.Warehouse;
using JSON.GTA.Exceptions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QimenCloud.Api.sceneqimen.Response;
using QimenCloud.Api.scene6h9hgk3463.Response;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// Overloads are picked by the response type they extend, so each call site gets the mapping
    /// for the API it called.
    /// </summary>
    public static class LogisticsMapping
    {
        /// <summary>
        /// 转换线上发货地址
        /// </summary>
        /// <param name="reponse"></param>
        /// <returns></returns>
        public static WarehouseAddressInfo Mapping(this AliexpressLogisticsGetlogisticsselleraddressesResponse reponse)
        {
            // A null response or a null list gives a null sequence rather than an empty one;
            // Select is lazy, so AddressConverter runs only when ToArray is called below.
            IEnumerable<Address> pickUpAddress = reponse?.PickupSellerAddressList?.Select(AddressConverter);
            IEnumerable<Address> refundAddress = reponse?.RefundSellerAddressList?.Select(AddressConverter);
            IEnumerable<Address> senderAddreaa = reponse?.SenderSellerAddressList?.Select(AddressConverter);

            string error = null;
            // Only a null list triggers the error; an empty list counts as configured. The result
            // is returned even with the error set, and it keeps whichever arrays did arrive.
            if (pickUpAddress == null || refundAddress == null || senderAddreaa == null)
            {
                error = "请到速卖通后台配置好发件、揽收和退货地址，然后再重新提交线上发货！\r\n错误代码：-18;";
            }
            return new WarehouseAddressInfo()
            {
                PickUpAddress = pickUpAddress?.ToArray(),
                RefundAddress = refundAddress?.ToArray(),
                SenderAddreaa = senderAddreaa?.ToArray(),
                Error = error
            };
        }
        /// <summary>
        /// 转换AliAutoLogisticsFee
        /// </summary>
        /// <param name="reponse"></param>
        /// <returns></returns>
        public static List<AliAutoLogisticsInfo> Mapping(this GetLogisticsFeeResponse reponse)
        {
            // The response itself is not null-checked here; a null or empty fee list returns null,
            // not an empty list.
            if (reponse.logisticsFees?.Any() == true)
                return reponse.logisticsFees.Select(s => new AliAutoLogisticsInfo()
                {
                    ShopIdentity = s.ShopIdentity,
                    CreateTime = s.CreateTime,
                    LogisticsType = s.LogisticsType,
                    TotalFreight = s.TotalFreight,
                    TotalQty = s.TotalQty,
                }).ToList();
            return null;
        }
        /// <summary>
        /// 转换OnlineLogisticsInfo
        /// </summary>
        /// <param name="reponse"></param>
        /// <returns></returns>
        public static List<OnlineLogisticsInfo> Mapping(this AliLogisticsRedefiningGetonlinelogisticsinfoResponse reponse)
        {
            List<OnlineLogisticsInfo> results = new List<OnlineLogisticsInfo>();
            // When this check fails the method still returns the empty list created above, never
            // null.
            if (reponse.ResultList.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in reponse.ResultList)
                {
                    // The status text is upper-cased before ToEmun, whereas the logistics-order
                    // mapping below passes its status unchanged.
                    results.Add(new OnlineLogisticsInfo()
                    {
                        ChannelCode = item.ChannelCode,
                        LogisticsFee = item.LogisticsFee.Amount.ToDouble(0d),
                        LpNumber = item.LpNumber,
                        OrderId = item.OrderId,
                        LogisticsStatus = item.LogisticsStatus.ToUpper().ToEmun<OnlineLogisticsInfoStatus>(),
                        InternationallogisticsId = item.InternationallogisticsId,
                        InternationalLogisticsType = item.InternationalLogisticsType,
                        SolutionCode = item.SolutionCode
                    });
                }
            }
            return results;
        }
        /// <summary>
        /// 转换快递公司
        /// </summary>
        /// <param name="reponse"></param>
        /// <returns></returns>
        public static List<LogisticsCarrierModel> Mapping(this CainiaoGlobalLogisticsCarrierQuerylistResponse reponse)
        {
            // Every step of the chain is null-safe, and an absent or empty courier list returns
            // null.
            if (reponse?.Result?.Data?.CourierList?.Any() == true)
                return reponse?.Result?.Data?.CourierList?.Select(s => new LogisticsCarrierModel
                {
                    CourierCode = s.CourierCode,
                    CourierName = s.CourierName
                }).ToList();
            return null;
        }

        /// <summary>
        /// IsDefault becomes true for any positive value. StreetAddress joins both parts with a
        /// space: Street "A", StreetAddress "B" gives "A B", and a null Street gives " B". The two
        /// parts are also kept separately in NewStreet and NewStreetAddress.
        /// </summary>
        private static Address AddressConverter(AliexpressLogisticsGetlogisticsselleraddressesResponse.AeopWlDeclareAddressDTODomain address)
        {
            return new Address()
            {
                AddressId = address.AddressId,
                City = address.City,
                Country = address.Country,
                County = address.County,
                Email = address.Email,
                Fax = address.Fax,
                Mobile = address.Mobile,
                Name = address.Name,
                Phone = address.Phone,
                Postcode = address.Postcode,
                Province = address.Province,
                IsDefault = address.IsDefault > 0,
                StreetAddress = address.Street + " " + address.StreetAddress,
                TrademanageId = address.TrademanageId,
                NewStreet = address.Street,
                NewStreetAddress = address.StreetAddress
            };
        }
        /// <summary>
        /// 转换OnlineLogisticsService
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public static List<OnlineLogisticsService> Mapping(this AliexpressLogisticsServiceQueryResponse response)
        {
            // Unlike the other mappings, an empty or missing service list is reported by throwing
            // AliApiException rather than by returning null.
            if (response?.ResultResponse?.ResultList?.Any() == true)
                return response.ResultResponse.ResultList.Select(l =>
                {
                    return new OnlineLogisticsService(l.LogisticsServiceId, l.LogisticsServiceName, l.TrialResult,
                           l.LogisticsTimeliness, l.DeliveryAddress, l.WarehouseName, l.IsExpressLogisticsService);
                }).ToList();
            throw new AliApiException("QuareOnlineLogistics", "201908261533", "获取线上发货渠道失败，请重试或选择使用【创建线上发货订单-优选渠道】发货！");
        }
        /// <summary>
        /// 转换面单图片
        /// </summary>
        /// <returns></returns>
        public static byte[] Mapping(this AliexpressLogisticsGetprintinfosResponse response)
        {
            // Result is JSON text. If it is not a JSON object, the as-cast yields null, and so
            // does a missing "body" property. Either way the method returns null.
            string pdfUrl = (JsonConvert.DeserializeObject(response.Result) as JObject)?.Value<string>("body");
            // The body string is Base64 and is decoded straight to bytes; Convert.FromBase64String
            // throws FormatException if it is not valid Base64.
            if (!string.IsNullOrEmpty(pdfUrl))
                return Convert.FromBase64String(pdfUrl);
            return null;
        }
        /// <summary>
        /// 转换LogisticsInfo
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public static LogisticsInfo[] Mapping(this AliexpressLogisticsQuerylogisticsorderdetailResponse response)
        {
            List<LogisticsInfo> list = new List<LogisticsInfo>();
            if (response?.Result?.ResultList?.Any() == true)
            {
                foreach (var logisticsOrder in response.Result.ResultList)
                {
                    // Fee choice per order: CNY "12.5" gives 12.5 CNY. CNY "-1" with USD "3" gives
                    // 3 USD. CNY "-1" without USD gives 0, which then falls to the check below. No
                    // CNY but USD "3" gives 3 USD. A negative USD amount found without CNY stays
                    // negative, because only exactly zero reaches the fallback.
                    double logisticsFeeTemp = 0d;
                    string currencyTemp = "CNY";
                    if (logisticsOrder.LogisticsFeeList != null && logisticsOrder.LogisticsFeeList.Any())
                    {
                        var logisticsFeeCNY = logisticsOrder.LogisticsFeeList.FirstOrDefault(f => f.CurrencyCode == "CNY");
                        if (logisticsFeeCNY != null)
                        {
                            // double.Parse uses the current culture and throws on empty or
                            // non-numeric text, so a bad amount aborts the whole mapping.
                            logisticsFeeTemp = double.Parse(logisticsFeeCNY.Amount);
                            if (logisticsFeeTemp < 0)
                            {
                                var logisticsFeeUSD = logisticsOrder.LogisticsFeeList.FirstOrDefault(f => f.CurrencyCode == "USD");
                                if (logisticsFeeUSD != null)
                                {
                                    logisticsFeeTemp = double.Parse(logisticsFeeUSD.Amount);
                                    currencyTemp = logisticsFeeUSD.CurrencyCode;
                                }
                                else
                                {
                                    logisticsFeeTemp = 0;
                                }
                            }
                        }
                        else
                        {
                            var logisticsFeeUSD = logisticsOrder.LogisticsFeeList.FirstOrDefault(f => f.CurrencyCode == "USD");
                            if (logisticsFeeUSD != null)
                            {
                                logisticsFeeTemp = double.Parse(logisticsFeeUSD.Amount);
                                currencyTemp = logisticsFeeUSD.CurrencyCode;
                            }
                        }
                    }

                    // A result of zero, whether from a zero CNY amount, no fee list, or a negative
                    // CNY amount without USD, falls back to the single LogisticsFee money field.
                    // Its currency code, when that field is present, replaces the one above.
                    if (logisticsFeeTemp == 0)
                    {
                        logisticsFeeTemp = AmountConver(logisticsOrder.LogisticsFee);
                        if (logisticsOrder.LogisticsFee != null)
                            currencyTemp = logisticsOrder.LogisticsFee.CurrencyCode;
                    }

                    // TradeOrderId is passed in two argument positions, and the flag and two
                    // strings after it are fixed constants for every order.
                    var model = new LogisticsInfo(logisticsOrder.LogisticsOrderId, logisticsOrder.TradeOrderId,
                        logisticsOrder.LogisticsStatus.ToEmun<LogisticsInfoStatus>(), logisticsOrder.InternationalLogisticsType
                        , logisticsOrder.InternationalLogisticsNum, logisticsOrder.OutOrderCode, logisticsOrder.ChannelCode, logisticsFeeTemp, logisticsOrder.TradeOrderId, false, "", "", currencyTemp);
                    list.Add(model);
                }
            }
            // No results give an empty array, never null.
            return list.ToArray();
        }
        /// <summary>
        /// 转换GtaNotice[]
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public static GtaNotice[] Mapping(this AliexpressLogisticsGetannouncementResponse response)
        {
            var result = new List<GtaNotice>();
            // Resultdata and ResultList are read without null checks, so both must be present.
            foreach (var item in response.Resultdata.ResultList)
            {
                var notice = new GtaNotice();
                notice.Title = item.Title;
                notice.Url = item.Url;
                notice.Content = item.Description;
                if (!string.IsNullOrWhiteSpace(item.Url))
                {
                    // Content is built as HTML: the description, then a styled prompt paragraph
                    // followed by the raw URL, then a cover image tag when a cover exists.
                    notice.Content += "<br/><p style=\"color:#1296db;font-weight:bold;margin-bottom:1px;white-space:pre-wrap;word-wrap:break-word;text-overflow:ellipsis;\">具体可点右下方“查看详情”或复制链接打开查看页面：</p>" + item.Url;
                }
                if (!string.IsNullOrWhiteSpace(item.Cover))
                {
                    notice.Content += "<br/>" + $"<img src=\"{item.Cover}\" />";
                }
                // A PublishTime that ToDateTime cannot turn into a value becomes DateTime.MinValue
                // through GetValueOrDefault, so such notices sort last.
                notice.CreateTime = item.PublishTime.ToDateTime().GetValueOrDefault();
                result.Add(notice);
            }
            // Newest notices come first.
            return result.OrderByDescending(s => s.CreateTime).ToArray();
        }
        /// <summary>
        /// 转换WlbDomesticLogistics
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public static List<WlbDomesticLogistics> Mapping(this AliexpressLogisticsQureywlbdomesticlogisticscompanyResponse response)
        {
            if (response?.ResultList?.Any() == true)
            {
                // The self-delivery entry (code OTHER, id -10000) is added to the response's own
                // list, so mapping the same response twice adds it twice.
                response.ResultList.Add(
                    new AliexpressLogisticsQureywlbdomesticlogisticscompanyResponse.AeopWlDomesticLogisticsCompanyDTODomain()
                    {
                        Name = "自送",
                        CompanyCode = "OTHER",
                        CompanyId = -10000
                    }
                    );
                return
                response.ResultList.Select(c =>
                 new WlbDomesticLogistics(c.CompanyId, c.Name, c.CompanyCode)).ToList();
            }
            // With no carriers returned, the built-in list from CreateDomesticLogistics is used,
            // so the result is never null here.
            return WlbDomesticLogistics.CreateDomesticLogistics(true).ToList();
        }
        /// <summary>
        /// 转换LogisticsTrackingResult
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public static LogisticsTrackingResult[] Mapping(this AliexpressLogisticsQuerytrackingresultResponse response)
        {
            List<LogisticsTrackingResult> list = new List<LogisticsTrackingResult>();

            // The response itself is not null-checked; null or empty Details give an empty array.
            if (response.Details?.Any() == true)
            {
                foreach (var result in response.Details)
                {
                    // Each detail is wrapped in its own one-event track, so GetStatusID classifies
                    // every event on its own rather than the whole route.
                    IAeLogisticsTrack aeTrace = new IAeLogisticsTrack();
                    JSON.GTA.Entity.LogisticsTracking.AeLogisticsTrackEvent[] aeLogisticsTrackEvents = new AeLogisticsTrackEvent[]{  new AeLogisticsTrackEvent()
                        {
                            // Convert.ToDateTime parses with the current culture; null text gives
                            // DateTime.MinValue and unparsable text throws FormatException.
                            EventTime =System.Convert.ToDateTime(result.EventDate),
                            EventContent=result.EventDesc
                        },};
                    aeTrace.Events = aeLogisticsTrackEvents;
                    // A new LogisticsTrackingBll is created for every detail.
                    var StatusID = new LogisticsTrackingBll().GetStatusID(aeTrace);
                    // The stored time goes through CnTimeToUsTimeConverter, while the event handed
                    // to GetStatusID keeps the unconverted time.
                    LogisticsTrackingResult trackingResult = new LogisticsTrackingResult(ConvertExt.CnTimeToUsTimeConverter(System.Convert.ToDateTime(result.EventDate)), result.EventDesc, StatusID);
                    list.Add(trackingResult);
                }
            }
            return list.ToArray();
        }
        /// <summary>
        /// Returns Amount when it is positive, otherwise Cent divided by 100: Amount "0" with Cent
        /// "1250" gives 12.5. A null money object or a null Amount returns defaultAmount even when
        /// Cent is set.
        /// </summary>
        private static double AmountConver(this AliexpressLogisticsQuerylogisticsorderdetailResponse.MoneyDomain money, double defaultAmount = 0)
        {
            if (money != null && money.Amount != null)
            {
                if (money.Amount.ToDouble() > 0)
                    return money.Amount.ToDouble(0d);
                else
                    return money.Cent.ToInt32(0) / 100d;
            }
            return defaultAmount;
        }

        /// <summary>
        /// 转换LogisticsInfo
        /// </summary>
        /// <param name="response"></param>
        /// <param name="info"></param>
        public static void Mapping(this AliexpressLogisticsGetfieldinfoforprintResponse response, LogisticsInfo info)
        {
            // Copies the three print fields into the existing info in place, leaving its other
            // fields unchanged; response.Result must not be null.
            info.PresortingCode = response.Result.PresortingCode;
            info.PrintPresorting = response.Result.PrintPresorting;
            info.ZoningCode = response.Result.ZoningCode;
        }
    }
}
