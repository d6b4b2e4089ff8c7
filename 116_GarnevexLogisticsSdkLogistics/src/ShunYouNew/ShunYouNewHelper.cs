/*
 * Builds the JSON order body for the submit call and decides which number stands as the tracking
 * number. GetOrderData wraps one package, with one product per order detail, inside the token
 * envelope and serializes it. UseSyOrderNo reads the OrderNoType setting, which both submit and
 * refresh consult.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.ShunYouNew
{
    public static class ShunYouNewHelper
    {
        public static string GetOrderData(IRequestSubData requestSubLogisticsData, ILogisticsCompanyInfo info, ILogisticsAuthInfo _logisticsAuthInfo)
        {
            // Anonymous types are read-only, but packageList is an ArrayList, so the package can
            // still be added after the envelope exists.
            var data = new
            {
                apiDevUserToken = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "DeveloperToken"),
                apiLogUserToken = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "UserToken"),
                data = new
                {
                    packageList = new ArrayList()
                }
            };

            var senderAddress = requestSubLogisticsData.OrderInfo.SenderAddress;
            var package = new
            {
                customerOrderNo = requestSubLogisticsData.OrderInfo.PackageNumber,
                syOrderNo = requestSubLogisticsData.OrderInfo.TrackingNo,
                trackingNumber = requestSubLogisticsData.OrderInfo.TrackingNo,
                shippingMethodCode = requestSubLogisticsData.ChannelCode,
                declareValue = requestSubLogisticsData.OrderInfo.TotalDeclarePrice,
                length = 0,
                width = 0,
                height = 0,
                totalWeight = requestSubLogisticsData.OrderInfo.TotalDeclareWeight / 1000,
                shipToName = requestSubLogisticsData.OrderInfo.Contact,
                shipToCountry = requestSubLogisticsData.OrderInfo.CountryCode,
                shipToPostCode = requestSubLogisticsData.OrderInfo.PostCode,
                shipToProvince = requestSubLogisticsData.OrderInfo.Province,
                shipToCity = requestSubLogisticsData.OrderInfo.City,
                shipToStreet = requestSubLogisticsData.OrderInfo.Address.Replace("\r\n", ""),
                shipToTel = string.IsNullOrWhiteSpace(requestSubLogisticsData.OrderInfo.Tel) || requestSubLogisticsData.OrderInfo.Tel.Length < 4 ? requestSubLogisticsData.OrderInfo.Phone : requestSubLogisticsData.OrderInfo.Tel,
                shipToMobile = string.IsNullOrWhiteSpace(requestSubLogisticsData.OrderInfo.Phone) || requestSubLogisticsData.OrderInfo.Phone.Length < 4 ? requestSubLogisticsData.OrderInfo.Tel : requestSubLogisticsData.OrderInfo.Phone,
                shipToEmail = requestSubLogisticsData.OrderInfo.Email,
                shipToCode = requestSubLogisticsData.OrderInfo.TaxId,
                shipToIossCode = requestSubLogisticsData.OrderInfo.IossNumber,
                shipperName = senderAddress?.Name ?? "",
                shipperTel = senderAddress?.Phone ?? "",
                shipperPostCode = senderAddress?.PostCode ?? "",
                shipperProvince = senderAddress?.FullAddress ?? "",
                shipperCity = senderAddress?.StreetAddress ?? "",
                shipperCountry = "CN",
                shipperRegion = senderAddress?.Province ?? "",
                shipperCounty = senderAddress?.City ?? "",
                shipperStreet = "",
                shipperEmail = senderAddress.Email,
                isInsure = requestSubLogisticsData.GetConfig("IsInsure", "0"),
                goodsType = "000",
                productList = new ArrayList()
            };

            // One product entry is added per order detail, in order; no details gives an empty
            // productList.
            foreach (var each in requestSubLogisticsData.OrderInfo.OrderDetails)
            {
                var product = new
                {
                    sku = each.SkuCode,
                    productNameEn = each.TradeNameEn,
                    productNameCn = each.TradeNameCn,
                    quantity = each.Quantity,
                    declareValue = each.DeclareValue,
                    customsCode = each.HsCode
                };
                package.productList.Add(product);
            }
            data.data.packageList.Add(package);
            return JsonConvert.SerializeObject(data);
        }

        #region
        /// <summary>
        /// 要不要使用 顺友的订单号
        /// </summary>
        /// <param name="configInfo">the submit's settings, which refresh is also given</param>
        /// <returns></returns>
        public static bool UseSyOrderNo(List<ConfigInfo> configInfo)
        {
            var orderNoType = CompanyInfoConfig.TryGetValue(configInfo, "OrderNoType");
            // A blank or missing OrderNoType counts as "1", so the default is true; any other
            // value, such as "2", gives false.
            if (string.IsNullOrWhiteSpace(orderNoType))
                orderNoType = "1";
            return orderNoType == "1";
        }
        #endregion
    }
}
