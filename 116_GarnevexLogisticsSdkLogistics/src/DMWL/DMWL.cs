/*
 * Adapts the SDK's submit, print and channel-list calls to a JSON web API whose requests carry an
 * MD5 sign. The DMWL provider checks its input and hands each call to one DMWLSystem, built in its
 * constructor from the auth info and the company info looked up for it. DMWLSystem turns an order
 * into shipment JSON, and every call goes through RequestClient, which posts to the company's
 * SubmitUri and names the operation in a method header. Submit and print turn the reply's success
 * flag into a result object, while channel listing throws on failure. The shipmentId returned on
 * submit becomes the print number that Print later sends to fetch a PDF label URL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.DMWL
{
    class DMWL : LogisticsProviderBase
    {
        readonly ILogisticsCompanyInfo _companyInfo;
        readonly DMWLSystem _DMWLSystem;

        public DMWL(ILogisticsAuthInfo logisticsAuthInfo)
            : base(logisticsAuthInfo)
        {
            // Company info is resolved once here and shared with the DMWLSystem, whose SubmitUri
            // is the single endpoint for every operation.
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
            _DMWLSystem = new DMWLSystem(logisticsAuthInfo, _companyInfo);
        }
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // The null-conditional covers both a null request and a request without OrderInfo;
            // both become the same SubData_NULL exception.
            if (requestSubLogisticsData?.OrderInfo == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }

            var submitData = _DMWLSystem.GetSubmitData(requestSubLogisticsData);

            return submitData;

        }

        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            if (requestPrintData == null)
            {
                throw new RequestParamException("PrintData_NULL", "请求数据不能为空!");
            }
            // An empty PrintDatas list is rejected here, so GetPrintResult never joins an empty
            // set of numbers.
            if (requestPrintData.PrintDatas == null || !requestPrintData.PrintDatas.Any())
            {
                throw new RequestParamException("PrintNo_Null", "打印单号不能为空!");
            }

            var printInfos = _DMWLSystem.GetPrintResult(requestPrintData);

            return printInfos;
        }

        public override List<JsonChannel> GetLogisticsChannels()
        {
            var logisticsChannels = _DMWLSystem.GetLogisticsChannels();
            return logisticsChannels;
        }

    }

    public class DMWLSystem
    {

        public ILogisticsAuthInfo AuthInfo;
        public ILogisticsCompanyInfo CompanyInfo;
        

        static string appid = "YOUR_APP_ID";

        public DMWLSystem(ILogisticsAuthInfo AuthInfo, ILogisticsCompanyInfo CompanyInfo)
        {
            this.AuthInfo = AuthInfo;
            this.CompanyInfo = CompanyInfo;
        }

        //发送数据请求
        public IResponseSubResult GetSubmitData(IRequestSubData data)
        {
            // The JSON is built outside the try block, so an exception while building it reaches
            // the caller instead of becoming a failed result.
            string JsonData = JsonDatas(data.ChannelCode, data.OrderInfo,data.ConfigInfo);//订单请求数据
            try
            {
                // The method name "tms.shipment.create" selects the operation; the URL is the same
                // for every call.
                string result = RequestClient("tms.shipment.create", JsonData);
                CompanyInfoHelper.LogAsyncObjData(data, JsonData, result);//日志
                var resultJobj = JObject.Parse(result);
                // A reply without "success", or one that is not JSON, throws here and is turned
                // into a failed result by the catch below.
                if (resultJobj["success"].Value<bool>())
                {
                    var bodydata = resultJobj["data"].Value<JObject>();
                    var trackingNo = bodydata["trackingNo"].Value<string>();
                    // The shipmentId fills both RefreshNo and PrintNo; GetPrintResult later sends
                    // that PrintNo as trackingNo to fetch the label.
                    var refreshNo = bodydata["shipmentId"].Value<string>();
                    var printNo = bodydata["shipmentId"].Value<string>();

                    ResponseSubResult responseSubResult = new ResponseSubResult(data.CompanyCode, data.ChannelCode);
                    responseSubResult.IsSuccess = true;
                    responseSubResult.TrackingNo = trackingNo;
                    responseSubResult.RefreshNo = refreshNo;
                    responseSubResult.PrintNo = printNo;
                    return responseSubResult;
                }
                else
                {
                    ResponseSubResult responseSubResult = new ResponseSubResult(data.CompanyCode, data.ChannelCode);
                    responseSubResult.IsSuccess = false;
                    // The message reads "errorCode:errorMessage", taken from the top level of the
                    // reply.
                    responseSubResult.ErrorMessages = string.Format("{0}:{1}",resultJobj["errorCode"].Value<string>(), resultJobj["errorMessage"].Value<string>());
                    return responseSubResult;
                }
            }
            catch (Exception ex)
            {
                // Network, parse and missing-field errors all end here, so the caller gets a
                // failed result with only the exception message.
                ResponseSubResult responseSubResult = new ResponseSubResult(data.CompanyCode, data.ChannelCode);
                responseSubResult.IsSuccess = false;
                responseSubResult.ErrorMessages = ex.Message;
                return responseSubResult;
            }
        }

        //组装json数据
        private static string JsonDatas(string channelCode, OrderInfo order, List<ConfigInfo> configs)
        {

            double totalWeight = 0;
            int totalGoodsQty = 0;
            ArrayList declareItemList = new ArrayList();//订单详情
            ArrayList skuItemList = new ArrayList();//订单详情

            foreach (var orderDetai in order.OrderDetails)
            {
                // DeclareWeight is divided by 1000 and sent with weightType "kg"; e.g.
                // DeclareWeight 250 with Quantity 3 adds 0.75 to the total.
                totalWeight += (double)orderDetai.DeclareWeight / 1000 * orderDetai.Quantity;
                totalGoodsQty += orderDetai.Quantity;
                var declareItems = new
                {
                    quantity = orderDetai.Quantity,
                    skuCode = orderDetai.SkuCode,

                };
                // Each order line appears twice: a short quantity and SKU entry in "items" and the
                // full customs entry in "skuItems".
                var itemList = new
                {
                    skuCode = orderDetai.SkuCode,
                    tradeNameCn = orderDetai.TradeNameCn,
                    tradeNameEn = orderDetai.TradeNameEn,
                    quantity = orderDetai.Quantity,
                    declarePrice = orderDetai.DeclareValue,
                    weight = (double)orderDetai.DeclareWeight / 1000,
                    currencyCode = "USD",
                    hsCode = orderDetai.HsCode,
                    originCountry = orderDetai.Origin,
                };
                declareItemList.Add(declareItems);
                skuItemList.Add(itemList);
            }

            var p = JsonConvert.SerializeObject(new
            {
                isTariffPrePaid = false,
                refNo = order.PackageNumber,
                trackingNo = order.TrackingNo,
                serviceCode = channelCode,
                parceldeclareCollectionAmountType = CompanyInfoConfig.TryGetValue(configs, "tariffPrePay"),
                sizeType = "cm",
                weight = totalWeight,
                weightType = "kg",
                deValueCurrency = "USD",
                packageNo = "1",
                aaAdditionalServiceCode = CompanyInfoConfig.TryGetValue(configs, "signatureRequired"),
                packageTypeCode = CompanyInfoConfig.TryGetValue(configs, "packageType"),
                receiverAddress = new
                {
                    contactPerson = order.Contact,
                    companyName = order.CompanyName,
                    street1 = order.Address1,
                    street2 = order.Address2,
                    street3 = order.County,
                    city = order.City,
                    state = order.Province,
                    country = order.CountryCode,
                    postCode = order.PostCode,
                    phoneNumber = order.Phone,
                    email = order.Email,
                },
                items = declareItemList,
                skuItems = skuItemList
            });
            return p;
        }

        //刷新轨迹
        public static IResponseRefreshResult GetRefreshData(IRequestRefreshData data)
        {
            // Returns null for every request; no tracking refresh is requested.
            return null;
        }

        //获取物流渠道
        public List<JsonChannel> GetLogisticsChannels()
        {
            // The body is an empty string, so the text that is signed ends directly with the
            // appSecret.
            string result = RequestClient("tms.service.query", "");
            var list = new List<JsonChannel>();
            var resultJobj = JObject.Parse(result);
            // When the reply has success true, each entry in "data" becomes a channel with
            // serviceCode as Code and serviceName as Title.
            if (resultJobj.Value<bool>("success"))
            {
                foreach (var item in resultJobj["data"].Value<JArray>())
                {
                    JsonChannel transread = new JsonChannel()
                    {
                        Code = item.Value<string>("serviceCode"),
                        Title = item.Value<string>("serviceName")
                    };
                    list.Add(transread);
                }

                return list;
            }
            // On failure, an exception is thrown instead of an empty list being returned, carrying
            // "errorCode:errorMessage".
            throw new Exception(resultJobj["errorCode"].Value<string>() + ":" + resultJobj["errorMessage"].Value<string>());
        }

        //获取面单
        public IResponsePrintResult GetPrintResult(IRequestPrintData data)
        {
            // All print numbers across all PrintDatas are joined with commas; e.g. two entries
            // holding ["A"] and ["B","C"] give "A,B,C".
            string PrintNo = string.Join(",", new[] { string.Join(",", data.PrintDatas.SelectMany(p => p.PrintNos)) });
            string JsonData = JsonConvert.SerializeObject(new
            {
                trackingNo = string.Join(",", new[] { PrintNo }),//多订单合并打面单有问题 需要ship编码,支持批量打印 建议传入shipNo 单次请求量，最多5个
            });

            string result = RequestClient("tms.shipment.getLabel", JsonData);
            // Only an empty or whitespace reply gets the generic failure below; a non-JSON reply
            // throws out of this method.
            if (!string.IsNullOrWhiteSpace(result))
            {
                var resultJobj = JObject.Parse(result);
                if (resultJobj.Value<bool>("success"))
                {
                    var bodydata = resultJobj["data"].Value<JObject>();
                    ResponsePrintResult successResult = new ResponsePrintResult();
                    successResult.IsSuccess = true;
                    successResult.Url = bodydata.Value<string>("pdfPath");
                    return successResult;
                }
                else
                {
                    ResponsePrintResult responsePrintResult = new ResponsePrintResult();
                    responsePrintResult.IsSuccess = false;
                    responsePrintResult.ErrorMessages = resultJobj.Value<string>("errorMessage");
                    responsePrintResult.ErrorCode = resultJobj.Value<string>("errorCode");
                    return responsePrintResult;
                }
            }
            {
                // This block runs only when the reply was empty, because both branches above
                // return.
                ResponsePrintResult responsePrintResult = new ResponsePrintResult();
                responsePrintResult.IsSuccess = false;
                responsePrintResult.ErrorMessages = "平台返回异常";
                return responsePrintResult;
            }
        }

        //请求访问
        private string RequestClient(string method, string body)
        {
            // appKey and appSecret come from the per-account auth settings, while appId is the
            // class-wide static value.
            string appKey = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "appKey");
            string appSecret = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "appSecret");
            var timestamp = DataConvert.GetTimeStamp();//时间戳

            // Line breaks are stripped before both signing and sending, so the signed text and
            // the sent body are identical; spaces inside JSON string values are kept.
            string content = System.Text.RegularExpressions.Regex.Replace(body, @"[\r\n]", "");//过滤掉正文所有的换行符

            // The signed text is the query-style header fields in alphabetical order, then the
            // body, then the secret, with no separator; the lowercase MD5 hex of it goes in the
            // sign header.
            string sign = DataConvert.StringToMD5(string.Format("appId={0}&appKey={1}&language=en&method={2}&timestamp={3}{4}{5}",
                appid, appKey, method, timestamp, content, appSecret), Encoding.UTF8).ToLower();//身份签名

            string responseStr = null;
            // The headers repeat exactly the values that were signed, so any change to one must be
            // made to both.
            using (var client = new WebClient())
            {
                client.Headers["appId"] = appid;
                client.Headers["appKey"] = appKey;
                client.Headers["language"] = "en";
                client.Headers["method"] = method;
                client.Headers["timestamp"] = timestamp;
                client.Headers["sign"] = sign;
                // UploadData without a method argument sends a POST of the stripped body.
                var bytes = client.UploadData(CompanyInfo.Service.SubmitUri, Encoding.UTF8.GetBytes(content));
                responseStr = Encoding.UTF8.GetString(bytes);
            }

            // The log records the body as given, before line breaks are removed, together with the
            // signing inputs.
            CompanyInfoHelper.LogAsyncObjData(new { url= CompanyInfo.Service.SubmitUri ,timestamp, appid, sign }, body, responseStr);//日志
            return responseStr;
        }
    }
}
