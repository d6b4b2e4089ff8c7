/*
 * Creates shipments, fetches tracking numbers, fetches labels and lists shipping channels through
 * a carrier endpoint that takes one entry call named by a service method: createorder,
 * gettrackingnumber, getnewlabel or getshippingmethod. Each public method builds a body holding
 * the account credentials, the method name and a JSON parameter string, posts it with
 * RequestLogisticsInfo.HttpWebClient to a URI taken from the static CompanyInfo, and reads the
 * success, data and message fields of the JSON reply. Most carriers get a SOAP envelope whose
 * ServiceEntranceResult element carries that JSON. For SuDiJFK, order creation and channel listing
 * use a form-encoded body and a bare JSON reply. CompanyInfo must be set before any call; submit,
 * refresh and print turn exceptions into failed results, while channel listing lets them
 * propagate.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Properties;
using Garnevex.Logistics.Sdk.Model;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Garnevex.Logistics.Sdk.Enums;
using System.Xml;
using System;
using System.Text;
using System.Net;

namespace Garnevex.Logistics.Sdk.Logistics.SuDi
{
    /// <summary>
    /// 速递通用类（承接速递各项业务）
    /// </summary>
    public static class SuDiSystem
    {

        /// <summary>
        /// One value shared by every caller of this class. Its Service supplies the submit, query,
        /// print and channel URIs. Its Code chooses the fields built in CreateData and the request
        /// format in GetLogisticsChannels.
        /// </summary>
        public static Garnevex.Logistics.Sdk.Common.Common.ILogisticsCompanyInfo CompanyInfo;
        /// <summary>
        /// 获得 提交处理后的结果
        /// </summary>
        /// <param name="AuthInfo">身份认证对象</param>
        /// <param name="data">货运单对象</param>
        /// <returns></returns>
        public static IResponseSubResult GetSubmitData(ILogisticsAuthInfo AuthInfo, IRequestSubData data)
        {
            // Order of steps: CreateData turns the order into JSON, the private overload wraps it
            // for the carrier, the body is posted to SubmitUri, and the reply is read. Any
            // exception on the way, such as a reply that is not JSON or lacks an expected element,
            // ends in the catch below as a failed result carrying the exception message.
            try
            {
                string result = string.Empty;
                // The body format is chosen here by data.CompanyCode, while CreateData reads
                // CompanyInfo.Code, so both are expected to name the same carrier.
                string xmldata = GetSubmitData(AuthInfo, CreateData(data.ChannelCode, data.OrderInfo, data.ConfigInfo), data.CompanyCode);
                // In the SOAP body every ampersand is blanked out, in credentials too (the order
                // JSON writes its own as escapes), as a bare ampersand is not well-formed XML. The
                // SuDiJFK form body encodes its values instead, so its ampersands are separators.
                if (data.CompanyCode != LogisticsCompanyEnum.SuDiJFK)
                    xmldata = xmldata.Replace("&", " ");

                // The SuDiJFK reply is parsed directly as JSON, with no SOAP wrapper to unpack.
                if (data.CompanyCode == LogisticsCompanyEnum.SuDiJFK)
                {
                    RequestHeadData config = new RequestHeadData
                    {
                        ContentType = "application/x-www-form-urlencoded"
                    };
                    result = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.SubmitUri, config, xmldata));

                    JObject resultdata = JObject.Parse(result);

                    // Only the string "1" counts as success. Any other value, or a missing success
                    // field (which casts to null), takes the failure branch.
                    if ((string)resultdata["success"] == "1")
                    {
                        // If data is missing, orderData is null and the indexer below throws. If
                        // data is not an object, the cast throws. Either way the catch returns a
                        // failed result.
                        JObject orderData = (JObject)resultdata["data"];
                        // shipping_method_no becomes TrackingNo, and refrence_no fills both
                        // RefreshNo and PrintNo. The keys must match the reply exactly.
                        string trackingNo = (string)orderData["shipping_method_no"];
                        string cargoCode = (string)orderData["refrence_no"];
                        return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                        {
                            IsSuccess = true,
                            TrackingNo = trackingNo,
                            RefreshNo = cargoCode,
                            PrintNo = cargoCode
                        };
                    }
                    else
                    {
                        // This branch reports only cnmessage, while the SOAP branch below joins
                        // the Chinese and English messages.
                        string err = resultdata.Value<string>("cnmessage");
                        return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                        {
                            ErrorMessages = err,
                            IsSuccess = false
                        };
                    }
                }
                else
                {
                    RequestHeadData config = new RequestHeadData
                    {
                        ContentType = "text/xml; charset=utf-8",
                        SoapAction = "http://tempuri.org/ServiceEntrance"
                    };

                    result = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.SubmitUri, config, xmldata));

                    // The request and reply are logged before parsing, so replies that fail to
                    // parse are still recorded. The SuDiJFK branch above logs nothing.
                    CompanyInfoHelper.LogAsyncObjData(data, xmldata, result);

                    XmlDocument xmlDoc = new XmlDocument();
                    // With no resolver, LoadXml fetches no external DTDs or entities that the
                    // reply may reference.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(result);
                    // The JSON reply is the text of the first ServiceEntranceResult element. If
                    // there is none, the list indexer yields null, InnerText throws, and the catch
                    // reports the failure.
                    string responsedata = xmlDoc.GetElementsByTagName("ServiceEntranceResult")[0].InnerText;
                    var responseJson = JObject.Parse(responsedata);
                    // data is cast before success is checked. A failure reply whose data is
                    // present but not an object therefore ends in the catch with the cast's
                    // message instead of cnmessage.
                    var rest = (JObject)responseJson["data"];
                    if ((string)responseJson["success"] == "1")
                    {
                        var trackingNumber = (string)rest["shipping_method_no"];
                        var cargoCode = (string)rest["refrence_no"];
                        return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                        {
                            IsSuccess = true,
                            TrackingNo = trackingNumber,
                            RefreshNo = cargoCode,
                            PrintNo = cargoCode
                        };
                    }
                    else
                    {
                        string cnerr = responseJson.Value<string>("cnmessage");
                        // The two messages are joined with a slash. For example, cnmessage "X" and
                        // enmessage "Y" give "X/Y", and a missing enmessage gives "X/".
                        string enerr = (string)responseJson["enmessage"];
                        return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                        {
                            ErrorMessages = cnerr + "/" + enerr,
                            IsSuccess = false
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception type is caught, so callers of this method see failures only
                // through IsSuccess and ErrorMessages.
                return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                {
                    ErrorMessages = ex.Message,
                    IsSuccess = false
                };
            }
        }

        /// <summary>
        /// 创建单
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <param name="jsondata"></param>
        /// <param name="company"></param>
        /// <returns></returns>
        private static string GetSubmitData(ILogisticsAuthInfo AuthInfo, string jsondata, LogisticsCompanyEnum company)
        {
            // The company argument, not CompanyInfo, decides between the form body and the SOAP
            // envelope.
            if (company == LogisticsCompanyEnum.SuDiJFK)
            {
                // The form body of the other SuDiJFK calls, each value form-encoded, so a plus,
                // percent or ampersand in it reaches the server as it is.
                return GetXmlData(AuthInfo, "createorder", jsondata, company);
            }
            else
            {
                // The envelope has the same shape as the ones built in NumberData, GetJsonStr and
                // GetXmlData. Only the service method and the JSON differ.
                StringBuilder sb = new StringBuilder();
                sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                sb.Append("<s:Envelope xmlns:s =\"http://schemas.xmlsoap.org/soap/envelope/\">");
                sb.Append("<s:Body>");
                sb.Append(" <ServiceEntrance xmlns=\"http://tempuri.org/\" xmlns:i =\"http://www.w3.org/2001/XMLSchema-instance\">");
                // AccountId fills appToken and AccountPwd fills appKey. The same mapping is used
                // in every request built in this class.
                sb.AppendFormat("<appToken>{0}</appToken>", AuthInfo.AuthInfo.TryGetValue("AccountId"));
                sb.AppendFormat("<appKey>{0}</appKey>", AuthInfo.AuthInfo.TryGetValue("AccountPwd"));
                sb.AppendFormat("<serviceMethod>{0}</serviceMethod>", "createorder");
                // The JSON goes into the element text as it is; CreateData writes the order's <, >
                // and & as JSON escapes, so the order data cannot break the envelope.
                sb.AppendFormat("<paramsJson>{0}</paramsJson>", jsondata);
                sb.Append("</ServiceEntrance>");
                sb.Append("</s:Body>");
                sb.Append("</s:Envelope>");
                return sb.ToString();
            }
        }

        /// <summary>
        /// 生成data
        /// </summary>
        /// <param name="order"></param>
        /// <param name="configValues"></param>
        /// <returns></returns>
        private static string CreateData(string channelCode, OrderInfo order, List<ConfigInfo> configValues)
        {
            object req;
            AddressInfo sender = order.SenderAddress;
            req = null;

            // The product entry is built only for EU orders of carriers other than SuDiABDXLFOV.
            // In every other case req stays null and product is sent as JSON null.
            if (CompanyInfo.Code != LogisticsCompanyEnum.SuDiABDXLFOV)
            {
                // req is created only when IsEU is true, so the object sent always has type "IO".
                // For example, IsEU with IossNumber "N1" gives [{"type":"IO","number":"N1"}].
                string IossType = "OT";//无
                if (order.IsEU)
                {
                    IossType = "IO";
                }
                if (order.IsEU)
                {
                    req = new[] { new { type = IossType, number = order.IossNumber } };
                }
            }

            // For SuDiPoste with config ToCompanyName "Y", the receiver's company field is sent
            // with the contact name. The assignment writes into the order object passed in.
            if (CompanyInfo.Code == LogisticsCompanyEnum.SuDiPoste && configValues.TryGetValue("ToCompanyName") == "Y")
            {
                order.CompanyName = order.Contact;
            }

            //提交包裹数据
            var request = new
            {
                mailNo = order.PackageNumber,
                channel_code = channelCode,
                input_code = "",
                weight = order.TotalDeclareWeight / 1000,
                packages = "1",
                customsType = configValues.TryGetValue("DeclareTypes"),
                vat_number = configValues.TryGetValue("VatNum"),
                oss_number = order.IossNumber,
                is_func = configValues.TryGetValue("IsRetrun"),
                dispatch_no = "",
                invoice_remark = "",
                Cargo = configValues.TryGetValue("CargoType"),
                sender = new { name = sender.Name, company = "", country_code = sender.CountryCode, address = sender.StreetAddress, city = sender.City, province = sender.Province, area = "", postcode = sender.PostCode, mobile = sender.Phone, tel = sender.Tel, email = sender.Email, fax = sender.Fax },
                receiver = new { name = order.Contact, company = order.CompanyName, country_code = order.CountryCode, street = order.Address1 + " " + order.Address2, city = order.City, province = order.Province, area = "", postcode = order.PostCode, tel = order.GetTel(6), mobile = order.GetPhone(6), email = order.Email, house_no = "", tax_no = "", contract_no = "", invoice_no = "", vat = order.TaxId },
                invoice = new ArrayList(),
                product = req
            };

            //报关明细
            foreach (OrderDetailInfo detail in order.OrderDetails)
            {
                // Each order detail becomes one invoice line. unit_code comes from the single
                // config key "unit", so every line carries the same unit.
                var invoiceItem = new { sku = detail.SkuCode, invoice_enname = detail.TradeNameEn, invoice_cnname = detail.TradeNameCn, invoice_quantity = detail.Quantity, unit_code = configValues.TryGetValue("unit"), hs_code = detail.HsCode, invoice_unitcharge = detail.DeclareValue, invoice_note = detail.Remark, invoice_url = "", invoice_info = "" };
                request.invoice.Add(invoiceItem);
            }

            //序列化
            return JsonConvert.SerializeObject(request, new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeHtml });

        }

        /// <summary>
        /// 获得下单后的追踪号
        /// </summary>
        /// <param name="AuthInfo">身份认证对象</param>
        /// <param name="data">订单号</param>
        /// <returns></returns>
        public static IResponseRefreshResult GetRefreshData(ILogisticsAuthInfo AuthInfo, IRequestRefreshData data)
        {
            // Sends gettrackingnumber with RefreshNo as order_id to QueryUri. Any exception, such
            // as a reply with no ServiceEntranceResult element or text that is not JSON, becomes a
            // failed result in the catch.
            try
            {
                string result = string.Empty;
                using (WebClient myWebClient = new WebClient())
                {
                    myWebClient.Headers["Content-Type"] = "text/xml; charset=utf-8";
                    myWebClient.Headers["SOAPAction"] = "http://tempuri.org/ServiceEntrance";
                    RequestHeadData config1 = new RequestHeadData
                    {
                        ContentType = "text/xml; charset=utf-8",
                        SoapAction = "http://tempuri.org/ServiceEntrance"
                    };
                    // This always uses SOAP, even for SuDiJFK; a reply marked failed (success "0")
                    // or one that cannot be read is reported as a failure.
                    result = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.QueryUri, config1, NumberData(AuthInfo, data.RefreshNo)));

                    // The log records RefreshNo, not the envelope that was sent.
                    CompanyInfoHelper.LogAsyncObjData(data, data.RefreshNo, result);

                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(result);
                    string serivceResult = xmlDoc.GetElementsByTagName("ServiceEntranceResult")[0].InnerText;
                    // A blank result fails with a fixed message before any JSON parsing takes
                    // place.
                    if (string.IsNullOrWhiteSpace(serivceResult))
                    {
                        return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                        {
                            IsSuccess = false,
                            ErrorMessages = "货代返回空数据"
                        };
                    }
                    var responseJson = JObject.Parse(serivceResult);
                    // Only "0" counts as failure here, unlike submit, which requires "1". A
                    // missing success field goes on to read data, and if data is missing too, the
                    // indexer throws into the catch.
                    if ((string)responseJson["success"] == "0")
                    {
                        return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                        {
                            IsSuccess = false,
                            ErrorMessages = responseJson.Value<string>("cnmessage") + "/" + (string)responseJson["enmessage"]
                        };
                    }
                    var rest = (JObject)responseJson["data"];
                    string trackingNumber = (string)rest["shipping_method_no"];
                    string cargoCode = (string)rest["refrence_no"];

                    // Here PrintNo is the tracking number, whereas submit sets PrintNo to
                    // refrence_no.
                    return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                    {
                        IsSuccess = true,
                        TrackingNo = trackingNumber,
                        PrintNo = trackingNumber,
                        RefreshNo = cargoCode
                    };
                }
            }
            catch (Exception ex)
            {
                return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorMessages = ex.Message
                };
            }
        }

        /// <summary>
        /// 生成用于取追踪号的xmldata
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns></returns>
        private static string NumberData(ILogisticsAuthInfo AuthInfo, string orderId)
        {
            // This uses default serializer settings, unlike CreateData, which also escapes HTML
            // characters.
            var req = new { order_id = orderId };
            string jsondata = JsonConvert.SerializeObject(req);
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            sb.Append("<s:Envelope xmlns:s =\"http://schemas.xmlsoap.org/soap/envelope/\">");
            sb.Append("<s:Body>");
            sb.Append(" <ServiceEntrance xmlns=\"http://tempuri.org/\" xmlns:i =\"http://www.w3.org/2001/XMLSchema-instance\">");
            sb.AppendFormat("<appToken>{0}</appToken>", AuthInfo.AuthInfo.TryGetValue("AccountId"));
            sb.AppendFormat("<appKey>{0}</appKey>", AuthInfo.AuthInfo.TryGetValue("AccountPwd"));
            sb.AppendFormat("<serviceMethod>{0}</serviceMethod>", "gettrackingnumber");
            sb.AppendFormat("<paramsJson>{0}</paramsJson>", jsondata);
            sb.Append("</ServiceEntrance>");
            sb.Append("</s:Body>");
            sb.Append("</s:Envelope>");
            return sb.ToString();
        }

        /// <summary>
        /// 得到4x6标签或面单标签
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static IResponsePrintResult GetPrintResult(ILogisticsAuthInfo AuthInfo, IRequestPrintData data)
        {
            // Only the first PrintDatas entry is used: its numbers all go in one getnewlabel
            // request to PrintUri, and the returned Url is the lable_file of the first item in
            // data.
            try
            {
                string result = string.Empty;
                RequestHeadData config = new RequestHeadData
                {
                    ContentType = "text/xml; charset=utf-8",
                    SoapAction = "http://tempuri.org/ServiceEntrance"
                };

                // An empty PrintDatas list makes [0] throw, and the catch turns that into a failed
                // result.
                string xmlData = GetJsonStr(AuthInfo, data.ConfigInfos, data.PrintDatas[0].PrintNos);

                result = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.PrintUri, config, xmlData));

                CompanyInfoHelper.LogAsyncObjData(data, xmlData, result);

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(result);

                string responsedata = xmlDoc.GetElementsByTagName("ServiceEntranceResult")[0].InnerText;
                JObject responseJson = JObject.Parse(responsedata);
                // Anything other than "1" is treated as failure. Unlike the other results in this
                // class, print results carry no company or channel code.
                if (responseJson.Value<string>("success") == "1")
                {
                    // If data is missing or empty, the null array or the [0] index throws, and the
                    // catch returns a failed result.
                    JArray array = responseJson.Value<JArray>("data");
                    return new ResponsePrintResult()
                    {
                        IsSuccess = true,
                        Url = array[0].Value<string>("lable_file")
                    };
                }
                else
                {
                    return new ResponsePrintResult()
                    {
                        IsSuccess = false,
                        ErrorMessages = (string)responseJson["cnmessage"]
                    };
                }
            }
            catch (Exception ex)
            {
                return new ResponsePrintResult()
                {
                    IsSuccess = false,
                    ErrorMessages = ex.Message
                };
            }
        }

        /// <summary>
        /// Builds the getnewlabel envelope. spec_code "2" and returnFile_pdf "N" are fixed, and the
        /// config keys CententType, PrintType, PrintCargo, PrintTime and PrintWeight fill the
        /// remaining fields.
        /// </summary>
        private static string GetJsonStr(ILogisticsAuthInfo AuthInfo, List<ConfigInfo> configValues, List<string> printNos)
        {
            //请求参数数据
            var req = new { pdf_info = new { spec_code = "2", content = configValues.TryGetValue("CententType"), print_type = configValues.TryGetValue("PrintType"), extendArgs = new { isCargo = configValues.TryGetValue("PrintCargo"), returnFile_pdf = "N", printDatetime = configValues.TryGetValue("PrintTime"), printWeight = configValues.TryGetValue("PrintWeight") } }, listorder = new ArrayList() };
            // Each print number becomes one listorder entry. For example, ["A","B"] gives
            // [{"order_id":"A"},{"order_id":"B"}].
            foreach (string printNo in printNos)
            {
                var detailObj = new { order_id = printNo };
                req.listorder.Add(detailObj);
            }
            //序列化
            string jsondata = JsonConvert.SerializeObject(req);

            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            sb.Append("<s:Envelope xmlns:s =\"http://schemas.xmlsoap.org/soap/envelope/\">");
            sb.Append("<s:Body>");
            sb.Append(" <ServiceEntrance xmlns=\"http://tempuri.org/\" xmlns:i =\"http://www.w3.org/2001/XMLSchema-instance\">");
            sb.AppendFormat("<appToken>{0}</appToken>", AuthInfo.AuthInfo.TryGetValue("AccountId"));
            sb.AppendFormat("<appKey>{0}</appKey>", AuthInfo.AuthInfo.TryGetValue("AccountPwd"));
            sb.AppendFormat("<serviceMethod>{0}</serviceMethod>", "getnewlabel");
            sb.AppendFormat("<paramsJson>{0}</paramsJson>", jsondata);
            sb.Append("</ServiceEntrance>");
            sb.Append("</s:Body>");
            sb.Append("</s:Envelope>");
            return sb.ToString();
        }


        /// <summary>
        /// 处理返回结果
        /// </summary>
        /// <param name="datas"></param>
        /// <returns></returns>
        private static JObject GetResult(string datas)
        {
            // The parsed object is returned only if it has an "ack" property. An explicit JSON
            // null for ack still passes, because the indexer returns a null-valued token rather
            // than C# null.
            JObject json = JObject.Parse(datas);
            if (json["ack"] != null)
            {
                return json;
            }
            else
            {
                throw new Exception("api未知异常");
            }
        }

        /// <summary>
        /// 获取速递系列的xmldata
        /// </summary>
        /// <param name="serviceMethod"></param>
        /// <param name="json"></param>
        /// <returns></returns>
        private static string GetXmlData(ILogisticsAuthInfo AuthInfo, string serviceMethod, string json, LogisticsCompanyEnum company)
        {
            // Each credential and the JSON are URL-encoded, but serviceMethod is not. The Identify
            // credential is sent only in this form body. A null json encodes to null and leaves
            // "paramsJson=" with nothing after it.
            if (company == LogisticsCompanyEnum.SuDiJFK)
            {
                return "appToken=" + WebUtility.UrlEncode(AuthInfo.AuthInfo.TryGetValue("AccountId"))
                + "&appKey=" + WebUtility.UrlEncode(AuthInfo.AuthInfo.TryGetValue("AccountPwd"))
                + "&serviceMethod=" + serviceMethod + "&identify=" + WebUtility.UrlEncode(AuthInfo.AuthInfo.TryGetValue("Identify"))
                + "&paramsJson=" + WebUtility.UrlEncode(json);
            }
            else
            {
                // A null json is written by AppendFormat as an empty string, which gives
                // <paramsJson></paramsJson>.
                StringBuilder sb = new StringBuilder();
                sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                sb.Append("<s:Envelope xmlns:s =\"http://schemas.xmlsoap.org/soap/envelope/\">");
                sb.Append("<s:Body>");
                sb.Append(" <ServiceEntrance xmlns=\"http://tempuri.org/\" xmlns:i =\"http://www.w3.org/2001/XMLSchema-instance\">");
                sb.AppendFormat("<appToken>{0}</appToken>", AuthInfo.AuthInfo.TryGetValue("AccountId"));
                sb.AppendFormat("<appKey>{0}</appKey>", AuthInfo.AuthInfo.TryGetValue("AccountPwd"));
                sb.AppendFormat("<serviceMethod>{0}</serviceMethod>", serviceMethod);
                sb.AppendFormat("<paramsJson>{0}</paramsJson>", json);
                sb.Append("</ServiceEntrance>");
                sb.Append("</s:Body>");
                sb.Append("</s:Envelope>");
                return sb.ToString();
            }
        }
        /// <summary>
        /// 获取速递系物流渠道
        /// </summary>
        /// <param name="AuthInfo"></param>
        /// <returns></returns>
        public static List<JsonChannel> GetLogisticsChannels(ILogisticsAuthInfo AuthInfo)
        {
            // CompanyInfo.Code picks the format here. The form request goes to SubmitUri and the
            // SOAP request to QueryChannelUri. An error from the carrier is thrown with its
            // cnmessage, and other exceptions also reach the caller.
            List<JsonChannel> li = new List<JsonChannel>();
            string xmldata = GetXmlData(AuthInfo, "getshippingmethod", null, CompanyInfo.Code);
            if (CompanyInfo.Code == LogisticsCompanyEnum.SuDiJFK)
            {
                RequestHeadData config = new RequestHeadData
                {
                    ContentType = "application/x-www-form-urlencoded"
                };
                //获得返回值
                string result = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.SubmitUri, config, xmldata));
                JObject resultdata = JObject.Parse(result);//解析返回的json
                // Only "0" is treated as an error. Any other value goes on to read data, and a
                // missing data array makes the foreach throw.
                if (resultdata.Value<string>("success") == "0")
                {
                    throw new Exception(resultdata.Value<string>("cnmessage"));
                }
                else
                {
                    foreach (var item in resultdata.Value<JArray>("data"))
                    {
                        // Value<string> yields null for a missing code or cnname, so such a
                        // channel is still added with null fields.
                        var code = item.Value<string>("code");
                        var name = item.Value<string>("cnname");
                        li.Add(new JsonChannel
                        {
                            Code = code,
                            Title = name,
                        });
                    }
                }
            }
            else
            {
                RequestHeadData config1 = new RequestHeadData
                {
                    ContentType = "text/xml; charset=utf-8",
                    SoapAction = "http://tempuri.org/ServiceEntrance"
                };
                string result = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.QueryChannelUri, config1, xmldata));

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(result);

                string responsedata = xmlDoc.GetElementsByTagName("ServiceEntranceResult")[0].InnerText;
                JObject resultdata = JObject.Parse(responsedata);
                if (resultdata.Value<string>("success") == "0")
                {
                    throw new Exception(resultdata.Value<string>("cnmessage"));
                }
                else
                {
                    foreach (JToken channel in (JArray)resultdata["data"])
                    {
                        // Unlike the SuDiJFK branch, a missing code or cnname makes ToString throw
                        // instead of storing null.
                        string code = channel["code"].ToString();
                        string name = channel["cnname"].ToString();
                        li.Add(new JsonChannel
                        {
                            Code = code,
                            Title = name,
                        });
                    }
                }
            }
            // If data is an empty array, the list comes back empty instead of raising an error.
            return li;
        }
    }
}
