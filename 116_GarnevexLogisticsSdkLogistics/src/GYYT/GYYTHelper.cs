/*
 * Builds the JSON body for the createOrder call. The customer code and verification token come
 * from the auth info under the keys shown. orderlist holds a single entry for the package, whose
 * goodslist maps each order detail to one line.
 */
using Newtonsoft.Json;
using System.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.GYYT
{
    /// <summary>
    /// 国洋运通请求数据
    /// </summary>
    internal static class GYYTHelper
    {
        /// <summary>
        /// 生成提交订单的请求：与取渠道、取面单同一账号字段，orderlist 中一个包裹
        /// </summary>
        public static string GetRequestData(ILogisticsAuthInfo logisticsAuthInfo, IRequestSubData data)
        {
            var order = data.OrderInfo;
            // Member names of the anonymous types become the JSON keys exactly as written, so
            // renaming one changes the field sent. "CostomerCode" is the auth-info key as it
            // stands.
            var query = new
            {
                customerCode = CompanyInfoConfig.TryGetValue(logisticsAuthInfo.AuthInfo, "CostomerCode"),
                verifyCode = CompanyInfoConfig.TryGetValue(logisticsAuthInfo.AuthInfo, "AccountToken"),
                method = "createOrder",
                orderlist = new[]
                {
                    new
                    {
                        // The package number is sent as orderno. Weights are divided by 1000: if
                        // the declared weights are integers the division truncates (1500 gives 1),
                        // while a decimal 1500 gives 1.5.
                        orderno = order.PackageNumber,
                        channelcode = data.ChannelCode,
                        recipient = order.Contact,
                        company = order.CompanyName,
                        address1 = order.Address1,
                        address2 = order.Address2,
                        city = order.City,
                        state = order.Province,
                        zipcode = order.PostCode,
                        country = order.CountryCode,
                        phone = order.PhoneAndTel,
                        email = order.Email,
                        weight = order.TotalDeclareWeight / 1000,
                        goodslist = order.OrderDetails.Select(d => new
                        {
                            sku = d.SkuCode,
                            cnname = d.TradeNameCn,
                            enname = d.TradeNameEn,
                            quantity = d.Quantity,
                            price = d.DeclareValue,
                            weight = d.DeclareWeight / 1000,
                            hscode = d.HsCode
                        })
                    }
                }
            };
            // Uses default settings, so null fields are written as null. The goods Select runs
            // lazily here, so a failure inside a detail surfaces during serialization.
            return JsonConvert.SerializeObject(query);
        }
    }
}
