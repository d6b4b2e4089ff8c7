/*
 * Turns a submit request into the carrier's order JSON, which ELTENIA.SubMit posts unchanged. Each
 * order detail becomes one records entry. The order totals are summed from those details, and the
 * recipient, channel and warehouse fields are copied from the request and its config values.
 */
using System;
using System.Collections;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Properties;
using Newtonsoft.Json;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;


namespace Garnevex.Logistics.Sdk.Logistics.ELTENIA
{
    public static class ELTENIAHelper
    {

        /// <summary>
        /// Builds the ELTENIA order JSON. totalMoneyWorth and actualWeight are sums of per-unit value
        /// times quantity. For example, 2 units at 1.5 plus 1 unit at 3 gives 6.
        /// </summary>
        public static string CreateData(IRequestSubData requestSubLogisticsData, ILogisticsAuthInfo _logisticsAuthInfo)
        {
            string AccessToken = _logisticsAuthInfo.AuthInfo.TryGetValue("Token");

            ArrayList arrItems = new ArrayList();
            double priceCount = 0;
            double weightCount = 0;
            // Details keep their input order in records. An empty detail list gives an empty
            // records array and totals of 0.
            foreach (var match in requestSubLogisticsData.OrderInfo.OrderDetails)
            {
                var hostsSecond = new
                {
                    itemCode = match.SkuCode,
                    itemCount = match.Quantity,
                    itemNameCn = match.TradeNameCn,
                    itemNameEn = match.TradeNameEn,
                    itemWeight = match.DeclareWeight,
                    itemPrice = match.DeclareValue
                };

                // Declared value and weight are parsed from their string form and multiplied by
                // quantity before being added to the running totals.
                priceCount += double.Parse(match.DeclareValue.ToString()) * match.Quantity;

                weightCount += double.Parse(match.DeclareWeight.ToString()) * match.Quantity;

                arrItems.Add(hostsSecond);
            }



            // guid and shopOrderId both carry PackageNumber, and createAwbDate is the local clock
            // at build time. Only actualWeight is rounded, to 3 places: 3 units of 0.3333 sum to
            // 0.9999 and are sent as 1. totalMoneyWorth is sent unrounded, and currency is fixed
            // to USD.
            var request = new
            {
                guid = requestSubLogisticsData.OrderInfo.PackageNumber, //这个一定要唯一。
                createAwbDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                shopPlatform = requestSubLogisticsData.OrderInfo.PlatformType,
                recipient = requestSubLogisticsData.OrderInfo.Contact,
                phoneNumber1 = requestSubLogisticsData.OrderInfo.PhoneOrTel,
                recipientCountry = requestSubLogisticsData.OrderInfo.CountryCode,
                recipientCountryEn = requestSubLogisticsData.OrderInfo.CountryEn,
                stateOrProvince = requestSubLogisticsData.OrderInfo.Province,
                city = requestSubLogisticsData.OrderInfo.City,
                address1 = requestSubLogisticsData.OrderInfo.Address,
                postCode = requestSubLogisticsData.OrderInfo.PostCode,
                currency = "USD",
                remark = requestSubLogisticsData.OrderInfo.OrderRemark,
                totalMoneyWorth = priceCount, //总申报价值
                shopOrderId = requestSubLogisticsData.OrderInfo.PackageNumber,
                serviceCodeApi = requestSubLogisticsData.ChannelCode,
                warehouseCode = requestSubLogisticsData.ConfigInfo.TryGetValue("warehouseCode"),
                actualWeight = Math.Round(weightCount,3), //总申报重量
                forecastPkgs = requestSubLogisticsData.OrderInfo.TrackingNo,
                records = arrItems

            };

            return JsonConvert.SerializeObject(request);
        }
    }
}
