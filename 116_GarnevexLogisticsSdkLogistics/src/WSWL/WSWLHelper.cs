/*
 * Holds the HTTP transport and the order payload builder used by the WSWL provider. Post sends a
 * UTF-8 JSON body and returns the reply text, including the body of an HTTP error reply, so
 * callers can still read the provider's ask and Error fields. GetSubmitData shapes an order into
 * nested value tuples whose positional Item keys, not element names, form the JSON the carrier
 * receives.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Common.Common;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Garnevex.Logistics.Sdk.Logistics.WSWL
{
    public static class WSWLHelper
    {
        public static string Post(string address, string json)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    // UploadData without a method argument issues a POST; the reply bytes are
                    // decoded as UTF-8.
                    var bytes = client.UploadData(address, Encoding.UTF8.GetBytes(json));
                    return Encoding.UTF8.GetString(bytes);
                }
            }
            catch (WebException ex)
            {
                // An error status still carries a response, and its body is returned just like a
                // success body. Failures with no response, such as an unreachable host, are
                // rethrown with their original stack.
                var response = ex.Response;
                if (response != null)
                {
                    using (response)
                    {
                        using (var stream = response.GetResponseStream())
                        using (var reader = new StreamReader(stream, Encoding.UTF8))
                        {
                            return reader.ReadToEnd();
                        }
                    }
                }

                throw;
            }

        }
        /// <summary>
        /// Weights are divided by 1000 as decimals, so 2500 becomes 2.5 with no rounding. The count
        /// sent is the number of detail lines, not the sum of quantities. The outer tuple has the
        /// same shape as the other requests: payload, token, key, then createOrder.
        /// </summary>
        public static object GetSubmitData(IRequestSubData requestSubLogisticsData, string appToken, string appKey)
        {

            var order = requestSubLogisticsData.OrderInfo;
            var config = requestSubLogisticsData.ConfigInfo;

            // The ten-element inner tuple serializes as Item1 to Item7 plus Rest, whose Item1,
            // Item2 and Item3 hold the consignee tuple, the sender tuple and the item list. The
            // eleven- and thirteen-element address tuples nest the same way, so adding or moving
            // an element shifts every later key.
            return (

            (
                order.PackageNumber,
                requestSubLogisticsData.ChannelCode,
                order.CountryCode,
                order.TotalDeclareWeight / 1000m, //单位unit:KG
                order.OrderDetails.Count,
                CompanyInfoConfig.TryGetValueNumber(config, "InsuranceValue"),
                CompanyInfoConfig.TryGetValue(config, "MailCargoType"),
                (
                    order.Address,
                    "",
                    "",
                    order.Contact,
                    order.Tel,
                    order.Phone,
                    order.PostCode,
                    order.Province,
                    order.City,
                    order.TaxId,
                    order.CompanyName
                ),
                (
                    order.SenderAddress.CompanyName,
                    order.SenderAddress.CountryCode,
                    order.SenderAddress.Province,
                    order.SenderAddress.City,
                    order.SenderAddress.FullAddress,
                    order.SenderAddress.PostCode,
                    order.SenderAddress.CityCode,
                    order.SenderAddress.Name,
                    order.SenderAddress.Tel,
                    order.SenderAddress.Phone,
                    order.SenderAddress.Email,
                    order.SenderAddress.Fax,
                    order.OrderRemark
                ),
                order.OrderDetails.Select(detail => (
                    detail.TradeNameEn,
                    detail.TradeNameCn,
                    detail.DeclareWeight / 1000m, //重量单位 KG
                    detail.Quantity,
                    detail.DeclareValue,
                    detail.Currency,
                    detail.HsCode,
                    detail.Remark,
                    detail.LinkUrl,
                    detail.SkuCode
                    )).ToList()

            ), appToken, appKey, "createOrder");
        }

    }
}
