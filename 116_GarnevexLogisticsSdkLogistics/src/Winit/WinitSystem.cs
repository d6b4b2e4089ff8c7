/*
 * Talks to the warehouse service over one JSON endpoint: every call builds an action-specific
 * payload, wraps it with GetPostDataJson into a signed body, posts it via Request and parses the
 * JSON reply, where a code of "0" means success. Order creation and tracking lookups turn every
 * failure into a failed result object, while warehouse and delivery-way queries throw instead. The
 * channel list joins each warehouse's code with its delivery product codes, and order creation
 * later splits that joined code on the same '&'. Credentials come from the shared auth info on
 * each call.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.Winit
{
    class WinitSystem
    {
        /// <summary>
        /// 授权信息
        /// </summary>
        public ILogisticsAuthInfo AuthInfo;
        /// <summary>
        /// 物流公司信息
        /// </summary>
        public ILogisticsCompanyInfo CompanyInfo;

        /// <param name="AuthInfo">授权信息</param>
        /// <param name="CompanyInfo">物流公司信息</param>
        public WinitSystem(ILogisticsAuthInfo AuthInfo, ILogisticsCompanyInfo CompanyInfo)
        {
            // Auth info supplies the AppKey and Token entries read on every request.
            this.AuthInfo = AuthInfo;
            // Company info supplies Service.ApiUri, the one address every action posts to.
            this.CompanyInfo = CompanyInfo;
        }
        /// <summary>
        /// 授权
        /// </summary>
        /// <returns></returns>
        public IResponseAuthResult Auth()
        {
            // Credentials are checked by running a warehouse query; success returns null and any
            // failure, whatever its cause, is rethrown as one fixed message, discarding the
            // original exception.
            try
            {
                GetWarehouses();
                return null;
            }
            catch
            {
                throw new Exception("授权信息不正确");
            }
        }
        /// <summary>
        /// 获取创建物流订单信息
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public IResponseSubResult GetSubmitData(IRequestSubData data)
        {
            // Everything inside is caught below, so input errors such as the eBay check surface as
            // a failed result, not an exception.
            try
            {
                var SystemJsonData = GetSystemJsonData(data.ChannelCode, data.OrderInfo, data.ConfigInfo);
                var postData = GetPostDataJson(SystemJsonData, "wh.outbound.createSubmittedOrder");
                // Request and reply are logged before parsing, so failed calls are still recorded.
                var responseData = Request(CompanyInfo.Service.ApiUri, postData);
                CompanyInfoHelper.LogAsyncObjData(data, postData, responseData);
                if (!string.IsNullOrWhiteSpace(responseData))
                {
                    var resJson = JObject.Parse(responseData);
                    // The code is compared as text; a missing code throws and lands in the catch
                    // with the exception message.
                    if (resJson.Value<string>("code").Equals("0"))
                    {
                        // The returned order number serves both as the number to refresh later and
                        // as the print number.
                        var refreshNo = resJson.Value<JObject>("data").Value<string>("orderNo");
                        return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                        {
                            IsSuccess = true,
                            RefreshNo = refreshNo,
                            PrintNo = refreshNo,
                        };
                    }
                    else
                    {
                        // Error text takes the form Code:<code>,Message:<msg>.
                        return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                        {
                            IsSuccess = false,
                            ErrorMessages = $"Code:{resJson.Value<int>("code")},Message:{resJson.Value<string>("msg")}"
                        };
                    }
                }
                // An empty or whitespace reply gets a generic failure message.
                return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorMessages = "平台返回异常",
                };
            }
            catch (Exception ex)
            {
                return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorMessages = ex.Message,
                };
            }
        }
        /// <summary>
        /// 刷新物流号
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData data)
        {
            // Same pattern as order creation: build payload, sign, post, log, parse, and catch
            // every exception into a failed result.
            try
            {
                var RefreshDataTmp = new
                {
                    orderNo = data.RefreshNo
                };
                // Looks the order up by the number returned at creation time.
                var postData = GetPostDataJson(RefreshDataTmp, "queryOutboundOrder");
                var responseData = Request(CompanyInfo.Service.ApiUri, postData);
                CompanyInfoHelper.LogAsyncObjData(data, postData, responseData);
                if (!string.IsNullOrWhiteSpace(responseData))
                {
                    var resJson = JObject.Parse(responseData);
                    if (resJson.Value<string>("code").Equals("0"))
                    {
                        // Takes trackingNum from the first list entry; a missing or empty list
                        // still yields success with a null tracking number, so success does not
                        // guarantee a tracking number.
                        var trackingNo = resJson.Value<JObject>("data").Value<JArray>("list")?.FirstOrDefault()?.Value<string>("trackingNum");
                        return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                        {
                            IsSuccess = true,
                            TrackingNo = trackingNo,
                        };
                    }
                    else
                    {
                        return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                        {
                            IsSuccess = false,
                            ErrorMessages = $"Code:{resJson.Value<int>("code")},Message:{resJson.Value<string>("msg")}"
                        };
                    }
                }
                return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorMessages = "平台返回异常",
                };
            }
            catch (Exception ex)
            {
                return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorMessages = ex.Message,
                };
            }
        }

        /// <summary>
        /// Maps the order to the createSubmittedOrder payload; the @ prefixes are verbatim
        /// identifiers and leave the JSON names unchanged.
        /// </summary>
        private static object GetSystemJsonData(string channelCode, OrderInfo orderInfo, List<ConfigInfo> configValues)
        {
            // eBay orders, matched case-insensitively, need an EbaySellerId config value;
            // otherwise creation is refused before any request.
            if (orderInfo.PlatformType?.ToLower() == "ebay" && string.IsNullOrWhiteSpace(CompanyInfoConfig.TryGetValue(configValues, "EbaySellerId")))
                throw new Exception("Ebay订单需要提供卖家Id和买家Id等信息");
            // The PickUpSupplier value is sent as pickupWay; when it equals "PL" pickupProduct is
            // sent as null, otherwise it takes LogisticsSupplierName.
            var supplier = CompanyInfoConfig.TryGetValue(configValues, "PickUpSupplier");
            // Channel codes from GetLogisticsChannels look like warehouseCode&productCode;
            // splitting on '&' yields both parts used below.
            var pickupWay = DataConvert.OverseasChannelCodeSplit(channelCode, '&');
            // Each order detail becomes one product line; onlineOrderNo repeats the order-level
            // value on every line, and one IossNumber fills both IOSS fields.
            return new
            {
                channelCode = pickupWay.ChannelCode,
                @warehouseCode = pickupWay.WarehouseCode,
                @refNo = orderInfo.PackageNumber,
                @containZeroTariffFreight = "N",
                @platformType = orderInfo.PlatformType,
                @ebaySellerId = CompanyInfoConfig.TryGetValue(configValues, "EbaySellerId"),
                @ebayBuyerId = CompanyInfoConfig.TryGetValue(configValues, "EbayBuyerId"),
                @shipFromIossNo = orderInfo.IossNumber,
                @cunstomerIossNo = orderInfo.IossNumber,
                @senderCompanyname = orderInfo.CompanyName,
                @receiverCountryCode = orderInfo.CountryCode,
                @receiverCity = orderInfo.City,
                @receiverState = orderInfo.Province,
                @receiverName = orderInfo.Contact,
                @receiverPostalCode = orderInfo.PostCode,
                @receiverAddress1 = orderInfo.Address1,
                @receiverAddress2 = orderInfo.Address2,
                @receiverPhone = orderInfo.PhoneOrTel,
                @receiverEmail = orderInfo.Email,
                @receiverTaxNo = orderInfo.TaxId,
                @products = orderInfo.OrderDetails.Select(item => new
                {
                    sku = item.SkuCode,
                    quantity = item.Quantity,
                    listingNo = item.Properties,
                    onlineOrderNo = orderInfo.OnlineOrderNo,
                    orderLineNo = item.ChildId,
                }).ToArray(),
                @pickupWay = supplier,
                @pickupProduct = supplier == "PL" ? null : CompanyInfoConfig.TryGetValue(configValues, "LogisticsSupplierName")
            };
        }
        /// <summary>
        /// 数据组装
        /// </summary>
        /// <param name="data"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        private string GetPostDataJson(object data, string method)
        {
            //获取授权码 app_key、token
            var appKey = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AppKey");
            // Credentials are reread from the auth info on every call rather than cached.
            var token = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "Token");

            return WinitHelper.GetUserPostJson(appKey, token, data, method);
        }
        /// <summary>
        /// 获取渠道列表
        /// </summary>
        /// <returns></returns>
        public List<JsonChannel> GetLogisticsChannels(ILogisticsCompanyInfo info)
        {
            // One warehouse query, then one delivery-way query per warehouse, so N warehouses cost
            // N+1 requests; any failure throws out of this method.
            var DataList = GetWarehouses();
            var lsit = new List<JsonChannel>();
            foreach (var item in DataList)
            {
                var warehouseID = item.Value<string>("warehouseID");
                var warehouseName = item.Value<string>("warehouseName");
                var warehouseCode = item.Value<string>("warehouseCode");
                foreach (var childItem in GetDeliveryWay(warehouseID))
                {
                    // The code joins warehouse code and product code with '&', the title joins the
                    // names with a space; e.g. warehouse W1 named East with product P7 titled
                    // Express gives W1&P7 and "East Express".
                    lsit.Add(new JsonChannel { Code = $"{warehouseCode}&{childItem.Code}", Title = $"{warehouseName} {childItem.Title}" });
                }
            }
            return lsit;
        }

        /// <summary>
        /// 获取仓库列表
        /// </summary>
        /// <returns></returns>
        JArray GetWarehouses()
        {
            // The warehouse query takes an empty payload.
            var data = new { };
            var postData = GetPostDataJson(data, "queryWarehouse");
            var responseData = Request(CompanyInfo.Service.ApiUri, postData);
            if (!string.IsNullOrWhiteSpace(responseData))
            {
                var resJson = JObject.Parse(responseData);
                // A success code without a data array falls through to the exception, carrying
                // whatever msg the reply holds.
                if (resJson.Value<string>("code").Equals("0"))
                {
                    if (resJson.Value<JArray>("data") != null)
                        return resJson.Value<JArray>("data");
                }
                throw new Exception(resJson.Value<string>("msg"));
            }
            // An empty reply throws a generic message.
            throw new Exception("平台返回异常");
        }

        /// <summary>
        /// 获取渠道列表
        /// </summary>
        /// <returns></returns>
        List<JsonChannel> GetDeliveryWay(string warehouseID)
        {
            // Delivery ways are queried per warehouse id, not code.
            var data = new { warehouseId = warehouseID };
            var postData = GetPostDataJson(data, "queryDeliveryWay");
            var responseData = Request(CompanyInfo.Service.ApiUri, postData);
            if (!string.IsNullOrWhiteSpace(responseData))
            {
                var resJson = JObject.Parse(responseData);
                if (resJson.Value<string>("code").Equals("0"))
                {
                    var list = new List<JsonChannel>();
                    foreach (JToken item in resJson.Value<JArray>("data"))
                    {
                        // Each entry maps deliveryWay to the title and winitProductCode to the
                        // code later joined into channel codes.
                        list.Add(new JsonChannel { Title = item.Value<string>("deliveryWay"), Code = item.Value<string>("winitProductCode") });
                    }
                    return list;
                }
                throw new Exception(resJson.Value<string>("msg"));
            }
            throw new Exception("平台返回异常");
        }

        /// <summary>
        /// 请求WMS
        /// </summary>
        /// <param name="url">请求地址</param>
        /// <param name="postBody">发送流</param>
        /// <returns></returns>
        private static string Request(string url, string postBody)
        {
            // Posts the body with a JSON content type and decodes the returned bytes as UTF-8
            // text.
            var postBytes =  RequestLogisticsInfo.HttpWebClient(url, new RequestHeadData()
            {
                ContentType = "application/json"
            }, postBody);
            return Encoding.UTF8.GetString(postBytes);
        }
    }
}
