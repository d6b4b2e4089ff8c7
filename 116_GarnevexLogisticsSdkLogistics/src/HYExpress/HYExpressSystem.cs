/*
 * Calls the HYExpress service through a single SOAP entry point that carries a method name and a
 * JSON parameter string and returns a JSON string inside the XML reply. Every operation goes
 * through HttpPost, which reads the API URI from the static CompanyInfo and the token and key from
 * the auth info, so CompanyInfo must be set first. Submitting creates the order and then asks for
 * its tracking number by package number. Printing requests labels for all print numbers in one
 * call, and channel listing reads the shipping methods. Each caller treats a success field equal
 * to "1" as success.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;
using System.Web;
using System.Xml;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.HYExpress
{
    public static class HYExpressSystem
    {
        /// <summary>
        ///     公司信息
        /// </summary>
        public static ILogisticsCompanyInfo CompanyInfo;

        private static string HttpPost(ILogisticsAuthInfo AuthInfo, string method, string param)
        {
            // Builds the envelope around the JSON. Token, key and method name are inserted as they
            // are, while the JSON is XML-escaped so its quotes and angle brackets survive inside
            // paramsJson.
            string url = CompanyInfo.Service.ApiUri;
            var reqheadData = new RequestHeadData
            {
                ContentType = "text/xml; charset=utf-8"
            };
            var token = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccountToken");
            var apiKey = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "appKey");
            string param2 = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><ServiceEntrance xmlns=\"http://tempuri.org/\" xmlns:i=\"http://www.w3.org/2001/XMLSchema-instance\"><appToken>" + token + "</appToken><appKey>" + apiKey + "</appKey><serviceMethod>" + method + "</serviceMethod><paramsJson>" + SecurityElement.Escape(param) + "</paramsJson></ServiceEntrance></s:Body></s:Envelope>";
            byte[] returnData = RequestLogisticsInfo.HttpWebClient(url, reqheadData, param2);
            var result = Encoding.UTF8.GetString(returnData);
            XmlDocument doc = new XmlDocument();
            // A null resolver stops the parser from fetching external resources named in the
            // reply.
            doc.XmlResolver = null;
            doc.LoadXml(result);
            // InnerText joins the text of every node in the reply, which yields the JSON string
            // the callers parse.
            return doc.InnerText;
        }

        public static IResponseSubResult GetSubmitData(ILogisticsAuthInfo AuthInfo, IRequestSubData data)
        {
            // Follows the same retry rule as the other systems: one extra attempt only when the
            // exception message contains 404, otherwise the message becomes the failed result.
            int nError = 0;
            do
            {
                var requestData = GetSystemJsonData(data.ChannelCode, data.OrderInfo, data.ConfigInfo);
                try
                {
                    var result = HttpPost(AuthInfo, "createorder", requestData);
                    var model = JObject.Parse(result);
                    // Logging comes after parsing, so a reply that is not JSON is never logged
                    // before the exception handler takes over.
                    CompanyInfoHelper.LogAsyncObjData(data, requestData, result);

                    if (string.Equals(model["success"].Value<string>(), "1"))
                    {
                        // A created order is followed by a second call that looks up the tracking
                        // number by reference_no, which GetSystemJsonData sets to the package
                        // number.
                        result = HttpPost(AuthInfo, "gettrackingnumber", "{\"reference_no\":\"" + data.OrderInfo.PackageNumber + "\"}");
                        CompanyInfoHelper.LogAsyncObjData(data, data.OrderInfo.PackageNumber, result);
                        model = JObject.Parse(result);
                        // If this lookup fails, model now holds the lookup reply, so the failure
                        // below reports that reply's cnmessage rather than the creation reply's.
                        if (string.Compare(model["success"].Value<string>(), "1") == 0)
                        {
                            string trackingno = model["data"]["shipping_method_no"].Value<string>();
                            // Besides the tracking number, the package number also serves as the
                            // print and refresh key for later calls.
                            return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                            {
                                IsSuccess = true,
                                TrackingNo = trackingno,
                                PrintNo = data.OrderInfo.PackageNumber,
                                RefreshNo = data.OrderInfo.PackageNumber
                            };
                        }
                    }
                    // cnmessage is URL-decoded before it is returned as the error text.
                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                    {
                        IsSuccess = false,
                        ErrorMessages = HttpUtility.UrlDecode(model["cnmessage"].ToString())
                    };
                }
                catch (Exception ex)
                {
                    nError++;
                    if (ex.Message.Contains("404") && nError < 2)
                    {
                        continue;
                    }
                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                    {
                        IsSuccess = false,
                        ErrorMessages = ex.Message
                    };
                }
            } while (true);
        }

        #region 获取申报标签

        /// <summary>
        ///     获取物流订单申报标签
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <param name="data">接口提交数据</param>
        /// <returns></returns>
        public static IResponsePrintResult GetPrintResult(ILogisticsAuthInfo AuthInfo, IRequestPrintData data)
        {
            // Collects every print number from all print data entries into one list, so a single
            // getnewlabel call covers them all.
            List<dynamic> shipping_method_nos = new List<dynamic>();
            foreach (var printNo in data.PrintDatas.SelectMany(p => p.PrintNos))
            {
                shipping_method_nos.Add(new { waybill_num = printNo });
            }

            // Label type, print area and the printed-field options come from the request's config
            // values, while the label size is fixed at "2".
            var param = JsonConvert.SerializeObject(new
            {
                printparam = new
                {
                    lable_type = CompanyInfoConfig.TryGetValue(data.ConfigInfos, "CententType"),
                    lable_size = "2",
                    print_area = CompanyInfoConfig.TryGetValue(data.ConfigInfos, "PrintPaperType"),
                    config_info = new
                    {
                        printsenderuserid = CompanyInfoConfig.TryGetValue(data.ConfigInfos, "PrintBuyerId"),
                        printprdatetime = CompanyInfoConfig.TryGetValue(data.ConfigInfos, "PrintTime"),
                        printproductweight = CompanyInfoConfig.TryGetValue(data.ConfigInfos, "PrintWeight"),
                        printprognname = CompanyInfoConfig.TryGetValue(data.ConfigInfos, "PrintCargo")
                    }
                },
                shipping_method_nos = shipping_method_nos
            });
            var json = HttpPost(AuthInfo, "getnewlabel", param);
            CompanyInfoHelper.LogAsyncObjData(data, param, json);
            var model = JObject.Parse(json);
            if (string.Equals(model["success"].Value<string>(), "1"))
            {
                // Only the first entry of data supplies the returned URL, even when several
                // numbers were sent.
                return new ResponsePrintResult
                {
                    IsSuccess = true,
                    Url = model["data"][0]["lable_file"].Value<string>()
                };
            }
            return new ResponsePrintResult
            {
                IsSuccess = false,
                ErrorMessages = model["cnmessage"].Value<string>()
            };
        }

        #endregion 获取申报标签

        #region System JOSN DATA 系统专有

        /// <summary>
        ///     系统专有数据
        /// </summary>
        /// <param name="channelCode"></param>
        /// <param name="order"></param>
        /// <param name="configValues"></param>
        /// <returns></returns>
        private static string GetSystemJsonData(string channelCode, OrderInfo order, List<ConfigInfo> configValues)
        {
            // Builds the createorder JSON. It holds one item per order line with quantity and
            // declared unit value as strings, a sender taken from the order's sender address, and
            // a receiver taken from the order itself.
            List<dynamic> items = new List<dynamic>();
            decimal declareTotal = 0;
            foreach (var detailTemp in order.OrderDetails)
            {
                // Items keep the order of the lines, and every item carries the same configured
                // currency in sales_value_currency.
                declareTotal += detailTemp.DeclareValue * detailTemp.Quantity;
                items.Add(new
                {
                    sku = detailTemp.SkuCode,
                    product_enname = detailTemp.TradeNameEn,
                    product_cnname = detailTemp.TradeNameCn,
                    qty = detailTemp.Quantity.ToString(),
                    sales_value = detailTemp.DeclareValue.ToString(),
                    sales_value_currency = CompanyInfoConfig.TryGetValue(configValues, "declareUnitCode"),
                    hs_code = detailTemp.HsCode,
                    memo = detailTemp.Remark,
                    image_url = detailTemp.ImageUrl
                });
            }
            var addressTemp = order.SenderAddress;
            dynamic iosss = null;
            var tt = "OT";
            // For EU orders, ioss is a one-element array serialized as {"tt":"IO","number":<IOSS
            // number>}. Otherwise ioss stays null and is written as null.
            if (order.IsEU)
            {
                tt = "IO";
            }
            if (order.IsEU)
            {
                iosss = new[] { new { tt, number = order.IossNumber } };
            }
            // customer_number and reference_no both carry the package number, and reference_no is
            // the key the tracking-number lookup uses. total_amount is the declared weight passed
            // through ConvertToKG(3), sent as a string.
            return JsonConvert.SerializeObject(new
            {
                customer_number = order.PackageNumber,
                channel_code = channelCode,
                reference_no = order.PackageNumber,
                total_amount = order.TotalDeclareWeight.ConvertToKG(3).ToString(),
                pakage_count = "1",
                shipping_method_name = CompanyInfoConfig.TryGetValue(configValues, "LogisticsTypeValue"),
                goods_type = CompanyInfoConfig.TryGetValue(configValues, "CargoType"),
                mail_cargo_type = "",
                to_waybill_number = "",
                order_memo = order.OrderRemark,
                sender = new
                {
                    sender = addressTemp.Name,
                    company = addressTemp.CompanyName,
                    country_code = addressTemp.CountryCode,
                    address = addressTemp.StreetAddress,
                    city = addressTemp.City,
                    state = addressTemp.Province,
                    zip_code = "",
                    postcode = addressTemp.PostCode,
                    tel = addressTemp.Tel,
                    fax = addressTemp.Phone,
                    email = "",
                    doorplate = "",
                },
                receiver = new
                {
                    name = order.Contact,
                    company = "",
                    country_code = order.CountryCode,
                    address = order.Address,
                    city = order.City,
                    state = order.Province,
                    zip_code = "",
                    postcode = order.PostCode,
                    tel = order.Tel,
                    fax = order.Phone,
                    email = order.Email,
                    tax_number = "",
                    tax_id = "",
                    tax_type = "",
                    doorplate = "",
                },
                ioss = iosss,
                items = items
            });
        }

        #endregion System JOSN DATA 系统专有

        #region 物流渠道

        /// <summary>
        /// 获取物流渠道
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <returns></returns>
        public static List<JsonChannel> GetLogisticsChannels(ILogisticsAuthInfo AuthInfo)
        {
            // Sends getshippingmethod with an empty parameter and maps each entry's code and
            // cnname to a channel. A reply whose success is not "1" yields an empty list rather
            // than an error.
            List<JsonChannel> warehouse = new List<JsonChannel>();
            var json = HttpPost(AuthInfo, "getshippingmethod", String.Empty);
            var model = JObject.Parse(json);
            if (string.Equals(model["success"].Value<string>(), "1"))
            {
                JArray array = model["data"].Value<JArray>();
                for (int i = 0; i < array.Count; i++)
                {
                    var child = new JsonChannel
                    {
                        Code = array[i].Value<string>("code"),
                        Title = array[i].Value<string>("cnname")
                    };
                    warehouse.Add(child);
                }
            }
            return warehouse;
        }

        #endregion
    }
}
