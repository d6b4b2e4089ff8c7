/*
 * Builds signed JSON requests for a group of carrier APIs that share one request shape
 * (RequestName, icID, TimeStamp, MD5), sends them over HTTP, and turns the JSON replies into
 * result objects for order submission, forecast, tracking-number refresh, label printing and
 * channel listing. Every method reads the static CompanyInfo field, which must be set before any
 * call: its Code picks the payload builder and how the reply is read, and its Service URIs pick
 * the endpoints. A typical call gets a timestamp from GetTimestamp, which usually asks the server
 * for it, and signs it with GetMD5 using the CustomerId and AccountToken from the auth info.
 * Payloads are either anonymous objects serialized with Newtonsoft.Json or JSON text built by
 * hand, with JsonText escaping each string value. Submit, forecast and refresh catch exceptions
 * from the HTTP and parsing steps and return an unsuccessful result carrying the message, while
 * printing and channel listing let exceptions reach the caller.
 */
namespace Garnevex.Logistics.Sdk.Logistics.NueMen
{
    using Enums;
    using Model;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Web;
    using Garnevex.Logistics.Sdk.Common.Common;
    using Garnevex.Logistics.Sdk.Common.Common.HTTP;
    using Garnevex.Logistics.Sdk.Properties;

    /// <summary>
    /// Holds no instance state; the only mutable state is the CompanyInfo field, so every request
    /// method depends on whatever carrier was stored there last.
    /// </summary>
    public static class NueMenSystem
    {
        /// <summary>
        /// The single carrier context for every method here: Code drives each branch and Service
        /// supplies SubmitUri, PrintUri and QueryChannelUri. Because the field is static and
        /// public, a value stored for one carrier is seen by every later call in the process until
        /// it is replaced.
        /// </summary>
        public static ILogisticsCompanyInfo CompanyInfo;
        /// <summary>
        /// Start instant for the locally computed timestamp in GetTimestamp(true); the elapsed time
        /// from this value to DateTime.UtcNow, in whole milliseconds, becomes the TimeStamp sent
        /// and signed.
        /// </summary>
        private static readonly DateTime _startDate = new DateTime(0x7b2, 1, 1, 8, 0, 0);


        /// <summary>
        /// Submits one order. The carrier code selects the payload builder, the body goes to
        /// SubmitUri, and the reply counts as a success only when ReturnValue is positive and, for
        /// every carrier except E邮通, OK is also 1. Every other outcome, including exceptions inside
        /// the try block, ends at the single failure return at the bottom, with ErrorMessages
        /// holding whatever text resInfo has at that point.
        /// </summary>
        public static IResponseSubResult GetSubmitData(ILogisticsAuthInfo AuthInfo, IRequestSubData data)
        {

            string resInfo = string.Empty;

            string reqPostJsonDatas = string.Empty;


            // IsEub matches on the enum member's name text, so any member whose name contains
            // "EUB" or "Eub" takes the hand-built GetSubmitDataEub path no matter which of the
            // branches below would otherwise apply.
            if (IsEub(CompanyInfo.Code) == false)
            {
                // The same COSEX test appears in LogisticsForecast and GetPrintResult, so all three
                // must change together.
                if(CompanyInfo.Code == LogisticsCompanyEnum.COSEX)
                {
                    // COSEX has its own builder, which joins the two address lines with a newline
                    // and sends the package number without truncation.
                    reqPostJsonDatas = GetSubmitDataCosek(AuthInfo, data.ChannelCode, GetTimestamp(), data.OrderInfo, data.ConfigInfo);
                }
                else if (CompanyInfo.Code == LogisticsCompanyEnum.CDEK轻小件)
                {
                    reqPostJsonDatas = GetSubmitDataCDEKNiuMen(AuthInfo, data.ChannelCode, GetTimestamp(), data.OrderInfo, data.ConfigInfo);
                }
                else if ((CompanyInfo.Code == LogisticsCompanyEnum.宏润专怡达小包)|| (CompanyInfo.Code == LogisticsCompanyEnum.金风沙))
                {
                    // These two carriers are the only ones that sign with the locally computed
                    // millisecond timestamp instead of asking the server for one, which saves a
                    // round trip before the submit request.
                    reqPostJsonDatas = GetSubmitData(AuthInfo, data.ChannelCode, GetTimestamp(true), data.OrderInfo, data.ConfigInfo);
                }
                else if (CompanyInfo.Code == LogisticsCompanyEnum.振华)
                {
                    // The 振华 body is passed through HttpUtility.UrlEncode after it is built, so
                    // this carrier receives URL-encoded text, while every other branch posts the
                    // JSON text as built, under the same application/json header.
                    reqPostJsonDatas = HttpUtility.UrlEncode(GetSubmitDataCydatix(AuthInfo, data.ChannelCode, GetTimestamp(), data.OrderInfo, data.ConfigInfo));
                }
                else
                {
                    // Every other non-EUB carrier uses the general PreInputSet builder, in which
                    // RecList is a single object rather than an array.
                    reqPostJsonDatas = GetSubmitData(AuthInfo, data.ChannelCode, GetTimestamp(), data.OrderInfo, data.ConfigInfo);
                }
            }
            else
            {
                // The EUB builder writes the JSON text by hand and has separate layouts for E邮通,
                // 易客达商业专递 and 俄优达.
                reqPostJsonDatas = GetSubmitDataEub(AuthInfo, data.ChannelCode, GetTimestamp(), data.OrderInfo, data.ConfigInfo);

            }


            // Only the HTTP call, the logging and the parsing sit inside this try; the payload was
            // built above it, so an exception while building (for example an empty OrderDetails
            // list) reaches the caller instead of becoming a failed result.
            try
            {
                RequestHeadData head = new RequestHeadData { ContentType = "application/json" };

                // Posts the body to SubmitUri and returns the raw response bytes, which are
                // decoded as UTF-8 on the next line.
                byte[] repBuffer = RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.SubmitUri, head, reqPostJsonDatas);

                resInfo = Encoding.UTF8.GetString(repBuffer);
                // The helper receives the request data, the exact body sent and the raw reply
                // before any parsing, so it gets them even when JObject.Parse later throws.
                CompanyInfoHelper.LogAsyncObjData(data, reqPostJsonDatas, resInfo);

                // When the reply fails this check, nothing is parsed and the method falls through
                // to the failure return with resInfo still holding the raw reply text.
                if (DataConvert.IsVaildString(resInfo))
                {


                    JObject jobj = JObject.Parse(resInfo);

                    // A positive ReturnValue marks success; zero or a negative code falls to the
                    // else branch, which combines the code with cMess.
                    int ret = jobj["ReturnValue"].Value<int>();

               

                    if (ret > 0)
                    {
                        // E邮通 replies carry the waybill number as a top-level cNo with no OK flag
                        // or ErrList, and that one value is used as both the tracking and the
                        // print number.
                        if (CompanyInfo.Code == LogisticsCompanyEnum.E邮通)
                        {
                            string code = string.Empty;
                            code = jobj.Value<string>("cNo");
                           
                            return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                            {
                                IsSuccess = true,
                                TrackingNo = code,
                                PrintNo = code
                            };
                        }
                        else
                        {
                            // Other carriers report the outcome per record: OK is the overall
                            // flag, and ErrList holds per-record details, including the numbers on
                            // success.
                            int OK = jobj["OK"].Value<int>();
                            JArray ErrList = jobj.Value<JArray>("ErrList");

                            if (OK == 1)
                            {
                                string prindNo = null;
                                string trackingNo = null;
                                string TaggingNo = null;
                                // When ErrList is missing or empty, both numbers stay null and the
                                // result is still returned as successful.
                                if ((ErrList != null) && (ErrList.Count > 0))
                                {
                            
                                    JToken errInfo = ErrList[0];

                                    // Only the first ErrList entry is read, which matches one
                                    // order being submitted per call. cNum and cNo from that entry
                                    // become the print number and the tracking number.
                                    prindNo = errInfo["cNum"].Value<string>();

                          
                                    trackingNo = errInfo["cNo"].Value<string>(); ;
                                    TaggingNo = trackingNo;
                                    // With the carrier config value notype set to "0", the
                                    // tracking number reported to the caller becomes cNum instead
                                    // of cNo. For example, with cNum "P1" and cNo "T1", the
                                    // default branch returns TrackingNo "T1" and PrintNo "T1",
                                    // while notype "0" gives TrackingNo "P1" and PrintNo "T1".
                                    if (CompanyInfoConfig.TryGetValue(data.ConfigInfo, "notype") == "0")
                                    {
                                        TaggingNo = prindNo;
                                    }
                                    

                                }
                                // For COSEX新泰新俄宝挂号 in 一键打印 print mode, and for 易盛通, PrintNo takes
                                // cNum instead of cNo. This keeps the number the later print
                                // request expects, since the COSEX one-click path in
                                // GetPrintResult sends the print numbers as its cNum parameter.
                                if (((CompanyInfo.Code == LogisticsCompanyEnum.COSEX新泰新俄宝挂号) && (CompanyInfoConfig.TryGetValue(data.ConfigInfo, "PrintType") == "一键打印")) || CompanyInfo.Code == LogisticsCompanyEnum.易盛通)
                                {
                                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                                    {
                                        IsSuccess = true,
                                        TrackingNo = TaggingNo,
                                        PrintNo = prindNo,
                                        RefreshNo = data.OrderInfo.PackageNumber

                                    };
                                }
                                else
                                {
                                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                                    {
                                        IsSuccess = true,
                                        TrackingNo = TaggingNo,
                                        PrintNo = trackingNo,
                                        RefreshNo = data.OrderInfo.PackageNumber
                                    };
                                }
                            }
                            else
                            {
                                // When OK is not 1, the first ErrList entry's cMess becomes the
                                // error text. If ErrList is missing or empty, the indexing throws
                                // instead, and the catch below reports that exception's message.
                                resInfo = ErrList[0].Value<string>("cMess");
                            }

                        }
                    }
                    else
                    {
                        // Produces messages such as "-731:" followed by the server's cMess text,
                        // so the numeric code always comes first.
                        resInfo = ret.ToString() + ":" + jobj.Value<string>("cMess");
                    }
                }
            }
            catch (Exception e)
            {
                // Any network, parse or missing-field exception inside the try becomes the error
                // text of the failure result below.
                resInfo = e.Message;
            }
            // Single failure exit, reached when the reply text is not valid, when ReturnValue is
            // not positive, when OK is not 1, or after an exception.
            return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = resInfo };
        }


        /// <summary>
        /// Sends a forecast record for an order. It follows the same flow as GetSubmitData, posting
        /// to the same SubmitUri, but selects a different set of builders and reads only cNo on
        /// success, which fills both TrackingNo and PrintNo.
        /// </summary>
        public static IResponseSubResult LogisticsForecast(ILogisticsAuthInfo AuthInfo, IRequestSubData data)
        {
            string resInfo = string.Empty;
            string reqPostJsonDatas = string.Empty;
            // Three carriers have dedicated forecast builders; every other code falls to
            // GetForecastData, which produces the same fields as the 义乌联捷 builder.
            if (CompanyInfo.Code == LogisticsCompanyEnum.义乌联捷)
            {
                reqPostJsonDatas = GetValteTixLianJieForecastData(AuthInfo, data.ChannelCode, GetTimestamp(), data.OrderInfo, data.ConfigInfo);
            }
            else if (CompanyInfo.Code == LogisticsCompanyEnum.COSEX)
            {
                reqPostJsonDatas = GetCOSEXForecastData(AuthInfo, data.ChannelCode, GetTimestamp(), data.OrderInfo, data.ConfigInfo);
            }
            else if (CompanyInfo.Code == LogisticsCompanyEnum.中活)
            {
                reqPostJsonDatas = GetADAForecastData(AuthInfo, data.ChannelCode, GetTimestamp(), data.OrderInfo, data.ConfigInfo);
            }
            else
            {
                reqPostJsonDatas = GetForecastData(AuthInfo, data.ChannelCode, GetTimestamp(), data.OrderInfo, data.ConfigInfo);
            }
            try
            {
                RequestHeadData head = new RequestHeadData { ContentType = "application/json" };

                byte[] repBuffer = RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.SubmitUri, head, reqPostJsonDatas);

                resInfo = Encoding.UTF8.GetString(repBuffer);
                CompanyInfoHelper.LogAsyncObjData(data, reqPostJsonDatas, resInfo);

                if (DataConvert.IsVaildString(resInfo))
                {
                    JObject jobj = JObject.Parse(resInfo);

                    int ret = jobj["ReturnValue"].Value<int>();
                    if (ret > 0)
                    {
                        int ok = jobj["OK"].Value<int>();
                        JArray ErrList = jobj.Value<JArray>("ErrList");
                        if (ok == 1)
                        {
                            string trackingNo = string.Empty;
                            // Unlike submission, an empty or missing ErrList here yields an empty
                            // string rather than null for the tracking number, and the result is
                            // still successful.
                            if (ErrList != null && ErrList.Count > 0)
                            {
                                JToken errInfo = ErrList[0];
                                trackingNo= errInfo.Value<string>("cNo");
                            }
                            return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                                  {
                                      IsSuccess = true,
                                      TrackingNo = trackingNo,
                                      PrintNo = trackingNo
                                  };

                        }
                        else
                        {
                            // As in GetSubmitData, this relies on ErrList having at least one
                            // element; otherwise the exception message from the catch becomes the
                            // error text.
                            resInfo = ErrList[0].Value<string>("cMess");
                        }
                    }
                    else
                    {
                        resInfo = ret.ToString() + ":" + jobj.Value<string>("cMess");
                    }
                }
            }
            catch (Exception e)
            {
                resInfo = e.Message;
            }
            return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = resInfo };

        }
        /// <summary>
        /// Asks the server for the tracking number of a package identified by RefreshNo, which
        /// GetSubmitData fills with the package number. A positive ReturnValue returns cNo as both
        /// the tracking and the print number, and keeps RefreshNo so the caller can retry.
        /// </summary>
        public static IResponseRefreshResult GetRefreshData(ILogisticsAuthInfo AuthInfo, IRequestRefreshData data)
        {
            long ts = GetTimestamp();


            // The same timestamp goes into TimeStamp and into the MD5 signature, so the two values
            // stay consistent within the request.
            var requestData = new { RequestName = "QueryTrackNo", icID = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId"), TimeStamp = ts, MD5 = GetMD5(AuthInfo, ts), cNum = data.RefreshNo };

            string reqPostJsonDatas = JsonConvert.SerializeObject(requestData);

            string resInfo = string.Empty;
            try
            {
                RequestHeadData head = new RequestHeadData { ContentType = "application/json" };
                byte[] repBuffer = RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.SubmitUri, head, reqPostJsonDatas);
                resInfo = Encoding.UTF8.GetString(repBuffer);
                CompanyInfoHelper.LogAsyncObjData(data, reqPostJsonDatas, resInfo);

                if (DataConvert.IsVaildString(resInfo))
                {

                    JObject jobj = JObject.Parse(resInfo);

                    // Read with Value<int>("ReturnValue") on the object rather than by indexing
                    // the token first, but it is still required to be numeric.
                    int ret = jobj.Value<int>("ReturnValue");
                    if (ret > 0)
                    {

                        var code = jobj.Value<string>("cNo");
                        return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode)
                        {
                            IsSuccess = true,
                            TrackingNo = code,
                            PrintNo = code,
                            RefreshNo = data.RefreshNo
                        };
                    }
                    else
                    {
                        // Builds the same "code:message" text as the other methods, for example
                        // "-2:" followed by cMess.
                        resInfo = ret.ToString() + ":" + jobj["cMess"].Value<string>();
                    }
                }
            }
            catch (Exception e)
            {
                resInfo = e.Message;
            }
            return new ResponseRefreshResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = resInfo };
        }




        /// <summary>
        /// Fetches labels for the first PrintDatas entry and returns either a URL or the raw label
        /// bytes. NewMethod builds the body, and then one of three paths runs: the COSEX one-click
        /// form request, the E邮通 JSON reply, or a general path that recognises PDF bytes or
        /// inspects the JSON reply and its Content-Type. This method has no try/catch, so network
        /// and parse errors reach the caller.
        /// </summary>
        public static IResponsePrintResult GetPrintResult(ILogisticsAuthInfo AuthInfo, IRequestPrintData data)
        {

            long ts = GetTimestamp();

            string reqPostJsonDatas = string.Empty;

            // The timestamp is fetched before the body is built, because every print body except
            // the one-click form carries TimeStamp and an MD5 computed from it.
            reqPostJsonDatas = NewMethod(AuthInfo, data, ts);

            byte[] repBuffer = null;

            RequestHeadData head = new RequestHeadData { ContentType = "application/json" };

            // For COSEX in 一键打印 mode, the request is made to a different script on the same host:
            // the "/cgi-bin/GInfo.dll?DoApi" part of PrintUri is swapped for the printsingle path,
            // and the body from NewMethod is appended as the query string.
            if ((CompanyInfo.Code == LogisticsCompanyEnum.COSEX) && (CompanyInfoConfig.TryGetValue(data.ConfigInfos, "PrintType") == "一键打印"))
            {
                head = new RequestHeadData { ContentType = "application/x-www-form-urlencoded;charset=utf-8" };
                string url = string.Format("{0}", CompanyInfo.Service.PrintUri.Replace("/cgi-bin/GInfo.dll?DoApi", "/cosex/index.php/in/printsingle?") + reqPostJsonDatas);

                // The account token is replaced by "***" in the logged copy of the URL. The
                // replacement is skipped when the token is empty because string.Replace throws
                // ArgumentException for an empty search value.
                string token = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccountToken");
                CompanyInfoHelper.LogAsyncObjData(data, "", string.IsNullOrEmpty(token) ? url : url.Replace(token, "***"));
                // Uses the HttpWebClient overload without a body; the only parameters travel in
                // the URL built above.
                string resp = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(url, head));

                CompanyInfoHelper.LogAsyncObjData(data, "", resp);
                JObject json = JObject.Parse(resp);
                // ReturnValue is compared as the string "1", and msg carries either the label URL
                // or the error text.
                if (json.Value<string>("ReturnValue") == "1")
                {
                    return new ResponsePrintResult
                    {
                        IsSuccess = true,
                        Url = json.Value<string>("msg")
                    };
                }
                else
                {
                    return new ResponsePrintResult
                    {
                        IsSuccess = false,
                        ErrorMessages = json.Value<string>("msg")
                    };
                }
            }
            else
            {
                // Every other carrier posts the JSON body to PrintUri and keeps the response bytes
                // for the checks below.
                repBuffer = RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.PrintUri, head, reqPostJsonDatas);
            }
            // E邮通 answers with JSON whose cMess holds the label URL on success or the error text
            // on failure, so no PDF or header checks are needed.
            if (CompanyInfo.Code == LogisticsCompanyEnum.E邮通)
            {
                JObject json = JObject.Parse(Encoding.UTF8.GetString(repBuffer));
                if (json.Value<string>("ReturnValue") == "1")
                {
                    return new ResponsePrintResult
                    {
                        IsSuccess = true,
                        Url = json.Value<string>("cMess")
                    };
                }
                else
                {
                    return new ResponsePrintResult
                    {
                        IsSuccess = false,
                        ErrorMessages = json.Value<string>("cMess")
                    };
                }
            }
            // Sends the same body to PrintUri a second time through HttpWebClients to get the
            // response headers, whose Content-Type is checked below.
            WebHeaderCollection wd = RequestLogisticsInfo.HttpWebClients(CompanyInfo.Service.PrintUri, head, reqPostJsonDatas);

            // Matched by exact string comparison against the first Content-Type value, so a
            // different spelling, parameter or spacing does not match.
            List<string> contentType = new List<string> { "application/pdf", "application/pdf;charset=UTF-8", "application/pdf;charset=utf-8", "application/json" };


            // The bytes are decoded only so their text can be searched; any successful byte result
            // returns the original repBuffer, not this string.
            var resInfo = Encoding.UTF8.GetString(repBuffer);

            //如果带有这个指示字符，就证明返回是一个报文数据流。
            if (resInfo.Contains("%PDF-1.3\n%") || resInfo.Contains("%PDF-1.4\n%") || resInfo.Contains("%PDF-1.3"))
            {
                return new ResponsePrintResult
                {
                    IsSuccess = true,
                    ByteBuffer = repBuffer
                };
            }

            // Any reply that is not a recognised PDF must be JSON; otherwise Parse throws, and the
            // exception reaches the caller.
            JObject jobj = JObject.Parse(resInfo);

            //各家接口 有的时候返回的标签地址 返回头信息会不一样
            //为了保持这个问题，特地进行了多方判断处理
            if (contentType.Contains(wd.GetValues("Content-Type")[0]) && (jobj.Value<string>("ReturnValue") == "1"))
            {
                if (!string.IsNullOrWhiteSpace(jobj.Value<string>("cMess")) && jobj.Value<string>("cMess").Contains(".pdf"))
                {
                    return new ResponsePrintResult
                    {
                        IsSuccess = true,
                        Url = jobj.Value<string>("cMess")
                    };
                }
                else
                {
                    return new ResponsePrintResult
                    {
                        IsSuccess = true,
                        ByteBuffer = repBuffer
                    };
                }

            }



            // Fallback for replies that missed the header check: a positive ReturnValue together
            // with a cMess containing "http" counts as success. A missing cMess makes Contains
            // throw, and that exception reaches the caller.
            int ret = jobj.Value<int>("ReturnValue");
            string ErrorMsg = jobj.Value<string>("cMess");

            if (ret > 0 && ErrorMsg.Contains("http"))
            {
                // Url receives the whole response text, not just cMess, so the caller gets the
                // JSON reply that contains the link.
                return new ResponsePrintResult
                {
                    IsSuccess = true,
                    Url = resInfo
                };

            }
            else
            {
                // For example, ReturnValue -7 with cMess "x" yields "-7:x".
                return new ResponsePrintResult
                {
                    IsSuccess = false,
                    ErrorMessages = ret.ToString() + ":" + ErrorMsg
                };
            }




        }

        /// <summary>
        /// Chooses the print request body for the current carrier. 中活 is checked first so its two
        /// batch PrintType values go to sEPostPdfb; any other 中活 PrintType falls through to the
        /// switch, where 中活 is listed under sGetLabel.
        /// </summary>
        private static string NewMethod(ILogisticsAuthInfo AuthInfo, IRequestPrintData data, long timeSpan)
        {
            string reqPostJsonDatas;


            if(CompanyInfo.Code == LogisticsCompanyEnum.中活)
            {
                string type = CompanyInfoConfig.TryGetValue(data.ConfigInfos, "PrintType");
                if(type == "EUB_A4_PDF_BATCH" || type== "EUB_44_PDF_BATCH")
                {
                    reqPostJsonDatas = sEPostPdfb(AuthInfo, data, timeSpan);
                    return reqPostJsonDatas;
                }
            }



            // Each case group maps carrier codes to one body builder. A code that is not listed,
            // COSEX included, gets the default EPostPdf body.
            switch (CompanyInfo.Code)
            {
                case LogisticsCompanyEnum.中邮爱沙尼亚专线挂号:
                case LogisticsCompanyEnum.E邮宝顺丰专线:
                case LogisticsCompanyEnum.CDEK轻小件:
                case LogisticsCompanyEnum.E邮通:
                case LogisticsCompanyEnum.易盛通:
                case LogisticsCompanyEnum.芬兰航修专线:
                case LogisticsCompanyEnum.华丰阳光:
                case LogisticsCompanyEnum.义乌联捷亚马逊轻小件:
                case LogisticsCompanyEnum.沃享:
                case LogisticsCompanyEnum.中活:
                case LogisticsCompanyEnum.DSWL:
                case LogisticsCompanyEnum.宏润专怡达小包:
                case LogisticsCompanyEnum.振华:
                case LogisticsCompanyEnum.鼎晟:
                    {
                        reqPostJsonDatas = sGetLabel(AuthInfo, data, timeSpan);
                        break;
                    }
                // sEPostPdfb produces the same fields and values as the default EPostPdf, so these
                // codes would send the same body under either builder.
                case LogisticsCompanyEnum.俄优达:
                case LogisticsCompanyEnum.优美:
                case LogisticsCompanyEnum.金索:
                    {
                        reqPostJsonDatas = sEPostPdfb(AuthInfo, data, timeSpan);
                        break;
                    }
                // Cosex returns either the one-click form string or the sGetLabel JSON, depending
                // on the PrintType config value.
                case LogisticsCompanyEnum.COSEX新泰新俄宝挂号:
                    {
                        reqPostJsonDatas = Cosex(AuthInfo, data, timeSpan);
                        break;
                    }
                // LGetLabel differs from sGetLabel only in Doubles being "1".
                case LogisticsCompanyEnum.专营E邮包:
                    {
                        reqPostJsonDatas = LGetLabel(AuthInfo, data, timeSpan);
                        break;
                    }
                // Sends RequestName sEPostPdfb but adds Color and cPrintType, with the numbers
                // under aqNo like the other sEPostPdfb bodies.
                case LogisticsCompanyEnum.水王星标保底E邮保:
                    {
                        reqPostJsonDatas = GetLabelIMLPacket(AuthInfo, data, timeSpan);
                        break;
                    }
                default:
                    {
                        reqPostJsonDatas = EPostPdf(AuthInfo, data, timeSpan);
                        break;
                    }
            }

            return reqPostJsonDatas;
        }

        /// <summary>
        /// In 一键打印 mode the body is a query string with icID, pass (the account token) and cNum;
        /// otherwise it is the normal sGetLabel JSON. Print numbers are comma-joined, so PrintNos
        /// ["A1","B2"] give cNum=A1,B2.
        /// </summary>
        private static string Cosex(ILogisticsAuthInfo AuthInfo, IRequestPrintData data, long timeSpan)
        {
            string reqPostJsonDatas;
            if (CompanyInfoConfig.TryGetValue(data.ConfigInfos, "PrintType") == "一键打印")
            {
                reqPostJsonDatas = string.Format("icID={0}&pass={1}&cNum={2}", CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId"), CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccountToken"), string.Join(",", data.PrintDatas[0].PrintNos));

            }
            else
            {
                reqPostJsonDatas = sGetLabel(AuthInfo, data, timeSpan);
            }

            return reqPostJsonDatas;
        }

        /// <summary>
        /// Builds the sEPostPdfb request for the first PrintDatas entry only; numbers in any later
        /// entries are not sent.
        /// </summary>
        private static string EPostPdf(ILogisticsAuthInfo AuthInfo, IRequestPrintData data, long timeSpan)
        {
            var bPrintParam = new
            {
                RequestName = "sEPostPdfb",
                icID = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId"),
                TimeStamp = timeSpan,
                MD5 = GetMD5(AuthInfo, timeSpan),
                cShowInfo = "9999",
                aqNo = new ArrayList()
            };

            // The anonymous type's properties are read-only, but the ArrayList they reference can
            // still be filled, so the numbers are added after construction and before
            // serialization.
            data.PrintDatas[0].PrintNos.ForEach(arg => bPrintParam.aqNo.Add(arg));

            return JsonConvert.SerializeObject(bPrintParam);
        }

        private static string sEPostPdfb(ILogisticsAuthInfo AuthInfo, IRequestPrintData data, long timeSpan)
        {
            var json = new
            {
                RequestName = "sEPostPdfb",
                icID = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId"),
                TimeStamp = timeSpan,
                MD5 = GetMD5(AuthInfo, timeSpan),
                cShowInfo = "9999", //表示正常打印
                aqNo = new ArrayList()
            };

            data.PrintDatas[0].PrintNos.ForEach(t => json.aqNo.Add(t));

            return JsonConvert.SerializeObject(json);
        }

        /// <summary>
        /// Label request that lists the numbers under aNo, unlike the sEPostPdfb bodies, which use
        /// aqNo. cPrintType comes from the carrier's PrintType config value.
        /// </summary>
        private static string sGetLabel(ILogisticsAuthInfo AuthInfo, IRequestPrintData data, long timeSpan)
        {
            var printParams = new
            {
                RequestName = "sGetLabel",
                icID = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId"),
                TimeStamp = timeSpan,
                MD5 = GetMD5(AuthInfo, timeSpan),
                Color = "1", //表示彩色
                Doubles = "0", //表示单面
                cPrintType = CompanyInfoConfig.TryGetValue(data.ConfigInfos, "PrintType"),
                aNo = new ArrayList()

            };

            data.PrintDatas[0].PrintNos.ForEach(arg => printParams.aNo.Add(arg));

            return JsonConvert.SerializeObject(printParams);
        }

        private static string LGetLabel(ILogisticsAuthInfo AuthInfo, IRequestPrintData data, long timeSpan)
        {
            var printParams = new
            {
                RequestName = "sGetLabel",
                icID = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId"),
                TimeStamp = timeSpan,
                MD5 = GetMD5(AuthInfo, timeSpan),
                Color = "1", //表示彩色
                Doubles = "1", //表示双面
                cPrintType = CompanyInfoConfig.TryGetValue(data.ConfigInfos, "PrintType"),
                aNo = new ArrayList()

            };

            data.PrintDatas[0].PrintNos.ForEach(arg => printParams.aNo.Add(arg));

            return JsonConvert.SerializeObject(printParams);
        }




        /// <summary>
        /// Mixes the two request styles: the sEPostPdfb request name and aqNo key, plus the Color
        /// and cPrintType fields of sGetLabel.
        /// </summary>
        private static string GetLabelIMLPacket(ILogisticsAuthInfo AuthInfo, IRequestPrintData data, long timeSpan)
        {
            var printParams = new
            {
                RequestName = "sEPostPdfb",
                icID = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId"),
                TimeStamp = timeSpan,
                MD5 = GetMD5(AuthInfo, timeSpan),
                Color = "1", //表示彩色
                cPrintType = CompanyInfoConfig.TryGetValue(data.ConfigInfos, "PrintType"),
                aqNo = new ArrayList()

            };

            data.PrintDatas[0].PrintNos.ForEach(arg => printParams.aqNo.Add(arg));

            return JsonConvert.SerializeObject(printParams);
        }


        /// <summary>
        /// Turns a ReturnValue code, given as text, into a fixed Chinese description; the match is
        /// exact, so "-7" matches but " -7" or "-07" does not.
        /// </summary>
        internal static string GetErrorMessage(string alarm)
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
                // Unknown codes still produce a message that contains the original code.
                default:
                    return $"错误编码{alarm}为未知错误";
            }

        }

        /// <summary>
        /// Hand-writes the EUB submit body for three carrier codes, escaping string values with
        /// JsonText and computing the MD5 once for reuse.
        /// </summary>
        private static string GetSubmitDataEub(ILogisticsAuthInfo AuthInfo, string channelCode, long timeSpan, OrderInfo order, List<ConfigInfo> configValues)
        {
            StringBuilder reqPostJsonDatas = new StringBuilder();
            string MD5 = GetMD5(AuthInfo, timeSpan);
            if (CompanyInfo.Code == LogisticsCompanyEnum.E邮通)
            {
                reqPostJsonDatas.Append("{\"RequestName\":\"EPostUpload\",");
                // icID, TimeStamp, iQuantity and fPrice are written without quotes, so each value
                // must already be valid JSON number text for the body to parse.
                reqPostJsonDatas.Append("\"icID\":" + CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId") + ",");
                reqPostJsonDatas.Append("\"MD5\":\"" + MD5 + "\",");
                reqPostJsonDatas.Append("\"TimeStamp\":" + timeSpan.ToString() + ",");
                reqPostJsonDatas.Append("\"cNum\":\"" + JsonText(order.PackageNumber) + "\",");
                reqPostJsonDatas.Append("\"cEmsKind\":\"" + JsonText(channelCode) + "\",");
                reqPostJsonDatas.Append("\"cDes\":\"" + JsonText(order.CountryCn) + "\",");
                // Weight is divided by 1000 and formatted with at most three decimals and no
                // trailing zeros.
                reqPostJsonDatas.Append("\"fWeight\":" + (order.TotalDeclareWeight / 1000).ToString("0.###") + ",");
                reqPostJsonDatas.Append("\"cReceiver\":\"" + JsonText(order.Contact) + "\",");
                reqPostJsonDatas.Append("\"cRAddr\":\"" + JsonText(order.Address) + "\",");
                reqPostJsonDatas.Append("\"cRCity\":\"" + JsonText(order.City) + "\",");
                reqPostJsonDatas.Append("\"cRProvince\":\"" + JsonText(order.Province) + "\",");
                reqPostJsonDatas.Append("\"cRCountry\":\"" + JsonText(order.CountryCode) + "\",");
                reqPostJsonDatas.Append("\"cRPostcode\":\"" + JsonText(order.PostCode) + "\",");
                // GetPhone(6) and GetTel(6) fill the phone and SMS fields, in the same way as the
                // object-based builders.
                reqPostJsonDatas.Append("\"cRPhone\":\"" + JsonText(order.GetPhone(6)) + "\",");
                reqPostJsonDatas.Append("\"cRSms\":\"" + JsonText(order.GetTel(6)) + "\",");
                // Only the first order line supplies the goods names, so an empty OrderDetails
                // list throws here, outside the try in GetSubmitData.
                reqPostJsonDatas.Append("\"cGoods\":\"" + JsonText(order.OrderDetails[0].TradeNameCn) + "\",");
                reqPostJsonDatas.Append("\"cGoodsA\":\"" + JsonText(order.OrderDetails[0].TradeNameEn) + "\",");
                reqPostJsonDatas.Append("\"iQuantity\":" + order.TotalQuantity.ToString() + ",");
                reqPostJsonDatas.Append("\"iSP_Type\":\"" + JsonText(CompanyInfoConfig.TryGetValue(configValues, "faceType")) + "\",");
                reqPostJsonDatas.Append("\"cOrigin\":\"CN\",");
                // fPrice here is the unit price, total declared price divided by total quantity;
                // for example 30 over 3 gives 10.
                reqPostJsonDatas.Append("\"fPrice\":" + (order.TotalDeclarePrice / order.TotalQuantity).ToString() + "}");
            }
            else if (CompanyInfo.Code == LogisticsCompanyEnum.易客达商业专递)
            {
                reqPostJsonDatas.Append("{\"RequestName\":\"PreInputSet\",");
                reqPostJsonDatas.Append("\"icID\":" + CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId") + ",");
                reqPostJsonDatas.Append("\"MD5\":\"" + MD5 + "\",");
                reqPostJsonDatas.Append("\"TimeStamp\":" + timeSpan.ToString() + ",");
                reqPostJsonDatas.Append("\"RecList\":[{,");
                reqPostJsonDatas.Append("\"iID\":0,");
                reqPostJsonDatas.Append("\"nItemType\":" + CompanyInfoConfig.TryGetValue(configValues, "") + ",");
                reqPostJsonDatas.Append("\"nLanguage\":0,");
                reqPostJsonDatas.Append("\"cEmsKind\":\"" + JsonText(channelCode) + "\",");
                reqPostJsonDatas.Append("\"cDes\":\"" + JsonText(order.CountryCn) + "\",");
                reqPostJsonDatas.Append("\"fWeight\":" + (order.TotalDeclareWeight / 1000).ToString("0.###") + ",");
                reqPostJsonDatas.Append("\"cReceiver\":\"" + JsonText(order.Contact) + "\",");
                reqPostJsonDatas.Append("\"cRAddr\":\"" + JsonText(order.Address) + "\",");
                reqPostJsonDatas.Append("\"cRCity\":\"" + JsonText(order.City) + "\",");
                reqPostJsonDatas.Append("\"cRPostcode\":\"" + JsonText(order.PostCode) + "\",");
                reqPostJsonDatas.Append("\"cRProvince\":\"" + JsonText(order.Province) + "\",");
                reqPostJsonDatas.Append("\"cRCountry\":\"" + JsonText(order.CountryCode) + "\",");
                reqPostJsonDatas.Append("\"cRPhone\":\"" + JsonText(order.GetPhone(6)) + "\",");
                reqPostJsonDatas.Append("\"cGoods\":\"" + JsonText(order.OrderDetails[0].TradeNameCn) + "\",");
                reqPostJsonDatas.Append("\"iQuantity\":" + order.TotalQuantity.ToString() + ",");
                // Unlike the E邮通 layout, this layout sends the total declared price as fPrice
                // rather than a per-unit value.
                reqPostJsonDatas.Append("\"fPrice\":" + order.TotalDeclarePrice.ToString() + ",");
                reqPostJsonDatas.Append("\"cNum\":\"" + JsonText(order.PackageNumber) + "\"}]}");
            }
            else if (CompanyInfo.Code == LogisticsCompanyEnum.俄优达)
            {
                reqPostJsonDatas.Append("{\"RequestName\":\"PreInputSet\",");
                reqPostJsonDatas.Append("\"icID\":" + CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId") + ",");
                reqPostJsonDatas.Append("\"MD5\":\"" + MD5 + "\",");
                reqPostJsonDatas.Append("\"TimeStamp\":" + timeSpan.ToString() + ",");
                reqPostJsonDatas.Append("\"RecList\":[{,");
                reqPostJsonDatas.Append("\"iID\":0,");
                reqPostJsonDatas.Append("\"nItemType\":" + CompanyInfoConfig.TryGetValue(configValues, "") + ",");
                reqPostJsonDatas.Append("\"nLanguage\":0,");
                reqPostJsonDatas.Append("\"cEmsKind\":\"" + JsonText(channelCode) + "\",");
                reqPostJsonDatas.Append("\"cDes\":\"" + JsonText(order.CountryCn) + "\",");
                reqPostJsonDatas.Append("\"fWeight\":" + (order.TotalDeclareWeight / 1000).ToString("0.###") + ",");
                reqPostJsonDatas.Append("\"cReceiver\":\"" + JsonText(order.Contact) + "\",");
                reqPostJsonDatas.Append("\"cRAddr\":\"" + JsonText(order.Address) + "\",");
                reqPostJsonDatas.Append("\"cRCity\":\"" + JsonText(order.City) + "\",");
                reqPostJsonDatas.Append("\"cRPostcode\":\"" + JsonText(order.PostCode) + "\",");
                reqPostJsonDatas.Append("\"cRProvince\":\"" + JsonText(order.Province) + "\",");
                reqPostJsonDatas.Append("\"cRCountry\":\"" + JsonText(order.CountryCode) + "\",");
                reqPostJsonDatas.Append("\"cRPhone\":\"" + JsonText(order.GetPhone(6)) + "\",");
                reqPostJsonDatas.Append("\"cRSms\":\"" + JsonText(order.GetTel(6)) + "\",");
                reqPostJsonDatas.Append("\"cGoods\":\"" + JsonText(order.OrderDetails[0].TradeNameCn) + "\",");
                reqPostJsonDatas.Append("\"cGoodsA\":\"" + JsonText(order.OrderDetails[0].TradeNameEn) + "\",");
                reqPostJsonDatas.Append("\"iQuantity\":" + order.TotalQuantity.ToString() + ",");
                reqPostJsonDatas.Append("\"fPrice\":" + order.TotalDeclarePrice.ToString() + ",");
                reqPostJsonDatas.Append("\"cNum\":\"" + JsonText(order.PackageNumber) + "\"}]}");
            }
        

            return reqPostJsonDatas.ToString();
        }

        /// <summary>
        /// Hand-writes the 振华 submit body, including a goods array that can hold several lines. The
        /// phone and ID fields are chosen per country and EU status before writing begins.
        /// </summary>
        private static string GetSubmitDataCydatix(ILogisticsAuthInfo AuthInfo, string channelCode, long timeSpan, OrderInfo order, List<ConfigInfo> configValues)
        {
            // Commas in the combined phone string become slashes, so "123,456" becomes "123/456";
            // a null PhoneAndTel stays null, and JsonText writes it as an empty string.
            string phone = order.PhoneAndTel?.Replace(",", "/");
            // For country code IL, compared case-insensitively, the combined phone string is
            // replaced by PhoneOrTel.
            if("IL".Equals(order.CountryCode,StringComparison.InvariantCultureIgnoreCase))
            {
                phone = order.PhoneOrTel;
            }
            string iddCard = order.TaxId;
            // EU orders send the IOSS number as cRIDCard instead of the tax ID; cCNo always
            // carries the tax ID.
            if (order.IsEU)
            {
                iddCard = order.IossNumber;
            }
            string MD5 = GetMD5(AuthInfo, timeSpan);
            StringBuilder reqPostJsonDatas = new StringBuilder();
            reqPostJsonDatas.Append("{\"RequestName\":\"PreInputSet\",");
            reqPostJsonDatas.Append("\"icID\":" + CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId") + ",");
            reqPostJsonDatas.Append("\"MD5\":\"" + MD5 + "\",");
            reqPostJsonDatas.Append("\"TimeStamp\":" + timeSpan.ToString() + ",");
            reqPostJsonDatas.Append("\"RecList\":[{");
            reqPostJsonDatas.Append("\"iID\":0,");
            reqPostJsonDatas.Append("\"nItemType\":" + CompanyInfoConfig.TryGetValue(configValues, "PackageType") + ",");
            reqPostJsonDatas.Append("\"nLanguage\":" + CompanyInfoConfig.TryGetValue(configValues, "nLanguage") + ",");
            reqPostJsonDatas.Append("\"cEmsKind\":\"" + JsonText(channelCode) + "\",");
            // Substitutes the short country name for the long Russian Federation form; CountryCn
            // must not be null, because Replace is called on it directly.
            reqPostJsonDatas.Append("\"cDes\":\"" + JsonText(order.CountryCn.Replace("俄罗斯联邦","俄罗斯")) + "\",");
            reqPostJsonDatas.Append("\"nPayWay\":" + CompanyInfoConfig.TryGetValue(configValues, "nLanguage") + ",");
            reqPostJsonDatas.Append("\"cNum\":\"" + JsonText(order.TrackingNo) + "\",");
            reqPostJsonDatas.Append("\"cCNo\":\"" + JsonText(order.TaxId) + "\",");
            reqPostJsonDatas.Append("\"cRNo\":\"" + JsonText(order.PackageNumber) + "\",");
            reqPostJsonDatas.Append("\"cRIDCard\":\"" + JsonText(iddCard) + "\",");
            reqPostJsonDatas.Append("\"cReceiver\":\"" + JsonText(order.Contact) + "\",");
            reqPostJsonDatas.Append("\"cRUnit\":\"\",");
            // Non-blank address lines are joined with "/", and double quotes become spaces before
            // escaping, so A1 "x" and A2 give A1  x /A2.
            reqPostJsonDatas.Append("\"cRAddr\":\"" + JsonText(string.Join("/", new string[] { order.Address1, order.Address2 }.Where(str => !string.IsNullOrWhiteSpace(str))).Replace('"', ' ')) + "\",");
            reqPostJsonDatas.Append("\"cRCity\":\"" + JsonText(order.City) + "\",");
            reqPostJsonDatas.Append("\"cRPostcode\":\"" + JsonText(order.PostCode) + "\",");
            reqPostJsonDatas.Append("\"cRProvince\":\"" + JsonText(order.Province) + "\",");
            reqPostJsonDatas.Append("\"cRCountry\":\"" + JsonText(order.CountryEn) + "\",");
            reqPostJsonDatas.Append("\"cRPhone\":\"" + JsonText(phone) + "\",");
            reqPostJsonDatas.Append("\"cREMail\":\"" + JsonText(order.Email) + "\",");
            reqPostJsonDatas.Append("\"cRSms\":\"\",");
            reqPostJsonDatas.Append("\"GoodsList\":[");
            List<string> skuDiff = new List<string>();
            foreach (OrderDetailInfo item in order.OrderDetails)
            {
                reqPostJsonDatas.Append("{\"cxGoods\":\"" + JsonText(item.TradeNameCn) + "\",");
                reqPostJsonDatas.Append("\"cxGoodsA\":\"" + JsonText(item.TradeNameEn) + "\",");
                reqPostJsonDatas.Append("\"cxGCodeB\":\"" + JsonText(item.SkuCode) + "\",");
                reqPostJsonDatas.Append("\"cxGoodsUrl\":\"" + JsonText(item.TradeNameEn) + "\",");
                reqPostJsonDatas.Append("\"ixQuantity\":" + item.Quantity.ToString() + ",");
                // cxGCodeA is written only when an HS code exists, and the comma after fxPrice
                // depends on that choice so the object stays valid JSON.
                if (!string.IsNullOrWhiteSpace(item.HsCode))
                {
                    reqPostJsonDatas.Append("\"fxPrice\":" + item.DeclareValue.ToString() + ",");
                    reqPostJsonDatas.Append("\"cxGCodeA\":\"" + JsonText(item.HsCode) + "\"");
                }
                else
                {
                    reqPostJsonDatas.Append("\"fxPrice\":" + item.DeclareValue.ToString() + "");
                }
                // Records each line as "SKU:quantity" for the transit note written after the loop.
                skuDiff.Add($"{item.SkuCode}:{item.Quantity}");
                reqPostJsonDatas.Append("},");
            }
            // Drops the comma after the last goods object; this assumes the loop wrote at least
            // one object, since otherwise the removed character would be the opening bracket.
            reqPostJsonDatas.Remove(reqPostJsonDatas.Length - 1, 1);
            reqPostJsonDatas.Append("],");
            reqPostJsonDatas.Append("\"fWeight\":" + (order.TotalDeclareWeight / 1000).ToString("0.###") + ",");
            // Insurance fields are sent only when InsureAmount is configured: fIValue is the
            // amount and faSafe is 2% of it, so 500 gives fIValue 500 and faSafe 10. A non-numeric
            // value makes Convert.ToDecimal throw.
            if(!string.IsNullOrWhiteSpace(CompanyInfoConfig.TryGetValue(configValues, "InsureAmount")))
            {
                reqPostJsonDatas.Append("\"fIValue\":" + Convert.ToDecimal(CompanyInfoConfig.TryGetValue(configValues, "InsureAmount")).ToString("0.###") + ",");
                reqPostJsonDatas.Append("\"faSafe\":" + (Convert.ToDecimal(CompanyInfoConfig.TryGetValue(configValues, "InsureAmount")) * 0.02M).ToString("0.###") + ",");
            }
         
            // The SKU list is wrapped in braces inside a JSON string, so lines A1×2 and B3×1 give
            // "{A1:2,B3:1}".
            reqPostJsonDatas.Append("\"cTransNote\":\"{" + JsonText(string.Join(",", skuDiff)) + "}\",");
            reqPostJsonDatas.Append("\"cMemo\":\"" + JsonText(order.OrderRemark) + "\",");
            reqPostJsonDatas.Append("\"cBy1\":\"全球交易助手\"");
            reqPostJsonDatas.Append("}]}");
            return reqPostJsonDatas.ToString();
        }


        /// <summary>
        /// General PreInputSet builder that serializes an anonymous object. RecList is a single
        /// object rather than an array, and each order line adds one GoodsList entry.
        /// </summary>
        private static string GetSubmitData(ILogisticsAuthInfo AuthInfo, string channelCode, long timeSpan, OrderInfo orderInfo, List<ConfigInfo> configValues)
        {
            // Face type EOT is the default, and EU orders use EIO.
            string faceType = "EOT";
            if (orderInfo.IsEU)
            {
                faceType = "EIO";
            }
            // The TimeStamp given here is the same value passed to GetMD5 two lines down.
            var datas = new
            {
                RequestName = "PreInputSet",
                icID = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId"),
                TimeStamp = timeSpan,
                MD5 = GetMD5(AuthInfo, timeSpan),
                RecList = new
                {
                    iID = 0,
                    nItemType = CompanyInfoConfig.TryGetValue(configValues, "PackageType"),
                    nLanguage = CompanyInfoConfig.TryGetValue(configValues, "nLanguage"),
                    cEmsKind = channelCode,
                    cDes = orderInfo.CountryCn,
                    cnNum = "haod",
                    cnCcn = "China",
                    fnWeight = (orderInfo.TotalDeclareWeight / 1000).ToString("0.###"),
                    inAwb = 0,
                    cAno = "",
                    cBno = "",
                    cEccNO = "",
                    nPayWay = CompanyInfoConfig.TryGetValue(configValues, "PayType"),
                    cReceiver = orderInfo.Contact,
                    cRUnit = orderInfo.CompanyName,
                    cRAddr = orderInfo.Address,
                    cRCity = orderInfo.City,
                    cRPostcode = orderInfo.PostCode,
                    cRProvince = orderInfo.Province,
                    cRCountry = string.IsNullOrWhiteSpace(orderInfo.CountryEn) ? orderInfo.CountryCode : orderInfo.CountryEn,
                    cRCount = string.IsNullOrWhiteSpace(orderInfo.CountryEn) ? orderInfo.CountryCode : orderInfo.CountryEn,
                    cRSms = orderInfo.GetTel(6),
                    cREMail = orderInfo.Email,
                    cRIDCard = orderInfo.TaxId,
                    cRPhone = orderInfo.GetPhone(6),
                    cNum = orderInfo.PackageNumber.Length > 30 ? orderInfo.PackageNumber.Substring(0, 29) : orderInfo.PackageNumber,
                    cNo = orderInfo.TrackingNo,
                    cCNo = orderInfo.PackageNumber,
                    cShipFaceType = faceType,
                    cRNo = orderInfo.IossNumber,
                    cMemo = orderInfo.Contact,
                    GoodsList = new ArrayList()
                }
            };

            foreach (OrderDetailInfo goods in orderInfo.OrderDetails)
            {
                string cxGoods = goods.TradeNameCn;
                // The SKU, when present, is appended after a space to the Chinese goods name; for
                // example "杯子" with SKU "A1" becomes "杯子 A1".
                if ( !string.IsNullOrWhiteSpace(goods.SkuCode))
                {
                    cxGoods += " " + goods.SkuCode;
                }

                var pack = new
                {
                    cxGoods = cxGoods,
                    ixQuantity = goods.Quantity,
                    fxPrice = goods.DeclareValue,
                    cxGoodsA = goods.TradeNameEn,
                    cxGCodeA = goods.HsCode,
                    cxGoodsUrl = goods.Title,
                    cxunit = goods.Uint,
                    cxGoodsLinkUrl = goods.LinkUrl,
                    cxpackageID = orderInfo.PackageNumber,
                    fxgWeight = (goods.DeclareWeight / 1000).ToString("0.###"),
                };
                datas.RecList.GoodsList.Add(pack);
            }
            return JsonConvert.SerializeObject(datas);
        }

        /// <summary>
        /// COSEX submit payload with the general PreInputSet shape, but with address lines joined
        /// by newlines, the full untruncated package number, the SKU in its own cxGCodeB field, and
        /// no cRIDCard.
        /// </summary>
        private static string GetSubmitDataCosek(ILogisticsAuthInfo AuthInfo, string channelCode, long timeSpan, OrderInfo orderInfo, List<ConfigInfo> configValues)
        {
            string faceType = "EOT";
            if (orderInfo.IsEU)
            {
                faceType = "EIO";
            }
            var datas = new
            {
                RequestName = "PreInputSet",
                icID = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId"),
                TimeStamp = timeSpan,
                MD5 = GetMD5(AuthInfo, timeSpan),
                RecList = new
                {
                    iID = 0,
                    nItemType = CompanyInfoConfig.TryGetValue(configValues, "PackageType"),
                    nLanguage = CompanyInfoConfig.TryGetValue(configValues, "nLanguage"),
                    cEmsKind = channelCode,
                    cDes = orderInfo.CountryCn,
                    cnNum = "haod",
                    cnCcn = "China",
                    fnWeight = (orderInfo.TotalDeclareWeight / 1000).ToString("0.###"),
                    inAwb = 0,
                    cAno = "",
                    cBno = "",
                    cEccNO = "",
                    nPayWay = CompanyInfoConfig.TryGetValue(configValues, "nLanguage"),
                    cReceiver = orderInfo.Contact,
                    cRUnit = orderInfo.CompanyName,
                    cRAddr = string.Join(Environment.NewLine, new string[] { orderInfo.Address1, orderInfo.Address2 }.Where(str => !string.IsNullOrWhiteSpace(str))),
                    cRCity = orderInfo.City,
                    cRPostcode = orderInfo.PostCode,
                    cRProvince = orderInfo.Province,
                    cRCountry = string.IsNullOrWhiteSpace(orderInfo.CountryEn) ? orderInfo.CountryCode : orderInfo.CountryEn,
                    cRCount = string.IsNullOrWhiteSpace(orderInfo.CountryEn) ? orderInfo.CountryCode : orderInfo.CountryEn,
                    cRSms = orderInfo.GetTel(6),
                    cREMail = orderInfo.Email,
                    cRPhone = orderInfo.GetPhone(6),
                    cNum = orderInfo.PackageNumber,
                    cNo = orderInfo.TrackingNo,
                    cCNo = orderInfo.PackageNumber,
                    cShipFaceType = faceType,
                    cRNo = orderInfo.IossNumber,
                    cMemo = orderInfo.Contact,
                    GoodsList = new ArrayList(),
                }
            };

            foreach (OrderDetailInfo goods in orderInfo.OrderDetails)
            {



                var pack = new
                {
                    cxGoods = goods.TradeNameCn,
                    ixQuantity = goods.Quantity,
                    fxPrice = goods.DeclareValue,
                    cxGoodsA = goods.TradeNameEn,
                    cxGCodeA = goods.HsCode,
                    cxGCodeB = goods.SkuCode,
                    cxGoodsUrl = goods.Title,
                    cxunit = goods.Uint,
                    cxpackageID = orderInfo.PackageNumber,
                    fxgWeight = (goods.DeclareWeight / 1000).ToString("0.###"),
                    cxGoodsLinkUrl = goods.LinkUrl

                };
                datas.RecList.GoodsList.Add(pack);
            }
            return JsonConvert.SerializeObject(datas);
        }

        /// <summary>
        /// CDEK submit payload. It declares an insured value and a fee, chooses the destination
        /// field by channel, and builds a product link for each goods line.
        /// </summary>
        private static string GetSubmitDataCDEKNiuMen(ILogisticsAuthInfo AuthInfo, string channelCode, long timeSpan, OrderInfo orderInfo, List<ConfigInfo> configValues)
        {
            string addressNo = string.Empty;
            // Insured value is six times each line's declared value times its quantity, summed and
            // formatted with two decimals; lines of 2.5×2 and 1×3 give 30+18 = "48".
            string insureValue = orderInfo.OrderDetails.Sum(t => double.Parse(t.DeclareValue.ToString()) * 6d * t.Quantity).ToString("0.##");
            var datas = new
            {
                RequestName = "PreInputSet",
                icID = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId"),
                TimeStamp = timeSpan,
                MD5 = GetMD5(AuthInfo, timeSpan),
                RecList = new
                {
                    iID = 0,
                    nItemType = CompanyInfoConfig.TryGetValue(configValues, "PackageType"),
                    nLanguage = CompanyInfoConfig.TryGetValue(configValues, "nLanguage"),
                    cEmsKind = channelCode,
                    cDes = channelCode == "E邮宝" ? orderInfo.CountryCn : orderInfo.PostCode,
                    cnNum = "haod",
                    cnCcn = "China",
                    fnWeight = (orderInfo.TotalDeclareWeight / 1000).ToString("0.###"),
                    inAwb = 0,
                    fIValue = insureValue,
                    faSafe = (double)orderInfo.TotalDeclarePrice * 0.0075,
                    cAno = "",
                    cBno = "",
                    cEccNO = "",
                    nPayWay = CompanyInfoConfig.TryGetValue(configValues, "nLanguage"),
                    cReceiver = orderInfo.Contact,
                    cRUnit = orderInfo.CompanyName,
                    cRAddr = string.Join(Environment.NewLine, new string[] { orderInfo.Address1, orderInfo.Address2 }.Where(str => !string.IsNullOrWhiteSpace(str))),
                    cRCity = orderInfo.City,
                    cRPostcode = orderInfo.PostCode,
                    cRProvince = orderInfo.Province,
                    cRCountry = string.IsNullOrWhiteSpace(orderInfo.CountryEn) ? orderInfo.CountryCode : orderInfo.CountryEn,
                    cRCount = string.IsNullOrWhiteSpace(orderInfo.CountryEn) ? orderInfo.CountryCode : orderInfo.CountryEn,
                    cRSms = orderInfo.GetTel(6),
                    cREMail = orderInfo.Email,
                    cRPhone = orderInfo.GetPhone(6),
                    cNum = string.Empty,
                    cNo = addressNo,
                    cMemo = orderInfo.PackageNumber,
                    cRNo = orderInfo.Contact,
                    GoodsList = new ArrayList(),
                }
            };

            foreach (OrderDetailInfo goods in orderInfo.OrderDetails)
            {
                var pack = new
                {
                    cxGoods = goods.TradeNameCn,
                    ixQuantity = goods.Quantity,
                    fxPrice = goods.DeclareValue,
                    cxGoodsA = goods.TradeNameEn,
                    cxGoodsUrl = goods.Title,
                    cxunit = goods.Uint,
                    cxGoodsLinkUrl = $"https://www.aliexpress.com/item/{goods.SkuCode}/{goods.ProductId}.html"
                };
                datas.RecList.GoodsList.Add(pack);
            }
            return JsonConvert.SerializeObject(datas);
        }

        /// <summary>
        /// Case-sensitive test on the enum member's name: names containing "EUB" or "Eub" match,
        /// while other casings such as "eub" do not.
        /// </summary>
        private static bool IsEub(LogisticsCompanyEnum code)
        {
            if (code.ToString().Contains("EUB") || code.ToString().Contains("Eub"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Escapes a string for insertion between quotes in hand-built JSON. JsonConvert.ToString
        /// returns the value quoted and escaped, and removing its first and last characters leaves
        /// only the escaped content, so He said "hi" becomes He said \"hi\". A null value becomes
        /// an empty string.
        /// </summary>
        private static string JsonText(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            string quoted = JsonConvert.ToString(value);
            return quoted.Substring(1, quoted.Length - 2);
        }

        /// <summary>
        /// The signature is the MD5 of CustomerId, timestamp and AccountToken concatenated as text
        /// in that order; CustomerId "12", timestamp 345 and token "abc" hash the string
        /// "12345abc". Callers must send the same timestamp in TimeStamp.
        /// </summary>
        public static string GetMD5(ILogisticsAuthInfo AuthInfo, long timeSpan)
        {
            return DataConvert.StringToMD5(CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId") + timeSpan + CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "AccountToken"), Encoding.UTF8);
        }



        /// <summary>
        /// Each hash byte becomes two lowercase hex digits; PadLeft restores the leading zero of
        /// bytes below 16, so 0x0a gives "0a", and the 16 bytes give a 32-character string.
        /// </summary>
        public static string GenMD5(string data, Encoding encoding)
        {
            byte[] x = encoding.GetBytes(data);

            System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] result = md5.ComputeHash(x);

            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
            for (int i = 0; i < result.Length; i++)
            {
                strBuilder.Append(result[i].ToString("x").PadLeft(2, '0'));
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// With opinion true, the timestamp is computed locally from _startDate; otherwise the
        /// server's TimeStamp request supplies it through ReturnValue. If the first attempt throws,
        /// the catch sends the server request once more, and a second failure reaches the caller.
        /// </summary>
        public static long GetTimestamp(bool opinion = false)
        {
            try
            {
                if (opinion)
                {
                    TimeSpan ts = DateTime.UtcNow - _startDate;
                    return (long)ts.TotalMilliseconds;
                }
                else
                {
                    var requestStamp = new { RequestName = "TimeStamp" };
                    string stampJson = JsonConvert.SerializeObject(requestStamp);
                    // The JSON request is appended after "&" to SubmitUri, so the URI must already
                    // contain a query part; the request uses the HttpWebClient overload that takes
                    // no body.
                    return System.Convert.ToInt64((JObject.Parse(Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient($"{CompanyInfo.Service.SubmitUri}&{stampJson}", (RequestHeadData)null)))["ReturnValue"]).ToString());
                }

            }
            catch (Exception)
            {
                var requestStamp = new { RequestName = "TimeStamp" };
                string stampJson = JsonConvert.SerializeObject(requestStamp);
                return System.Convert.ToInt64((JObject.Parse(Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient($"{CompanyInfo.Service.SubmitUri}&{stampJson}", (RequestHeadData)null)))["ReturnValue"]).ToString());
            }
        }


        /// <summary>
        /// 义乌联捷 forecast payload, in which RecList is a one-element array and each goods line sends
        /// its line total as fxPrice, so 2.5 × 4 gives 10. The SKU goes into nx_Item_id.
        /// </summary>
        private static string GetValteTixLianJieForecastData(ILogisticsAuthInfo AuthInfo, string channelCode, long timeSpan, OrderInfo orderInfo, List<ConfigInfo> configValues)
        {
            var objRes = new
            {
                iID = 0,
                nItemType = CompanyInfoConfig.TryGetValue(configValues, "PackageType"),
                nLanguage = CompanyInfoConfig.TryGetValue(configValues, "nLanguage"),
                cEmsKind = channelCode,
                cDes = orderInfo.CountryCn,
                fWeight = (orderInfo.TotalDeclareWeight / 1000).ToString("0.###"),
                iQuantity = orderInfo.TotalQuantity,
                nPayWay = CompanyInfoConfig.TryGetValue(configValues, "PayType"),
                cReceiver = orderInfo.Contact,
                cRAddr = orderInfo.Address,
                cRCity = orderInfo.City,
                cRPostcode = orderInfo.PostCode,
                cRProvince = orderInfo.Province,
                cRCountry = orderInfo.CountryCode,
                cRSms = orderInfo.GetTel(6),
                cREMail = orderInfo.Email,
                cRPhone = orderInfo.GetPhone(6),
                cNum = orderInfo.PackageNumber.Length > 30 ? orderInfo.PackageNumber.Substring(0, 29) : orderInfo.PackageNumber,
                cNo = orderInfo.TrackingNo,
                GoodsList = new ArrayList()
            };


            foreach (OrderDetailInfo goods in orderInfo.OrderDetails)
            {
                var goodsRes = new
                {
                    cxGoods = goods.TradeNameCn,
                    cGoodsA = goods.TradeNameEn,
                    fxPrice = goods.DeclareValue * goods.Quantity,
                    ixQuantity = goods.Quantity,
                    nx_Item_id = goods.SkuCode
                };
                objRes.GoodsList.Add(goodsRes);
            }
            var datas = new
            {
                RequestName = "PreInputSet",
                icID = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId"),
                TimeStamp = timeSpan,
                MD5 = GetMD5(AuthInfo, timeSpan),
                RecList = new List<object> { objRes }
            };

            return JsonConvert.SerializeObject(datas);
        }

        /// <summary>
        /// COSEX forecast payload with the fuller field set used for COSEX submission, plus the
        /// sender's name, when there is one, as cRNo.
        /// </summary>
        private static string GetCOSEXForecastData(ILogisticsAuthInfo AuthInfo, string channelCode, long timeSpan, OrderInfo orderInfo, List<ConfigInfo> configValues)
        {
            var objRes = new
            {
                iID = 0,
                nItemType = CompanyInfoConfig.TryGetValue(configValues, "PackageType"),
                nLanguage = CompanyInfoConfig.TryGetValue(configValues, "nLanguage"),
                cEmsKind = channelCode,
                cDes = orderInfo.CountryCn,
                cnNum = "haod",
                cnCcn = "China",
                fnWeight = (orderInfo.TotalDeclareWeight / 1000).ToString("0.###"),
                inAwb = 0,
                cAno = "",
                cBno = "",
                cEccNO = "",
                nPayWay = CompanyInfoConfig.TryGetValue(configValues, "PayType"),
                cReceiver = orderInfo.Contact,
                cRUnit = orderInfo.CompanyName,
                cRAddr = orderInfo.Address,
                cRCity = orderInfo.City,
                cRPostcode = orderInfo.PostCode,
                cRProvince = orderInfo.Province,
                cRCountry = orderInfo.CountryEn,
                cRCount = orderInfo.CountryEn,
                cRSms = orderInfo.GetTel(6),
                cREMail = orderInfo.Email,
                cRPhone = orderInfo.GetPhone(6),
                cNum = orderInfo.PackageNumber,
                cNo = orderInfo.TrackingNo,
                cCNo = orderInfo.PackageNumber,
                cRNo = orderInfo.SenderAddress?.Name,
                GoodsList = new ArrayList()
            };
            // Request is created before the goods loop; this works because it holds a reference to
            // objRes and its GoodsList, which the loop fills before serialization.
            var Request = new
            {
                RequestName = "PreInputSet",
                icID = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId"),
                TimeStamp = timeSpan,
                MD5 = GetMD5(AuthInfo, timeSpan),
                RecList = new List<object> { objRes }
            };
            foreach (OrderDetailInfo goods in orderInfo.OrderDetails)
            {
                var goodsRes = new
                {
                    cxGoods = goods.TradeNameCn,
                    ixQuantity = goods.Quantity,
                    fxPrice = goods.DeclareValue,
                    cxGoodsA = goods.TradeNameEn,
                    cxGCodeA = goods.HsCode,
                    cxGCodeB = goods.SkuCode,
                    cxGoodsUrl = goods.Title,
                    cxunit = goods.Uint,
                    cxGoodsLinkUrl = goods.LinkUrl,
                    cxpackageID = orderInfo.PackageNumber
                };
                objRes.GoodsList.Add(goodsRes);
            }

            return JsonConvert.SerializeObject(Request);
        }

        /// <summary>
        /// Default forecast payload, with the same fields and computations as the 义乌联捷 builder.
        /// </summary>
        private static string GetForecastData(ILogisticsAuthInfo AuthInfo, string channelCode, long timeSpan, OrderInfo orderInfo, List<ConfigInfo> configValues)
        {
            var objRes = new
            {
                iID = 0,
                nItemType = CompanyInfoConfig.TryGetValue(configValues, "PackageType"),
                nLanguage = CompanyInfoConfig.TryGetValue(configValues, "nLanguage"),
                cEmsKind = channelCode,
                cDes = orderInfo.CountryCn,
                fWeight = (orderInfo.TotalDeclareWeight / 1000).ToString("0.###"),
                iQuantity = orderInfo.TotalQuantity,
                nPayWay = CompanyInfoConfig.TryGetValue(configValues, "PayType"),
                cReceiver = orderInfo.Contact,
                cRAddr = orderInfo.Address,
                cRCity = orderInfo.City,
                cRPostcode = orderInfo.PostCode,
                cRProvince = orderInfo.Province,
                cRCountry = orderInfo.CountryCode,
                cRSms = orderInfo.GetTel(6),
                cREMail = orderInfo.Email,
                cRPhone = orderInfo.GetPhone(6),
                cNum = orderInfo.PackageNumber.Length > 30 ? orderInfo.PackageNumber.Substring(0, 29) : orderInfo.PackageNumber,
                cNo = orderInfo.TrackingNo,
                GoodsList = new ArrayList()
            };


            foreach (OrderDetailInfo goods in orderInfo.OrderDetails)
            {
                var goodsRes = new
                {
                    cxGoods = goods.TradeNameCn,
                    cGoodsA = goods.TradeNameEn,
                    fxPrice = goods.DeclareValue * goods.Quantity,
                    ixQuantity = goods.Quantity,
                    nx_Item_id = goods.SkuCode
                };
                objRes.GoodsList.Add(goodsRes);
            }
            var datas = new
            {
                RequestName = "PreInputSet",
                icID = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId"),
                TimeStamp = timeSpan,
                MD5 = GetMD5(AuthInfo, timeSpan),
                RecList = new List<object> { objRes }
            };

            return JsonConvert.SerializeObject(datas);
        }

        /// <summary>
        /// Hand-writes the 中活 forecast body. nItemType, nLanguage and nPayWay are written without
        /// quotes, so their config values must be numeric text.
        /// </summary>
        private static string GetADAForecastData(ILogisticsAuthInfo AuthInfo, string channelCode, long timeSpan, OrderInfo orderInfo, List<ConfigInfo> configValues)
        {
            StringBuilder reqPostJsonDatas = new StringBuilder();
            string MD5 = GetMD5(AuthInfo, timeSpan);
            reqPostJsonDatas.Append("{\"RequestName\":\"PreInputSet\",");
            reqPostJsonDatas.Append("\"icID\":" + CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId") + ",");
            reqPostJsonDatas.Append("\"TimeStamp\":" + timeSpan.ToString() + ",");
            reqPostJsonDatas.Append("\"MD5\":\"" + MD5 + "\",");
            reqPostJsonDatas.Append("\"RecList\":[{");
            reqPostJsonDatas.Append("\"iID\":0,");
            reqPostJsonDatas.Append("\"nItemType\":" + CompanyInfoConfig.TryGetValue(configValues, "PackageType") + ",");
            reqPostJsonDatas.Append("\"nLanguage\":" + CompanyInfoConfig.TryGetValue(configValues, "nLanguage") + ",");
            reqPostJsonDatas.Append("\"cEmsKind\":\"" + JsonText(channelCode) + "\",");
            reqPostJsonDatas.Append("\"cDes\":\"" + JsonText(orderInfo.CountryCn) + "\",");
            reqPostJsonDatas.Append("\"nPayWay\":" + CompanyInfoConfig.TryGetValue(configValues, "PayType") + ",");
            reqPostJsonDatas.Append("\"cNum\":\"" + JsonText(orderInfo.PackageNumber) + "\",");
            reqPostJsonDatas.Append("\"cNo\":\"" + JsonText(orderInfo.TrackingNo) + "\",");
            reqPostJsonDatas.Append("\"cRNo\":\"" + JsonText(orderInfo.PackageNumber) + "\",");
            reqPostJsonDatas.Append("\"cReceiver\":\"" + JsonText(orderInfo.Contact) + "\",");
            reqPostJsonDatas.Append("\"cRUnit\":\"\",");
            reqPostJsonDatas.Append("\"cRAddr\":\"" + JsonText(orderInfo.Address) + "\",");
            reqPostJsonDatas.Append("\"cRCity\":\"" + JsonText(orderInfo.City) + "\",");
            reqPostJsonDatas.Append("\"cRPostcode\":\"" + JsonText(orderInfo.PostCode) + "\",");
            reqPostJsonDatas.Append("\"cRProvince\":\"" + JsonText(orderInfo.Province) + "\",");
            reqPostJsonDatas.Append("\"cRCountry\":\"" + JsonText(orderInfo.CountryCode) + "\",");
            reqPostJsonDatas.Append("\"cRPhone\":\"" + JsonText(orderInfo.GetTel(6)) + "\",");
            reqPostJsonDatas.Append("\"cREMail\":\"" + JsonText(orderInfo.Email) + "\",");
            reqPostJsonDatas.Append("\"cRSms\":\"" + JsonText(orderInfo.GetPhone(6)) + "\",");
            reqPostJsonDatas.Append("\"GoodsList\":[");
            // Each goods line sends only the Chinese name, quantity and unit declared value.
            foreach (OrderDetailInfo item in orderInfo.OrderDetails)
            {
                reqPostJsonDatas.Append("{\"cxGoods\":\"" + JsonText(item.TradeNameCn) + "\",");
                reqPostJsonDatas.Append("\"ixQuantity\":" + item.Quantity.ToString() + ",");
                reqPostJsonDatas.Append("\"fxPrice\":" + item.DeclareValue.ToString());
                reqPostJsonDatas.Append("},");
            }
            // Removes the comma after the last goods object, then "]}]}" closes GoodsList, the
            // record, RecList and the root object in that order.
            reqPostJsonDatas.Remove(reqPostJsonDatas.Length - 1, 1);
            reqPostJsonDatas.Append("]}]}");
            return reqPostJsonDatas.ToString();
        }

        /// <summary>
        /// Lists the shipping channels of the carriers named in the list below, sending the
        /// EmsKindList request to QueryChannelUri. Any other code, and any reply with a
        /// non-positive ReturnValue, gives an empty list without an error.
        /// </summary>
        public static List<JsonChannel> GetLogisticsChannels(ILogisticsAuthInfo AuthInfo)
        {
            List<JsonChannel> ChannelsData = new List<JsonChannel>();
            if (new List<LogisticsCompanyEnum> { LogisticsCompanyEnum.COSEX新泰新俄宝挂号, LogisticsCompanyEnum.振华, LogisticsCompanyEnum.义乌联捷, LogisticsCompanyEnum.中活, LogisticsCompanyEnum.DSWL, LogisticsCompanyEnum.华丰阳光, LogisticsCompanyEnum.飞畅, LogisticsCompanyEnum.鼎晟, LogisticsCompanyEnum.水王星标保底E邮保, LogisticsCompanyEnum.IML完税资料, LogisticsCompanyEnum.宏润专怡达小包, LogisticsCompanyEnum.易盛通, LogisticsCompanyEnum.沃享, LogisticsCompanyEnum.专营E邮包, LogisticsCompanyEnum.金索, LogisticsCompanyEnum.优美, LogisticsCompanyEnum.华丰阳光 }.Contains(CompanyInfo.Code))
            {
                long TimeSpan = GetTimestamp();

                string reqPostJsonDatas = JsonConvert.SerializeObject(new
                {
                    RequestName = "EmsKindList",
                    icID = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "CustomerId"),
                    TimeStamp = TimeSpan,
                    MD5 = GetMD5(AuthInfo, TimeSpan)
                });

                RequestHeadData head = new RequestHeadData { ContentType = "application/json" };

                byte[] repBuffer = RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.QueryChannelUri, head, reqPostJsonDatas);
                string resInfo = Encoding.UTF8.GetString(repBuffer);
                if (resInfo != null)
                {
                    JObject jobj = JObject.Parse(resInfo);
                    int ret = jobj["ReturnValue"].Value<int>();
                    if (ret > 0)
                    {
                        // Each entry in List becomes one channel, with oName as its Code and cName
                        // as its Title.
                        foreach (var item in jobj["List"].Value<JArray>())
                        {
                            JsonChannel cd = new JsonChannel
                            {
                                Code = item["oName"].Value<string>(),
                                Title =
                            item["cName"].Value<string>()
                            };
                            ChannelsData.Add(cd);
                        }
                    }
                }
            }

            return ChannelsData;
        }
    }


}
