/*
 * Produces the carrier's access token and the JSON bodies for shipment booking and label reprint.
 * GetToken sends the account credentials to VerifyUri and returns the token, or throws the
 * reported status. The booking and reprint builders only serialize requests; sending them is left
 * to the caller. Both builders put the "Token" entry of the auth info into their headers rather
 * than calling GetToken themselves.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;
using System.Web;
using System.Collections.Generic;
using Garnevex.Logistics.Sdk.Logistics.DBang;
using System;
using System.Linq;

namespace Garnevex.Logistics.Sdk.Logistics.DHL
{
    internal static class DHLSystem
    {

        /// <summary>
        /// Sends the credentials as query parameters to VerifyUri. Returns "token" only when
        /// responseStatus.code equals "100000"; otherwise it throws.
        /// </summary>
        internal static string GetToken(ILogisticsAuthInfo AuthInfo, JsonCompanyService service)
        {
            // Both credentials are URL-encoded so that characters such as "&" or "=" cannot split
            // the query string.
            string accountCompanyId = HttpUtility.UrlEncode(CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccountId"));
            string accountPassWord = HttpUtility.UrlEncode(CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccountPwd"));
            string Url = service.VerifyUri + string.Format("?clientId={0}==&password={1}&returnFormat=json", accountCompanyId, accountPassWord);
            string tokenResult = Encoding.UTF8.GetString(Common.Common.HTTP.RequestLogisticsInfo.HttpWebClient(Url, null));
            // The URL is passed to the log with the password masked, together with the response.
            CompanyInfoHelper.LogAsyncObjData(null, service.VerifyUri + string.Format("?clientId={0}==&password=******&returnFormat=json", accountCompanyId), tokenResult);
            // The reply is expected to hold an "accessTokenResponse" object at its root. The
            // status and the token are read from inside that object.
            var jobj = JObject.Parse(tokenResult).Value<JObject>("accessTokenResponse");
            var responseStatus = jobj.Value<JObject>("responseStatus");
            if (responseStatus["code"].Value<string>().Equals("100000"))
            {
                return jobj.Value<string>("token");
            }
            else
            {
                // The exception message is "message:messageDetails" from the response status.
                throw new Exception(string.Format("{0}:{1}", responseStatus.Value<string>("message"), responseStatus.Value<string>("messageDetails")));
            }
        }
        /// <summary>
        /// Builds the shipment_bookRequest JSON for one order, sent as a single consolidated label.
        /// </summary>
        internal static string GetSystemJsonData(ILogisticsAuthInfo AuthInfo, string channelCode, OrderInfo orderInfo, List<ConfigInfo> configValues)
        {
            string ContentIndicator = null;
            if (orderInfo.IncludeBattery)
            {
                ContentIndicator = "04";//带电
            }
            else
            {
                ContentIndicator = "00";//不带电
            }
            decimal Insurance;
            // TryParse leaves Insurance at 0 when the "Insurance" config entry is missing or not
            // numeric.
            decimal.TryParse(CompanyInfoConfig.TryGetValue(configValues, "Insurance"), out Insurance);

            // The return, pickup and sender addresses are dereferenced directly below, so each
            // must be non-null.
            var ReturnAddress = orderInfo.ReturnAddress;
            var pickupAddress = orderInfo.PickupAddress;
            var senderAddress = orderInfo.SenderAddress;

            // The integer casts truncate weights in grams, so 150.9 becomes 150. A blank HsCode
            // falls back to a fixed code. piece_identifier joins the "ShipmentId" entry with the
            // package number, so "ABC" and "P001" give "ABCP001". merchant_reference uses
            // OrderRemark unless it is blank, otherwise PackageNumber. description_cn is filled
            // from the comma-joined English names.
            var label = new
            {
                address = new
                {
                    street_address = orderInfo.Address,
                    city = orderInfo.City,
                    country_code = orderInfo.CountryCode,
                    full_name = orderInfo.Contact,
                    phone_no = orderInfo.GetPhone(6),
                    postal_code = orderInfo.PostCode,
                    province = orderInfo.Province
                },
                return_address = new
                {
                    street_address = ReturnAddress.StreetAddress,
                    city = ReturnAddress.City,
                    country_code = ReturnAddress.CountryCode,
                    full_name = ReturnAddress.Name,
                    postal_code = ReturnAddress.PostCode,
                    province = ReturnAddress.Province
                },
                item = orderInfo.OrderDetails.Select(item => new
                {
                    content_indicator = ContentIndicator,
                    country_of_origin = orderInfo.CountryCode,
                    description_cn = item.TradeNameCn,
                    description_en = item.TradeNameEn,
                    description_local_language = item.TradeNameEn,
                    net_weight = (int)item.DeclareWeight,
                    net_weight_unit = "G",
                    hs_code = string.IsNullOrWhiteSpace(item.HsCode) ? "1234567890" : item.HsCode,
                    declaration_qty = item.Quantity,
                    declaration_value = item.DeclareValue,
                    sku = item.SkuCode
                }),
                piece_identifier = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "ShipmentId") + orderInfo.PackageNumber,
                description_cn = string.Join(",", orderInfo.OrderDetails.Select(p => p.TradeNameEn)),
                gross_weight = (int)orderInfo.TotalDeclareWeight,  //int 总重量
                gross_weight_unit = "G",
                content_indicator = ContentIndicator,
                value_amount = orderInfo.TotalDeclarePrice,
                value_currency_code = CompanyInfoConfig.TryGetValue(configValues, "Currency"),
                size_unit_of_measure = CompanyInfoConfig.TryGetValue(configValues, "LengthUnit"),
                incoterm_code = CompanyInfoConfig.TryGetValue(configValues, "Incoterm"),
                insurance = Insurance,
                service_code = channelCode,
                merchant_reference = string.IsNullOrWhiteSpace(orderInfo.OrderRemark) ? orderInfo.PackageNumber : orderInfo.OrderRemark,
            };
            // Wraps the label as the single element of consolidation_booking. The header and
            // pickup timestamps come from separate DateTime.Now calls with a UTC offset, so they
            // can differ slightly.
            var jsonPara = new
            {
                shipment_bookRequest = new
                {
                    header = new
                    {
                        authentication_token = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "Token"),
                        requested_timestamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                        language = "en",
                        consolidation_type = "LABEL",
                        version = "1.4"
                    },
                    pickup_booking = new
                    {
                        pickup_identifier = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "PickupId"),
                        sold_to_account_number = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "SoldtoId"),
                        requested_timestamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                        pickup_address = new
                        {
                            street_address = pickupAddress.StreetAddress,
                            city = pickupAddress.City,
                            country_code = pickupAddress.CountryCode,
                            full_name = pickupAddress.Name,
                            postal_code = pickupAddress.PostCode,
                            province = pickupAddress.Province
                        },
                        sender_information = new
                        {
                            street_address = senderAddress.StreetAddress,
                            street_address2 = string.Empty,
                            street_address3 = string.Empty,
                            city = senderAddress.City,
                            country_code = senderAddress.CountryCode,
                            full_name = senderAddress.Name,
                            postal_code = senderAddress.PostCode,
                            province = senderAddress.Province,
                        },
                        consolidation_booking = new[] { label },
                        print_options = new
                        {
                            label_format = "PDF",
                            page_size = "1x1",
                            resolution = "400x600"
                        }
                    }
                }
            };
            // The lazy item projection is enumerated here, during serialization.
            return JsonConvert.SerializeObject(jsonPara);
        }

        /// <summary>
        /// Builds the reprint request, with one consolidation_options entry for each print number.
        /// </summary>
        internal static string GetPrintJsoData(ILogisticsAuthInfo AuthInfo, List<string> printNos)
        {
            // Differs from booking in its header: consolidation type "LABELREPRINT" and language
            // "zh_CN". It also carries no addresses or label details, only the identifiers.
            var printParam = new
            {
                shipment_booking_printRequest = new
                {
                    header = new
                    {
                        consolidation_type = "LABELREPRINT",
                        requested_timestamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                        authentication_token = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "Token"),
                        version = "1.4",
                        language = "zh_CN"
                    },
                    pickup_booking = new
                    {
                        pickup_identifier = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "PickupId"),
                        sold_to_account_number = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "SoldtoId"),
                        consolidation_options = printNos.Select(p => new
                        {
                            consolidation_identifier = p
                        })
                    }
                }
            };
            // printNos is enumerated during serialization, so changes to the list after this call
            // do not affect the returned string.
            return JsonConvert.SerializeObject(printParam);
        }

    }
}
