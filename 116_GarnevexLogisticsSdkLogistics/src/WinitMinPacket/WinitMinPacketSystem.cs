/*
 * Talks to one logistics JSON API to create shipping orders, list products with their warehouses
 * and pickup addresses, and fetch label files. Every call follows the same path: an anonymous data
 * object goes to GetPostDataJson, which wraps and signs it with the credentials in AuthInfo, and
 * Request posts the result to CompanyInfo.Service.ApiUri. The combined codes built by
 * GetLogisticsChannels ("warehouse&product") use the same '&' separator that GetSubmitData and
 * GetSystemJsonData split again through DataConvert.OverseasChannelCodeSplit. The class keeps no
 * state between calls beyond the two objects given to the constructor, so calls may come in any
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Web.Security;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Common.Common;
using static Garnevex.Logistics.Sdk.Common.Common.HTTP.RequestLogisticsInfo;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.WinitMinPacket
{
    public class WinitMinPacketSystem
    {
        /// <summary>
        /// Holds the key/value credentials that GetPostDataJson reads under the keys "AccountId",
        /// "Password" and "AccountToken".
        /// </summary>
        public ILogisticsAuthInfo AuthInfo;
        /// <summary>
        /// Its Service.ApiUri is the single endpoint that every request in this class is posted to,
        /// whatever the action.
        /// </summary>
        public ILogisticsCompanyInfo CompanyInfo;

        public WinitMinPacketSystem(ILogisticsAuthInfo AuthInfo, ILogisticsCompanyInfo CompanyInfo)
        {
            this.AuthInfo = AuthInfo;
            this.CompanyInfo = CompanyInfo;
        }

        /// <summary>
        /// 授权
        /// </summary>
        /// <returns></returns>
        public IResponseAuthResult Auth()
        {
            // Credentials are checked by making a real product-list call, because that call fails
            // when they are rejected. Any exception, whether an empty response, a non-zero code or
            // a network error, is replaced by one generic message. On success the method returns
            // null rather than a result object.
            try
            {
                GetProducts();
                return null;
            }
            catch (Exception)
            {
                throw new Exception("授权信息不正确");
            }
        }

        /// <summary>
        /// 物流下单
        /// </summary>
        /// <param name="data">data</param>
        /// <returns></returns>
        public IResponseSubResult GetSubmitData(IRequestSubData data)
        {
            try
            {
                // The channel code may be a combined "warehouse&product" value, which
                // GetSystemJsonData splits into its two parts.
                var systemData = GetSystemJsonData(data.ChannelCode, data.OrderInfo, data.ConfigInfo);
                var postBody = GetPostDataJson(systemData, "isp.order.createOrder");
                //生成JOSN格式的POST数据
                var backData = Request(CompanyInfo.Service.ApiUri, postBody);

                // The log entry is written before the reply is parsed, so failed and unparsable
                // replies are recorded too.
                CompanyInfoHelper.LogAsyncObjData(data, postBody, backData);
                
                if (!string.IsNullOrWhiteSpace(backData))
                {
                    JObject jo = JObject.Parse(backData);

                    // The code is compared as the string "0". If the reply has no "code" field,
                    // Value<string> returns null, Equals throws, and the catch below turns that
                    // into a failed result.
                    if (jo.Value<string>("code").Equals("0"))
                    {

                        // Both numbers come from the same "data" object, which must be present
                        // when the code is "0".
                        var trackingNo = jo.Value<JObject>("data").Value<string>("trackingNo");
                        var printNo = jo.Value<JObject>("data").Value<string>("orderNo");
                        var NewtrackingNo = trackingNo;
                        // For non-eBay orders the result keeps TrackingNo = trackingNo and PrintNo
                        // = orderNo. For eBay orders whose split channel part is in the list
                        // below, the two values are swapped, e.g. trackingNo "T1" and orderNo "O1"
                        // give TrackingNo "O1" and PrintNo "T1". Any other eBay channel gets "O1"
                        // for TrackingNo and keeps "O1" for PrintNo.
                        if (data.OrderInfo.PlatformType?.ToLower()== "ebay")
                        {
                            switch (DataConvert.OverseasChannelCodeSplit(data.ChannelCode, '&').ChannelCode)
                            {
                                case "WP-MYP001":
                                case "ISP0305":
                                case "ISP0314":
                                case "WP-NLP002":
                                case "WP-NLP012":
                                case "WP-SGP004":
                                case "WP-HKP001":
                                case "WP-MYP101":
                                case "WP-HKP101":
                                case "WP-CNP004":
                                case "WP-DEP102":
                                case "WP-DEP103":
                                case "ISP1014":
                                case "ISP031279":
                                case "ISP0255":
                                case "ISP031040":
                                case "ISP041243":
                                case "ISP0339":
                                case "WP-CNP006":
                                    NewtrackingNo = printNo;
                                    printNo = trackingNo;
                                    break;
                                default:
                                    NewtrackingNo = printNo;
                                    break;
                            }
                        }
                        return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = true, TrackingNo = NewtrackingNo, PrintNo = printNo };
                    }
                    else
                    {
                        // The code is read here as an int, so a non-numeric code throws and ends
                        // in the catch block, which reports the exception message instead.
                        return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = string.Format("Code:{0},Message:{1}", jo.Value<int>("code"), jo.Value<string>("msg")) };
                    }
                }
                else
                {
                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = "平台返回异常" };
                }
            }
            catch (Exception ex)
            {
                // Every exception becomes a failed result carrying its message, so this method
                // does not throw to its caller.
                return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = ex.Message };
            }

        }

        /// <summary>
        /// 构造请求参数
        /// </summary>
        /// <param name="channelCode">物流方式</param>
        /// <param name="orderInfo">订单信息</param>
        /// <param name="configValues">配置信息</param>
        /// <returns></returns>
        static object GetSystemJsonData(string channelCode, OrderInfo orderInfo, List<ConfigInfo> configValues)
        {
            // The code is split once, and both parts are used below: the warehouse part and the
            // product part sent as shippingMethodType.
            var overseaChanne = DataConvert.OverseasChannelCodeSplit(channelCode, '&');
            // Each address field falls back to the other address line when its own is blank. With
            // only Address1 set, both fields carry Address1; with both set, they carry Address1
            // and Address2 in that order.
            return new
            {
                //地址
                consigneeAddress = string.IsNullOrWhiteSpace(orderInfo.Address1) ? orderInfo.Address2 : orderInfo.Address1,
                //地址
                consigneeAddress1 = string.IsNullOrWhiteSpace(orderInfo.Address2) ? orderInfo.Address1 : orderInfo.Address2,
                //城市
                consigneeCity = orderInfo.City,
                //电话
                consigneePhone = orderInfo.Phone,
                //国家二字码
                consigneeCountryCode = orderInfo.CountryCode,
                //邮箱
                consigneeEmail = orderInfo.Email ?? String.Empty,
                //公司
                consigneeCompany = string.Empty,
                //收件人
                consigneeName = orderInfo.Contact,
                //省
                consigneeState = orderInfo.Province,
                //邮编
                consigneeZipCode = orderInfo.PostCode,
                //物流产品代码
                shippingMethodCode = CompanyInfoConfig.TryGetValue(configValues, "DeliveryWay"),
                sellerId = CompanyInfoConfig.TryGetValue(configValues, "EbaySellerId") != null ? CompanyInfoConfig.TryGetValue(configValues, "EbaySellerId") : string.Empty,

                customerOrderNo = orderInfo.PackageNumber,
                shipperAddrCode = CompanyInfoConfig.TryGetValue(configValues, "ShipperAddrCode"),
                //海外仓仓库代码
                warehouseCode = overseaChanne.WarehouseCode,
                //PDD海外仓专属字段
                shippingMethodType = overseaChanne.ChannelCode,
                //俄罗斯身份证号，税号
                taxID = orderInfo.TaxId,
                itemDataList = new object[]
                {
                    new
                    {
                        // One item entry is sent per order. It has fixed dimension strings, a
                        // describeList with one entry per order detail, and the total declared
                        // weight divided by 1000. ItemID and TransactionID come from the channel
                        // configuration, so every detail line gets the same values.
                        height = "1.23",
                        length = "1.23",
                        describeList = orderInfo.OrderDetails.Select(item => new
                        {
                            //申报中文
                            cnDescribe = item.TradeNameCn,
                            //申报英文
                            enDescribe = item.TradeNameEn,
                            //价格
                            price = item.DeclareValue,
                            ItemID = CompanyInfoConfig.TryGetValue(configValues, "ItemID") ?? string.Empty,
                            //数量
                            quantity = item.Quantity,
                            TransactionID = CompanyInfoConfig.TryGetValue(configValues, "TransactionID") ?? string.Empty,
                        }).ToArray(),
                        //总的物品申报重量
                        totalOrderWeight = orderInfo.TotalDeclareWeight/1000,
                        width = "1.23",
                    }
                }
            };
        }

        /// <summary>
        /// 拼接授权参数
        /// </summary>
        /// <param name="data">数据</param>
        /// <returns></returns>
        private string GetPostDataJson(object data, string method)
        {
            // The three credentials are looked up by key in the auth key/value list.
            var accountId = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccountId");
            var Password = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "Password");
            var authorizationCode = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccountToken");
            // Local time is used, and the same string goes into both the signature and the body,
            // so the two always match.
            var timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // The signature is MD5 over the token, then each signed parameter as name followed by
            // value in alphabetical name order, then the token again. "language" is left out of
            // the signed string. The data must be serialized with the same JsonConvert default
            // settings as in the body below, or the server-side signature would differ.
            // HashPasswordForStoringInConfigFile returns uppercase hex.
            var sign = FormsAuthentication.HashPasswordForStoringInConfigFile(
                $"{authorizationCode}action{method}app_key{accountId}data{JsonConvert.SerializeObject(data)}formatjsonplatformSZJSONsign_methodmd5timestamp{timestamp}version1.0{authorizationCode}", "MD5");
            // The field names and values here must match those in the signed string above, except
            // "language", which is sent unsigned.
            return JsonConvert.SerializeObject(new
            {
                action = method,
                app_key = accountId,
                data = data,
                format = "json",
                language = "zh_CN",
                platform = "SZJSON",
                sign,
                sign_method = "md5",
                timestamp = timestamp,
                version = "1.0"
            });
        }


        /// <summary>
        /// Fetches the product list first, then starts one task per product to fetch that product's
        /// warehouses in parallel.
        /// </summary>
        public List<JsonChannel> GetLogisticsChannels(ILogisticsCompanyInfo info)
        {
            var producttasks = GetProducts();
            var warehouseTasks = new Task<List<JsonChannel>>[producttasks.Count];
            var channel = new List<JsonChannel>();
            for (int i = 0; i < producttasks.Count; i++)
            {
                // The product is copied into a per-iteration local because a lambda that read
                // producttasks[i] would capture the shared loop variable i. By the time the task
                // ran, i could equal Count and the index would go out of range.
                var jsonChannel = producttasks[i];
                warehouseTasks[i] = new Task<List<JsonChannel>>(() =>
                {
                    var warehouses = GetWarehouses(jsonChannel.Code);
                    warehouses.ForEach(w =>
                    {
                        // Builds the combined code and title, e.g. warehouse "PDD-CN-ZS" under
                        // product "P1" gets code "PDD-CN-ZS&P1", and its title is the product
                        // title, a space, then the warehouse name.
                        w.Code = w.Code + "&" + jsonChannel.Code;
                        w.Title = jsonChannel.Title + " " + w.Title;
                    });
                    return warehouses;
                });
                warehouseTasks[i].Start();
            }

            var tasks = warehouseTasks;
            // If any task throws, WaitAll raises an AggregateException and no partial list is
            // returned.
            Task.WaitAll(tasks);

            foreach (var task in warehouseTasks)
            {
                // Results are appended in product order, not in order of completion.
                channel.AddRange(task.Result);
            }

            return channel;
        }

        /// <summary>
        /// Asks for the warehouses of one product code and maps each one to a channel entry,
        /// throwing on an empty reply or a non-zero code.
        /// </summary>
        private List<JsonChannel> GetWarehouses(string productCode)
        {
            var dataModel = new
            {
                productCode = productCode
            };
            var method = "baseData.getISPWarehouseList";
            var postBody = GetPostDataJson(dataModel, method);
            //生成JOSN格式的POST数据
            var backData = Request(CompanyInfo.Service.ApiUri, postBody);
            if (!string.IsNullOrWhiteSpace(backData))
            {
                JObject jo = JObject.Parse(backData);
                /* 返回JSON格式数据
                     success="true"
                    {
                        "code":"0"
                        "data":[
                            {
                                "warehouseCode":"PDD-CN-ZS",
                                "warehouseName":"深圳仓"
                            },
                            {
                                "warehouseCode":"PDD-CN-YW",
                                "warehouseName":"义乌仓"
                            }
                        ],
                         "msg":"SUCCESS",
                         "success":true 
                    }
                 */

                if (jo.Value<string>("code").Equals("0"))
                {
                    var list = new List<JsonChannel>();
                    foreach (var code in jo.Value<JArray>("data"))
                    {
                        list.Add(new JsonChannel()
                        {
                            Title = code.Value<string>("warehouseName"),
                            Code = code.Value<string>("warehouseCode")
                        });
                    }

                    return list;
                }
                else
                {
                    // A non-zero code becomes an exception with the API's own message, which fails
                    // the task that called this method.
                    throw new Exception(jo.Value<string>("msg"));
                }
            }
            else
            {
                throw new Exception("平台返回异常");
            }
        }



        /// <summary>
        /// Sends an empty data object, serialized as "{}", and maps each product to a channel
        /// entry. Auth uses this call to test the credentials.
        /// </summary>
        private List<JsonChannel> GetProducts()
        {
            var dataModel = new { };
            var method = "winitProduct.list";
            var postBody = GetPostDataJson(dataModel, method);
            //生成JOSN格式的POST数据
            var backData = Request(CompanyInfo.Service.ApiUri, postBody);
            if (!string.IsNullOrWhiteSpace(backData))
            {
                JObject jo = JObject.Parse(backData);
                /* 返回JSON格式数据
                     success="true"
                    {
                        "code":"0"
                        "data":[
                            {
                                "productCode":"PDD-CN-ZS",
                                "productName":""
                            }
                        ],
                         "msg":"SUCCESS",
                         "success":true 
                    }
                 */

                if (jo.Value<string>("code").Equals("0"))
                {
                    var list = new List<JsonChannel>();
                    foreach (var code in jo.Value<JArray>("data"))
                    {
                        list.Add(new JsonChannel()
                        {
                            Title = code.Value<string>("productName"),
                            Code = code.Value<string>("productCode"),
                        });
                    }

                    return list;
                }
                else
                {
                    throw new Exception(jo.Value<string>("msg"));
                }
            }
            else
            {
                throw new Exception("平台返回异常");
            }
        }

        /// <summary>
        /// For each product, one task asks for pickup addresses under all five service types in
        /// turn. The combined results are then reduced to unique codes.
        /// </summary>
        public List<object> GetAddress()
        {
            string[] types ={ "P", "S",   "T", "C", "D" };
            var producttasks = GetProducts();
            var warehouseTasks = new Task<List<JsonChannel>>[producttasks.Count];
            var listData = new List<JsonChannel>();
            for (int i = 0; i < producttasks.Count; i++)
            {
                var jsonChannel = producttasks[i];
                warehouseTasks[i] = new Task<List<JsonChannel>>(() =>
                {
                    var listJsonChannels = new List<JsonChannel>();
                    foreach (string item in types)
                    {
                        listJsonChannels.AddRange(GetAddress(jsonChannel.Code, item));
                    }
                    return listJsonChannels;
                });

                warehouseTasks[i].Start();
            }

            var tasks = warehouseTasks;
            Task.WaitAll(tasks);

            foreach (var task in warehouseTasks)
            {
                foreach (var result in task.Result)
                {
                    // Deduplication is by code with a linear search, so the first occurrence in
                    // product-then-type order is kept.
                    if (!listData.Any(p => p.Code == result.Code))
                    {
                        listData.Add(result);
                    }
                }
            }

            // Only Code and Title are projected out, as anonymous objects.
            return listData.Select(p => new { p.Code, p.Title }).ToList<object>();
        }


        /// <summary>
        /// Returns the pickup addresses for one product and one service type. The address code is
        /// used for both Title and Code.
        /// </summary>
        private List<JsonChannel> GetAddress(string productCode, string type)
        {

            var dataModel = new
            {
                type,//揽货服务编码 P:自提 S：专人派送 T：集装箱派送 C：收费派送 D：折扣派送（从标签渠道配置获取）  //默认P
                productCode
            };
            var method = "ums.address.getByPickupService";
            var postBody = GetPostDataJson(dataModel, method);
            //生成JOSN格式的POST数据
            var backData = Request(CompanyInfo.Service.ApiUri, postBody);
            if (!string.IsNullOrWhiteSpace(backData))
            {
                JObject jo = JObject.Parse(backData);
                /* 返回JSON格式数据
                     success="true"
                    {
                        "code":"0",data:{"list":[{
                                    "code":"PM50013",
                                    "province":"广东省",
                                    "city":"深圳市",
                                    "city1":"福田区",
                                    "pickupTime":"9:30-19:00" 
                                }]},
                        "msg":"SUCCESS",
                        "success":true 
                    }
                 */

                if (jo.Value<string>("code").Equals("0"))
                {
                    var list = new List<JsonChannel>();
                    // Unlike the other list calls, the entries here sit under data.list rather
                    // than directly under data.
                    foreach (var code in jo.Value<JObject>("data").Value<JArray>("list"))
                    {
                        list.Add(new JsonChannel()
                        {
                            Title = code.Value<string>("code"),
                            Code = code.Value<string>("code"),
                        });
                    }

                    return list;
                }
                else
                {
                    // The code is read as an int when the error message is built, so a non-numeric
                    // code throws here while formatting.
                    throw new Exception(string.Format("Code:{0},Message:{1}", jo.Value<int>("code"), jo.Value<string>("msg")));
                }
            }
            else
            {
                throw new Exception("平台返回异常");
            }

        }

        /// <summary>
        /// 打印标签
        /// </summary>
        /// <param name="data">data</param>
        /// <returns></returns>
        public IResponsePrintResult GetPrintResult(IRequestPrintData data)
        {
            // All print numbers of all print items are joined with commas, e.g. ["A","B"] and
            // ["C"] give "A,B,C". A null PrintDatas gives an empty string.
            var dataModel = new
            {
                //物流商单号-易单号
                indexNo = string.Join(",", data.PrintDatas?.SelectMany(p => p.PrintNos) ?? Enumerable.Empty<string>())
            };
            var method = "winitLable.query";

            var postBody = GetPostDataJson(dataModel, method);
            //生成JOSN格式的POST数据
            var backData = Request(CompanyInfo.Service.ApiUri, postBody);

            CompanyInfoHelper.LogAsyncObjData(data, postBody, backData);
            if (!string.IsNullOrWhiteSpace(backData))
            {
                JObject jo = JObject.Parse(backData);
                if (jo.Value<string>("code").Equals("0"))
                {
                    // Only the first file in the array is base64-decoded and returned, however
                    // many print numbers were sent.
                    var fileContent = jo.Value<JObject>("data").Value<JArray>("files");
                    if (fileContent != null && fileContent.Count > 0)
                    {
                        return new ResponsePrintResult
                        {
                            IsSuccess = true,
                            ByteBuffer = Convert.FromBase64String(fileContent[0].ToString())
                        };
                    }
                }

                // A non-zero code and a missing or empty file list both end here, with the raw
                // reply as the error text.
                return new ResponsePrintResult { IsSuccess = false, ErrorMessages = backData };
            }

            return new ResponsePrintResult { IsSuccess = false, ErrorMessages = "平台返回异常" };
        }

        /// <summary>
        /// 发起请求
        /// </summary>
        /// <param name="url">url</param>
        /// <param name="postBody">请求体</param>
        /// <returns></returns>
        private static string Request(string url, string postBody)
        {
            // Posts the body with a JSON content type and decodes the response bytes as UTF-8.
            // Callers treat a blank result as a platform failure.
            var data = HttpWebClient(url, new RequestHeadData()
            {
                ContentType = "application/json"
            }, body: postBody);

            return Encoding.UTF8.GetString(data);
        }
    }
}
