/*
 * Submits orders to a carrier's JSON API, builds signed label print URLs and fetches the carrier's
 * channel list. Each submit or channel request first fetches a server timestamp from the submit
 * URI through GetTimestamp. The request is then signed with an MD5 of customer id, timestamp and
 * account token read from the auth info. SubMit checks its input and hands off to GetSubmit, which
 * serializes the order through GetSubmitData, posts it, logs the exchange and maps the reply's
 * ReturnValue, OK and ErrList fields into a result. Print makes no network call and only assembles
 * a URL.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;
using ConfigInfo = Garnevex.Logistics.Sdk.ConfigInfo;
using OrderInfo = Garnevex.Logistics.Sdk.OrderInfo;

namespace Garnevex.Logistics.Sdk.Logistics
{
    /// <summary>
    /// Provider whose endpoints and carrier code come from the company info resolved once in the
    /// constructor.
    /// </summary>
    class Cnexps : LogisticsProviderBase
    {
        /// <summary>
        /// Holds the submit, print and channel-query URIs and the carrier code, looked up from the
        /// auth info's company and reused by every call.
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;
        public Cnexps(ILogisticsAuthInfo logisticsAuthInfo)
            : base(logisticsAuthInfo)
        {
            this._companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }

        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // Only OrderInfo is checked here; ChannelCode and ConfigInfo go to GetSubmitData as
            // they are.
            if (requestSubLogisticsData?.OrderInfo == null)
            {
                throw new RequestParamException("Garnevex.Logistics.Sdk_SubData_NULL", "请求数据不能为空!");
            }
            return GetSubmit(requestSubLogisticsData);

        }
        /// <summary>
        /// Makes two round trips: the timestamp fetch inside the argument list runs before the
        /// post, so a failing timestamp request throws before anything is submitted.
        /// </summary>
        public IResponseSubResult GetSubmit(IRequestSubData data)
        {

            //构造post数据
            string postData = GetSubmitData(data.ChannelCode,
                GetTimestamp(_companyInfo.Service.SubmitUri),
                data.OrderInfo, data.ConfigInfo);
            try
            {
                var handleer = new RequestHeadData();
                handleer.ContentType = "application/json;charset=UTF-8";
                // The response bytes are decoded as UTF-8, and the request and reply text are
                // logged before parsing, so a reply that fails to parse is still recorded.
                var strResult = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(_companyInfo.Service.SubmitUri, handleer, postData));
                //记录入库
                CompanyInfoHelper.LogAsyncObjData(data, postData, strResult);

                if (strResult.IsVaildString())
                {
                    var resultObj = JObject.Parse(strResult);
                    // A positive ReturnValue leads to the OK check; zero or negative values fall
                    // to the outer else branch, which reports only the top-level cMess.
                    var returnValue = resultObj["ReturnValue"].Value<int>();
                    var cMess = resultObj.Value<string>("cMess");
                    if (returnValue > 0)
                    {
                        var isOk = resultObj["OK"].Value<int>();
                        var errList = resultObj.Value<JArray>("ErrList");
                        if (isOk == 1)
                        {
                            string Numcode = string.Empty;
                            // On success the tracking and print numbers both come from the first
                            // ErrList entry's cNo; with a missing or empty list the result carries
                            // empty numbers.
                            if (errList != null && errList.Count > 0)
                                Numcode = errList[0].Value<string>("cNo");
                            return new ResponseSubResult(this._companyInfo.Code, data.ChannelCode)
                            {
                                IsSuccess = true,
                                TrackingNo = Numcode,
                                PrintNo = Numcode,

                            };

                        }
                        else
                        {
                            // The failure text prefers the first ErrList entry's cMess and falls
                            // back to the top-level cMess; the Where filter turns a blank message
                            // into an empty string rather than null.
                            return new ResponseSubResult(this._companyInfo.Code, data.ChannelCode)
                            {
                                IsSuccess = false,
                                ErrorMessages = string.Join("-", new[] { errList != null && errList.Count > 0 ? errList[0].Value<string>("cMess") : cMess }.Where(t => !string.IsNullOrWhiteSpace(t)))
                            };
                        }
                    }
                    else
                    {
                        return new ResponseSubResult(this._companyInfo.Code, data.ChannelCode)
                        {
                            IsSuccess = false,
                            ErrorMessages = string.Join("-", new[] { cMess }.Where(t => !string.IsNullOrWhiteSpace(t)))
                        };
                    }
                }
                else
                {
                    // A reply that IsVaildString rejects raises a general exception instead of
                    // producing a result.
                    throw new Exception("提交订单出现未知错误！");
                }
            }
            catch
            {
                throw;
            }
        }

        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            if (requestPrintData == null)
            {
                throw new RequestParamException("Garnevex.Logistics.Sdk_PrintData_NULL", "请求数据不能为空!");
            }
            // Only PrintDatas[0] is read further on; any later entries do not reach the URL.
            if (requestPrintData.PrintDatas == null || !requestPrintData.PrintDatas.Any())
            {
                throw new RequestParamException("Garnevex.Logistics.Sdk_PrintNo_Null", "打印单号不能为空!");
            }
            string printType = string.Empty;
            // The first config whose Identity is exactly "PrintType" supplies the template value;
            // with none, ptemp is sent empty.
            if (requestPrintData?.ConfigInfos != null)
            {
                foreach (var configInfo in requestPrintData.ConfigInfos)
                {
                    if (configInfo.Identity == "PrintType")
                    {
                        printType = configInfo.ConfigValue.ToString();
                        break;
                    }
                }
            }
            // Marked successful without contacting the carrier, because the URL is built locally.
            var resp = new ResponsePrintResult()
             {
                 IsSuccess = true,
                 Url = GetUrl(requestPrintData.PrintDatas[0].PrintNos, requestPrintData.ConfigInfos,
                            _companyInfo.Service.PrintUri, printType)
             };
            //记录入库
            CompanyInfoHelper.LogAsyncObjData(requestPrintData, "", resp);
            return resp;

        }


        #region 内部方法

        /// <summary>
        /// 获取提交订单Json数据
        /// </summary>
        private string GetSubmitData(string channelCode, long timeSpan, OrderInfo orderInfo,
            List<ConfigInfo> configValues)
        {
            // The anonymous object's member names become the JSON keys, and RecList is an array
            // holding exactly one record for this order.
            var dict = new
            {
                RequestName = "PreInputSet",
                icID = CompanyInfoConfig.TryGetValue(this.LogisticsAuthInfo.AuthInfo, "CustomerId"),
                TimeStamp = timeSpan,
                MD5 = GetMD5(timeSpan, LogisticsAuthInfo.AuthInfo),
                RecList = new[]
                {   new
                    {
                        // cAnum is TotalDeclareWeight divided by 1000, formatted with up to three
                        // decimals; goods names pass through ConvertString only when they are not
                        // blank.
                        iVW=0,
                        cComFlag="1",
                        cEmsKind=channelCode,
                        cRName=ConvertString(orderInfo.CountryCn),
                        cPro=ConvertString(orderInfo.PackageNumber),
                        cRTaxCode=CompanyInfoConfig.TryGetValue(configValues,"cRTaxCode"),
                        cSTaxCode=CompanyInfoConfig.TryGetValue(configValues,"cSTaxCode"),
                        cUSCode=CompanyInfoConfig.TryGetValue(configValues,"vatCode"),
                        cBarCode=orderInfo.IossNumber,
                        cTrdNum=GetPlatform(orderInfo.PlatformType),
                        cSName=orderInfo.Contact,
                        cSAddres= (orderInfo.Address1+(!string.IsNullOrWhiteSpace(orderInfo.Address2)?" "+orderInfo.Address2: string.Empty)).Replace(Environment.NewLine, " "),
                        cSCity= (orderInfo.City),
                        cSCode= (orderInfo.PostCode),
                        cSProv= (orderInfo.Province),
                        cSName1= (orderInfo.CountryEn),
                        cSTel= (orderInfo.GetTel(6)),
                        cSContact= (orderInfo.Email),
                        cSMobile=(orderInfo.GetPhone(6)),
                        cAnum=(orderInfo.TotalDeclareWeight/1000).ToString("0.###"),
                        GoodsList=orderInfo.OrderDetails.Select(item=> new
                        {
                            cName = string.IsNullOrWhiteSpace(item.TradeNameCn)?item.TradeNameCn:ConvertString(item.TradeNameCn),
                            cEnName = string.IsNullOrWhiteSpace(item.TradeNameEn)?item.TradeNameEn:ConvertString(item.TradeNameEn),
                            iNum=(item.Quantity),
                            cPrc=(item.DeclareValue),
                            cPnum=(item.HsCode),
                        }).ToList(),
                    }
                }
            };
            // Newtonsoft's default settings are used, so null members are written as JSON null
            // rather than omitted.
            return JsonConvert.SerializeObject(dict);
        }

        private string GetPlatform(string platform)
        {
            // Blank platform names and any name outside the three listed map to the fixed fallback
            // code; matching is case-sensitive, so a differently cased name also falls back.
            if (string.IsNullOrWhiteSpace(platform))
            {
                return "ORTHER";
            }
            switch (platform)
            {
                case "AliExpress": return "ALIEXPRESS";
                case "Ebay": return "EBAY";
                case "Wish": return "WISH";
                default: return "ORTHER";
            }

        }

        /// <summary>
        /// 获取时间戳
        /// </summary>
        private static long GetTimestamp(string SubmitUrl)
        {
            // Sends a GET to the submit URI with the serialized {"RequestName":"TimeStamp"}
            // appended unencoded after an "&".
            using (WebClient client = new WebClient())
            {
                client.Headers["Content-type"] = "application/json;charset=UTF-8";
                string arg = JsonConvert.SerializeObject(new { RequestName = "TimeStamp" });
                string result = client.DownloadString(string.Format("{0}&{1}", SubmitUrl, arg));
                var resultObj = JObject.Parse(result);
                // ReturnValue is read as text and converted to long; a missing field or a
                // non-numeric value throws.
                return Convert.ToInt64(resultObj["ReturnValue"].ToString());
            }

        }
        private static string ConvertString(string value)
        {
            // Blank input, including null, is returned unchanged; otherwise quotes, forward
            // slashes and line breaks are replaced with escape text, e.g. say "hi" becomes say
            // \x22hi\x22.
            if (string.IsNullOrWhiteSpace(value))
            {
                return value;
            }
            return value.Replace("\"", @"\x22").Replace("\\", @"\").Replace("/", @"\x2F").Replace("\r", @"\x0A").Replace("\n", @"\x0D");
        }

        private static string GetMD5(long timeSpan, List<ConfigInfo> configValues)
        {

            // CustomerId, the timestamp's digits and AccountToken are joined with no separator
            // before hashing, e.g. id 12, timestamp 345 and token ab give "12345ab".
            return (CompanyInfoConfig.TryGetValue(configValues, "CustomerId") + timeSpan +
            CompanyInfoConfig.TryGetValue(configValues, "AccountToken")).StringToMD5(Encoding.UTF8);
        }
        /// <summary>
        /// Maps the listed status codes to Chinese descriptions; any other code yields a generic
        /// message that contains the code.
        /// </summary>
        private static string GetErrorMessage(string alarm)
        {
            switch (alarm)
            {
                case "0":
                    return "没有结果或零处理";
                case "1":
                    return "大于零，结果数或处理记录数，为成功的标识";
                case "-1":
                    return "唯一性字段值重复，操作失败";
                case "-2":
                    return "记录不存在，操作失败";
                case "-3":
                    return "未提供必须的请求参数，操作失败";
                case "-4":
                    return "请求不支持，版本错误或请求未实现";
                case "-7":
                    return "安全效验失败，不是配置的IP或数字签名错误";
                case "-8":
                    return "未获授权";
                case "-9":
                    return "EMSDate.dll程序错误，通常为数据库查询失败";
                case "-14":
                    return "未提供快递类别(cEmsKind)";
                case "-15":
                    return "未定义快递类别的转单获取";
                case "-9999":
                    return "系统忙，稍后再试！";
                case "-710":
                    return "iCID错误，未提供或小于1";
                case "-711":
                    return "iCID错误，客户不存在";
                case "-720":
                    return "TimeStamp 错误，超出了同步阈值";
                case "-730":
                    return "MD5 错误，长度不是32字符";
                case "-731":
                    return "MD5 错误，不匹配";
                default:
                    return $"错误编码{alarm}为未知错误";
            }
        }
        private string GetUrl(List<string> logisticsNos, List<ConfigInfo> configValues, string api, string printType)
        {
            // Query values are appended without URL encoding, in the order icID, cNums, ptemp,
            // signature.
            StringBuilder builder = new StringBuilder();
            string cNumbs = string.Join(",", logisticsNos);
            builder.Append(api);
            builder.Append("?");
            builder.AppendFormat("icID={0}&", CompanyInfoConfig.TryGetValue(this.LogisticsAuthInfo.AuthInfo, "CustomerId"));
            builder.AppendFormat("cNums={0}&", cNumbs);
            builder.AppendFormat("ptemp={0}&", printType);
            // The signature is an MD5 over CustomerId, the comma-joined numbers and AccountToken,
            // e.g. numbers A1 and B2 sign over id + "A1,B2" + token.
            builder.AppendFormat("signature={0}",
                (CompanyInfoConfig.TryGetValue(this.LogisticsAuthInfo.AuthInfo, "CustomerId") + cNumbs +
                 CompanyInfoConfig.TryGetValue(this.LogisticsAuthInfo.AuthInfo, "AccountToken")).StringToMD5(Encoding.UTF8));
            return builder.ToString();
        }

        public override List<JsonChannel> GetLogisticsChannels()
        {
            using (WebClient client = new WebClient())
            {
                client.Headers["Content-type"] = "application/json;charset=UTF-8";
                // GetData returns only the comma-separated members, so braces are added here to
                // form a JSON object; SetLogistics fetches a fresh timestamp before this post.
                string result = Encoding.UTF8.GetString(client.UploadData(_companyInfo.Service.QueryChannelUri, "POST", Encoding.UTF8.GetBytes("{" + GetData(SetLogistics()) + "}")));


                var resultObj = JObject.Parse(result);
                JArray list = resultObj.Value<JArray>("List");
                var listNew = new List<JsonChannel>();
                if (list != null)
                {
                    foreach (JToken logisticeCreateReturnMessage in list)
                    {
                        // A channel's code and title both come from the entry's cName.
                        var channel = new JsonChannel
                        {
                            Code = logisticeCreateReturnMessage.Value<string>("cName"),
                            Title = logisticeCreateReturnMessage.Value<string>("cName"),
                        };
                        listNew.Add(channel);
                    }
                }
                // A missing or empty List yields a single placeholder channel, so a successful
                // call returns at least one entry.
                if (listNew.Count == 0)
                {
                    listNew.Add(new JsonChannel { Code = "未知", Title = "未知" });
                }
                return listNew;
            }

        }
        /// <summary>
        /// 封装字符串
        /// </summary>
        public static string GetData(NameValueCollection data)
        {

            // Each key is quoted, and each value is quoted except RecList and GoodsList, which are
            // inserted raw so they can hold JSON arrays; for example, RequestName=EmsKindList and
            // icID=5 give "RequestName":"EmsKindList","icID":"5". Values are not escaped.
            if (data != null && data.Count > 0)
            {
                StringBuilder builder = new StringBuilder();
                //封装内容部分
                for (int index = 0; index < data.Count; index++)
                {
                    //为节省数据流量，传数组或json时不传引号
                    string format = "\"";
                    // Commas go only between entries, never before the first.
                    if (index > 0)
                    {
                        builder.Append(",");
                    }
                    switch (data.Keys[index].ToString())
                    {
                        case "RecList":
                            builder.AppendFormat(format + "{0}" + format + ":{1}", data.Keys[index], data[index]);
                            break;
                        case "GoodsList":
                            builder.AppendFormat(format + "{0}" + format + ":{1}", data.Keys[index], data[index]);
                            break;
                        default:
                            builder.AppendFormat(format + "{0}" + format + ":" + format + "{1}" + format, data.Keys[index], data[index]);
                            break;
                    }
                }
                return builder.ToString();
            }
            // A null or empty collection returns null, which the caller's concatenation turns into
            // the empty object {}.
            return null;

        }
        private NameValueCollection SetLogistics()
        {
            // The timestamp comes from the submit URI even for the channel query, and the same
            // value feeds both TimeStamp and the MD5 so the two match.
            long timeSpan = GetTimestamp(_companyInfo.Service.SubmitUri);
            NameValueCollection parameters = new NameValueCollection
                {
                    { "RequestName", "EmsKindList" },
                    { "icID", CompanyInfoConfig.TryGetValue(this.LogisticsAuthInfo.AuthInfo, "CustomerId") },
                    { "TimeStamp", timeSpan.ToString() },
                    { "MD5", GetMD5(timeSpan, LogisticsAuthInfo.AuthInfo) }
                };
            return parameters;
        }
        #endregion
    }
}
