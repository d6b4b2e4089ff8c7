/*
 * Builds the JSON bodies for E56 submit, refresh and print requests, and masks the API token in
 * text before it is logged. Each body is an anonymous object whose ArrayList members are filled
 * after construction and then serialized with Json.NET.
 */
using System;
using System.Collections;
using Newtonsoft.Json;
using Garnevex.Logistics.Sdk.Common.Common;

namespace Garnevex.Logistics.Sdk.Logistics.E56
{
    /// <summary>
    /// E56物流实现帮助类
    /// </summary>
    public static class E56Helper
    {
        /// <summary>
        /// 获取E56订单下单数据
        /// </summary>
        /// <param name="requestSubLogisticsData"></param>
        /// <param name="apiToken"></param>
        /// <returns></returns>
        public static string GetSubmitOrderData(IRequestSubData requestSubLogisticsData, string apiToken, string sellerAccountName)
        {
            // The anonymous type's properties are read-only, but the ArrayList they hold can still
            // take items after construction.
            var e56SubmitRequest = new { ApiToken = apiToken, OrderList = new ArrayList() };
            // One order per request: OrderNo is the package number, BuyerId is always null, Remark
            // is empty, Currency is fixed at USD, and PackageType comes from the channel config.
            var oderinfo = new
            {
                OrderNo = requestSubLogisticsData.OrderInfo.PackageNumber,
                ChannelCode = requestSubLogisticsData.ChannelCode,
                SellerAccountName = sellerAccountName,
                BuyerId = default(string),
                Contact = requestSubLogisticsData.OrderInfo.Contact,
                Address1 = requestSubLogisticsData.OrderInfo.Address1,
                Address2 = requestSubLogisticsData.OrderInfo.Address2,
                City = requestSubLogisticsData.OrderInfo.City,
                Province = requestSubLogisticsData.OrderInfo.Province,
                CountryCode = requestSubLogisticsData.OrderInfo.CountryCode,
                Phone = requestSubLogisticsData.OrderInfo.Phone,
                PostCode = requestSubLogisticsData.OrderInfo.PostCode,
                Email = requestSubLogisticsData.OrderInfo.Email,
                Remark = string.Empty,
                OrderItemList = new ArrayList(),
                OrderCustoms = new
                {
                    Currency = "USD",
                    PackageType = CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo, "PackageType"),
                    CustomsItemList = new ArrayList()
                }
            };
            // Each order detail adds one item entry and one matching customs entry, with the same
            // quantity in both.
            foreach (var item in requestSubLogisticsData.OrderInfo.OrderDetails)
            {
                var orderItemInfo = new { Title = item.Title, ImageUrl = string.Empty, Link = string.Empty, Sku = item.SkuCode, Quantity = item.Quantity };
                oderinfo.OrderItemList.Add(orderItemInfo);
                // DeclareWeight is sent divided by 1000; with a fractional type, 1500 is sent as
                // 1.5.
                var orderDetal = new { Quantity = item.Quantity, NameEn = item.TradeNameEn, NameCn = item.TradeNameCn, Weight = (item.DeclareWeight / 1000), Value = item.DeclareValue };
                oderinfo.OrderCustoms.CustomsItemList.Add(orderDetal);
            }
            e56SubmitRequest.OrderList.Add(oderinfo);
            var jsondata = JsonConvert.SerializeObject(e56SubmitRequest);
            return jsondata;
        }

        /// <summary>
        /// The refresh body names its list OrdersList, not the OrderList key used for submission.
        /// </summary>
        internal static string E56GetRefreshData(string refreshNo, string apiToken)
        {
            var refreshDataModel = new { ApiToken = apiToken, OrdersList = new ArrayList() };
            var refresh = new { OrderId = refreshNo };
            refreshDataModel.OrdersList.Add(refresh);
            return JsonConvert.SerializeObject(refreshDataModel);
        }

        internal static string GetPrintOrderData(IRequestPrintData printData, string apiToken)
        {
            // The print options are sent as the strings "true" or "false": a config value of
            // exactly "1" gives "true", and any other or missing value gives "false". PrintBarcode
            // and PrintTime are fixed boolean false, and the PrintCargo value fills both
            // PrintCargo and CargoContent.
            var printModel = new
            {
                ApiToken = apiToken,
                PaperType = CompanyInfoConfig.TryGetValue(printData.ConfigInfos, "PrintPaperType"),
                FileType = "pdf",
                PrintBuyerId = CompanyInfoConfig.TryGetValue(printData.ConfigInfos, "PrintBuyerId") == "1" ? "true" : "false",
                PrintOrderNo = CompanyInfoConfig.TryGetValue(printData.ConfigInfos, "PrintOrderNo") == "1" ? "true" : "false",
                PrintSellerId = CompanyInfoConfig.TryGetValue(printData.ConfigInfos, "PrintSellerId") == "1" ? "true" : "false",
                PrintRemarks = CompanyInfoConfig.TryGetValue(printData.ConfigInfos, "PrintRemarks") == "1" ? "true" : "false",
                PrintDeclarationForm = CompanyInfoConfig.TryGetValue(printData.ConfigInfos, "PrintDeclarationForm") == "1" ? "true" : "false",
                PrintCargo = CompanyInfoConfig.TryGetValue(printData.ConfigInfos, "PrintCargo"),
                PrintBarcode = false,
                PrintImage = CompanyInfoConfig.TryGetValue(printData.ConfigInfos, "PrintImage") == "1" ? "true" : "false",
                PrintTime = false,
                CargoContent = CompanyInfoConfig.TryGetValue(printData.ConfigInfos, "PrintCargo"),
                OrdersList = new ArrayList()
            };
            // Every print number of every entry becomes an OrderId entry, and duplicates are kept.
            foreach (var item in printData.PrintDatas)
            {
                foreach (var printNo in item.PrintNos)
                {
                    var refresh = new { OrderId = printNo };
                    printModel.OrdersList.Add(refresh);
                }
            }
            return JsonConvert.SerializeObject(printModel);
        }

        /// <summary>
        /// 隐藏请求数据中的Token
        /// </summary>
        internal static string MaskToken(string data, string apiToken)
        {
            // The guard is needed because string.Replace throws on an empty search value; when
            // data or the token is empty, data is returned unchanged.
            if (string.IsNullOrEmpty(data) || string.IsNullOrEmpty(apiToken))
            {
                return data;
            }
            // Every occurrence is replaced, so with token "abc" the text {"ApiToken":"abc"}
            // becomes {"ApiToken":"******"}.
            return data.Replace(apiToken, "******");
        }
    }
}
