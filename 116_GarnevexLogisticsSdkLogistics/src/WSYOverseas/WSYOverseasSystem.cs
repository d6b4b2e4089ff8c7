/*
 * Talks to a warehouse carrier whose replies are XML envelopes with JSON text inside; it submits
 * orders, looks up tracking numbers by reference and lists warehouse shipping methods. Each
 * operation builds a JSON body and wraps it with a method name and the account's appKey and
 * AccountToken through CreatePostData. It posts that with a text/xml content type, then loads the
 * reply as XML and parses its InnerText as JSON. The static CompanyInfo must be assigned before
 * any call, because every request reads its URI from it. An ask value of Success means success;
 * other replies become failed results carrying the URL-decoded error.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.WSYOverseas
{
    public static class WSYOverseasSystem
    {
        /// <summary>
        /// Static, so it is shared by every caller in the process; assigning it changes the
        /// endpoints used by all later calls.
        /// </summary>
        public static ILogisticsCompanyInfo CompanyInfo;


        public static IResponseSubResult GetSubmitData(ILogisticsAuthInfo AuthInfo, IRequestSubData data)
        {
            // Counts failed attempts. An exception whose message contains 404 is retried once, so
            // a submit makes at most two requests; any other exception returns at once.
            int mm = 0;
            while (true)
            {
                try
                {
                    RequestHeadData reqheaddata = new RequestHeadData()
                    {
                        ContentType = "text/xml; charset=utf-8"
                    };
                    OrderInfo orderinfo = data.OrderInfo;
                    string logisticsBody = GetSystemJsonData(data.ChannelCode, orderinfo, data.ConfigInfo);
                    //申请面单
                    string PostData = CreatePostData(AuthInfo, "createOrder", logisticsBody);
                    string result = UTF8Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.SubmitUri, reqheaddata, PostData));
                    // Request and reply are logged before parsing, so a reply that later fails to
                    // parse is still passed to the logger.
                    CompanyInfoHelper.LogAsyncObjData(data, PostData, result);
                    if (!string.IsNullOrWhiteSpace(result))
                    {
                        var xmlDoc = new XmlDocument();
                        xmlDoc.LoadXml(result);
                        // InnerText joins every text node of the envelope, and that text must be a
                        // single JSON object or parsing throws into the catch below.
                        JObject joCreateOrder = JObject.Parse(xmlDoc.InnerText);
                        if (joCreateOrder.Value<string>("ask").Equals("Success"))
                        {
                            // TrackingNo comes from tracking_no. RefreshNo is set to the package
                            // number, which a later GetRefreshData can send as reference_no.
                            string trackingNumber = joCreateOrder.Value<string>("tracking_no");
                            return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                            {
                                IsSuccess = true,
                                TrackingNo = trackingNumber,
                                RefreshNo = data.OrderInfo.PackageNumber,
                            };
                        }
                        else
                        {
                            string errorMsg = "";
                            string errorCode = "";
                            //返回错误
                            if (joCreateOrder.ToString().Contains("Error"))
                            {
                                var joErrorDetail = joCreateOrder.Value<JObject>("Error");
                                errorCode = joErrorDetail.Value<string>("errCode");
                                errorMsg = joErrorDetail.Value<string>("errMessage");
                            }
                            else
                            {
                                errorMsg = joCreateOrder.Value<string>("message");
                            }

                            // Both texts pass through UrlDecode, so percent escapes become
                            // characters and a plus sign becomes a space.
                            return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                            {
                                IsSuccess = false,
                                ErrorMessages = System.Web.HttpUtility.UrlDecode(errorMsg),
                                ErrorCode = System.Web.HttpUtility.UrlDecode(errorCode),
                            };
                        }
                    }
                    else
                    {
                        // An empty or blank reply is reported with a fixed failure text and is not
                        // retried.
                        var failResult = new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                        {
                            IsSuccess = false,
                            ErrorMessages = "订单预报异常异常"
                        };
                        return failResult;
                    }
                }
                catch (Exception exx)
                {
                    ++mm;
                    // mm is already 1 after the first failure, so only that attempt can pass this
                    // check; a second 404 falls to the else branch.
                    if (exx.Message.Contains("404") && mm < 2)
                    {
                        continue;
                    }
                    else
                    {
                        return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                        {
                            IsSuccess = false,
                            ErrorMessages = exx.Message
                        };
                    }
                }
            }
        }


        public static IResponseRefreshResult GetRefreshData(ILogisticsAuthInfo AuthInfo, IRequestRefreshData data)
        {
            try
            {
                RequestHeadData reqheaddata = new RequestHeadData()
                {
                    ContentType = "text/xml; charset=utf-8"
                };
                var order = data.OrderInfo;
                // The body is composed by hand rather than serialized, giving
                // {"reference_no":"value"} with RefreshNo inserted as it stands.
                var logisticsBody = "{" + string.Format("\"reference_no\":\"{0}\"", data.RefreshNo) + "}";
                string PostData = CreatePostData(AuthInfo, "getOrderByRefCode", logisticsBody);
                string result = UTF8Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.QueryUri, reqheaddata, PostData));
                CompanyInfoHelper.LogAsyncObjData(data, PostData, result);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    var xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(result);
                    JObject joCreateOrder = JObject.Parse(xmlDoc.InnerText);
                    // A reply without ask makes Value return null, so this call throws, and the
                    // outer catch reports it.
                    if (joCreateOrder.Value<string>("ask").CompareTo("Success") == 0)
                    {
                        string trackingNumber = joCreateOrder.Value<string>("tracking_no");
                        try
                        {
                            // tracking_no is looked for at the top level first, then under data.
                            // If data is an array, reading it as an object throws, and the catch
                            // takes tracking_no from the array's first element instead.
                            if (string.IsNullOrEmpty(trackingNumber))
                            {
                                JObject jodata = joCreateOrder.Value<JObject>("data");
                                trackingNumber = jodata.Value<string>("tracking_no");
                            }
                        }
                        catch (Exception)
                        {
                            JArray jadata = joCreateOrder.Value<JArray>("data");
                            if (jadata == null || jadata.Count == 0)
                            {
                                // A missing or empty array throws again; this escapes the inner
                                // catch, and the outer one returns its message as a failed result.
                                throw new Exception("获取失败,稍后再试!");
                            }
                            trackingNumber = jadata[0].Value<string>("tracking_no");
                        }
                        // RefreshNo is set to the package number rather than the reference that
                        // was sent, matching what GetSubmitData stores.
                        return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                        {
                            IsSuccess = true,
                            TrackingNo = trackingNumber,
                            RefreshNo = data.OrderInfo.PackageNumber,
                        };
                    }
                    else
                    {
                        string errorMsg = "";
                        //返回错误
                        if (joCreateOrder.ToString().Contains("Error"))
                        {
                            var joErrorDetail = joCreateOrder.Value<JObject>("Error");
                            // Code and message are joined into one string here, while
                            // GetSubmitData keeps the code separately in ErrorCode.
                            errorMsg = $"errorCode:{joErrorDetail.Value<string>("errCode")}；errMessage:{joErrorDetail.Value<string>("errMessage")}";
                        }
                        else
                        {
                            errorMsg = joCreateOrder.Value<string>("message");
                        }

                        return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                        {
                            IsSuccess = false,
                            ErrorMessages = System.Web.HttpUtility.UrlDecode(errorMsg)
                        };
                    }
                }
                else
                {
                    var failResult = new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                    {
                        IsSuccess = false,
                        ErrorMessages = "订单预报异常异常"
                    };
                    return failResult;
                }
            }
            catch (Exception ex)
            {
                // Unlike GetSubmitData, no retry is made; any exception becomes a failed result
                // with its message.
                return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                {
                    ErrorMessages = ex.Message,
                    IsSuccess = false
                };
            }
        }

        static string GetSystemJsonData(string channelCode, OrderInfo order, List<ConfigInfo> configValues)
        {
            // The channel code is split on '&'. GetLogisticsChannels builds such codes as the
            // warehouse code, '&', then the shipping method code, and the split supplies both to
            // the form.
            var model = Garnevex.Logistics.Sdk.Common.Common.DataConvert.OverseasChannelCodeSplit(channelCode, '&');
            // Arguments are positional, so their order must follow the WsyApiForm constructor. One
            // slot gets an empty string, and verify and forceVerify come from the request's config
            // values. items starts empty and is filled below.
            var wsyApiForm = new WsyApiForm(order.PackageNumber, model.ChannelCode, model.WarehouseCode, order.CountryCode, order.Province, order.City, order.Address1, order.Address2, order.PostCode,
                "", order.Contact, order.PhoneAndTel, order.Email, CompanyInfoConfig.TryGetValue(configValues, "verify"),
                CompanyInfoConfig.TryGetValue(configValues, "forceVerify"), new ArrayList());

            foreach (var detail in order.OrderDetails)
            {
                // Each detail contributes only its SKU and quantity; names, weights and values are
                // not sent on this path.
                var htForm = new Sku(detail.SkuCode, detail.Quantity);
                wsyApiForm.items.Add(htForm);
            }
            return JsonConvert.SerializeObject(wsyApiForm);
        }

        static string CreatePostData(ILogisticsAuthInfo AuthInfo, string method, string content = null)
        {
            // Both credentials come from the auth info entries. Every request in this class is
            // built here, and the method name chooses the remote operation.
            string appKey = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "appKey");
            string AccountToken = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccountToken");

            return WebServerHelper.CreatePostData(method, appKey, AccountToken, content);
        }

        /// <summary>
        /// Makes one getWarehouse request, then one getShippingMethod request per warehouse, so N
        /// warehouses cost N + 1 calls. Warehouse W1 named East with method M2 named Ground becomes
        /// code W1&amp;M2 and title East-Ground; Id is left unset. A non-Success reply gives an
        /// empty list without error, but request or parse failures throw to the caller.
        /// </summary>
        public static List<JsonChannel> GetLogisticsChannels(ILogisticsAuthInfo AuthInfo)
        {
            RequestHeadData reqheaddata = new RequestHeadData()
            {
                ContentType = "text/xml; charset=utf-8"
            };
            string logisticsBody = "{}";
            string PostData = CreatePostData(AuthInfo, "getWarehouse", logisticsBody);
            // Channel and warehouse queries go to SubmitUri, the same endpoint used for order
            // creation.
            string result = UTF8Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.SubmitUri, reqheaddata, PostData));
            var list = new List<JsonChannel>();
            if (!string.IsNullOrWhiteSpace(result))
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(result);
                JObject joCreateOrder = JObject.Parse(xmlDoc.InnerText);
                if (joCreateOrder.Value<string>("ask").Equals("Success"))
                {
                    foreach (var item in joCreateOrder.Value<JArray>("data"))
                    {
                        string code = item.Value<string>("warehouse_code");
                        string name = item.Value<string>("warehouse_name");
                        var channelJsonModels = GetLogisticsChannels(AuthInfo, code);
                        foreach (var channelJson in channelJsonModels)
                        {
                            list.Add(new JsonChannel
                            {
                                Code = code + "&" + channelJson.Code,
                                Title = name + "-" + channelJson.Title
                            });
                        }
                    }
                }

            }
            return list;
        }

        /// <summary>
        /// Lists shipping methods for one warehouse by sending its warehouse_code through
        /// ShickInfo. Only each method's code and name are copied, and a non-Success reply yields
        /// an empty list.
        /// </summary>
        static List<JsonChannel> GetLogisticsChannels(ILogisticsAuthInfo AuthInfo, string warehouseCode)
        {
            RequestHeadData reqheaddata = new RequestHeadData()
            {
                ContentType = "text/xml; charset=utf-8"
            };
            string logisticsBody = JsonConvert.SerializeObject(new ShickInfo { warehouse_code = warehouseCode });
            string PostData = CreatePostData(AuthInfo, "getShippingMethod", logisticsBody);
            string result = UTF8Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.SubmitUri, reqheaddata, PostData));
            var list = new List<JsonChannel>();
            if (!string.IsNullOrWhiteSpace(result))
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(result);
                JObject joCreateOrder = JObject.Parse(xmlDoc.InnerText);
                if (joCreateOrder.Value<string>("ask").Equals("Success"))
                {
                    foreach (var item in joCreateOrder.Value<JArray>("data"))
                    {
                        string Code = item.Value<string>("code");
                        string Name = item.Value<string>("name");
                        list.Add(new JsonChannel { Code = Code, Title = Name });
                    }
                }
            }

            return list;
        }
    }
}
