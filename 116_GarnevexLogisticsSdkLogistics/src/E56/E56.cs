/*
 * Connects the SDK to E56 to submit orders, refresh tracking numbers, print labels and list
 * channels. The constructor keeps the auth info and looks up the company info once. Each operation
 * reads AccountToken from the auth entries, has E56Helper build a JSON body, posts it with a new
 * WebClient to a URI from the company's service, and logs the exchange with the token masked. JSON
 * replies carry a top-level Status that must equal "success", with per-order outcomes in a Result
 * array. SubMit and RefreshLogisticsNo turn transport errors into a fixed connection message.
 * Print and GetLogisticsChannels do not catch, and GetLogisticsChannels throws on an error status.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Web.UI.WebControls;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.E56
{
    /// <summary>
    /// E56物流实现类
    /// </summary>
    internal class E56 : LogisticsProviderBase
    {
        /// <summary>
        /// Looked up once in the constructor from the auth info's company; it supplies the result
        /// Code and every endpoint URI used below.
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;

        /// <summary>
        ///  E56物流认证类
        /// </summary>
        private ILogisticsAuthInfo _logisticsAuthInfo { get; set; }

        /// <summary>
        /// 初始化物流认证及公司基本信息
        /// </summary>
        /// <param name="logisticsAuthInfo"></param>
        public E56(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _logisticsAuthInfo = logisticsAuthInfo;
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }

        /// <summary>
        /// 订单物流下单
        /// </summary>
        /// <param name="requestSubLogisticsData">请求物流对象</param>
        /// <returns></returns>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // Every return path hands back this one object; IsSuccess is set to true only inside
            // the success branch below.
            IResponseSubResult subResult = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);
            var apiToken = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AccountToken");
            var sellerAccountName = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "SellerAccountName");
            var paramDic = CompanyInfoConfig.TryGetValue(requestSubLogisticsData.ConfigInfo, "");

            using (WebClient client = new WebClient())
            {
                // The body is built outside the try, so a failure while building it propagates
                // rather than becoming the connection message.
                var requestPostData = E56Helper.GetSubmitOrderData(requestSubLogisticsData, apiToken, sellerAccountName);
                string responseText = null;
                try
                {
                    // A failure in either the upload or the logging call returns the generic
                    // connection-error message.
                    var responseByte = client.UploadData(_companyInfo.Service.SubmitUri, "POST",
                    Encoding.UTF8.GetBytes(requestPostData));
                    responseText = Encoding.UTF8.GetString(responseByte);
                    CompanyInfoHelper.LogAsyncObjData(requestSubLogisticsData, E56Helper.MaskToken(requestPostData, apiToken), responseText);
                }
                catch
                {
                    subResult.ErrorMessages = "链接服务异常，请稍后再试或联系E56客服！";
                    return subResult;
                }
                // Parsing sits outside the try, so a reply that is not JSON throws to the caller.
                JObject Response_Order = JObject.Parse(responseText);
                if (Response_Order["Status"].Value<string>() == "success")
                {
                    //成功返回
                    var resultDatas = Response_Order["Result"].Value<JArray>();
                    // The first item with Status "success" returns at once. A failing item only
                    // overwrites ErrorMessages, so if none succeed the last error wins: [fail
                    // "E1", fail "E2"] leaves "E2".
                    foreach (var resultData in resultDatas)
                    {
                        var status = resultData.Value<string>("Status");
                        var errorMessage = resultData.Value<string>("Error");
                        if (status == "success")
                        {
                            var orderNo = resultData.Value<string>("OrderId");
                            var parcelId = resultData.Value<string>("ParcelId");
                            var LogisticsNo = resultData.Value<string>("TrackingNo");
                            subResult.IsSuccess = true;
                            subResult.TrackingNo = LogisticsNo;
                            // RefreshNo holds E56's OrderId, the same value RefreshLogisticsNo
                            // sends as OrderId.
                            subResult.RefreshNo = orderNo;
                            subResult.PrintNo = orderNo;//设置订单的PrintNo为订单ID,E56获取打印面单要传订单ID
                            // A blank tracking number still counts as success, with a message
                            // saying the number is not yet assigned.
                            if (string.IsNullOrWhiteSpace(LogisticsNo))
                            {
                                subResult.ErrorMessages = "E56暂未返回单号，请稍后重新更新运单号或联系E56客服！";
                            }
                            return subResult;
                        }
                        else
                        {
                            subResult.ErrorMessages = errorMessage;
                        }
                    }
                }
                else
                {
                    //可尝试解析结果
                    subResult.ErrorMessages = Response_Order["ErrorMessage"].Value<string>();
                }
            }
            return subResult;
        }

        /// <summary>
        /// 订单物流单号刷新
        /// </summary>
        /// <param name="requestRefreshData">订单刷新数据对象</param>
        /// <returns></returns>
        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData)
        {
            IResponseRefreshResult refreshResult = new ResponseRefreshResult(_companyInfo.Code, requestRefreshData.ChannelCode);
            var apiToken = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AccountToken");
            var sellerAccountName = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "SellerAccountName");
            // The refresh body asks about a single OrderId taken from RefreshNo.
            var PostRefreshData = E56Helper.E56GetRefreshData(requestRefreshData.RefreshNo, apiToken);
            string responseText = null;
            using (WebClient client = new WebClient())
            {
                try
                {
                    var responseByte = client.UploadData(_companyInfo.Service.QueryUri, "POST",
                Encoding.UTF8.GetBytes(PostRefreshData));
                    responseText = Encoding.UTF8.GetString(responseByte);
                    CompanyInfoHelper.LogAsyncObjData(requestRefreshData, E56Helper.MaskToken(PostRefreshData, apiToken), responseText);
                }
                catch
                {
                    refreshResult.ErrorMessages = "链接服务异常，请稍后再试或联系E56客服！";
                    return refreshResult;
                }
                if (responseText != null)
                {
                    JObject Response_Order = JObject.Parse(responseText);
                    if (Response_Order["Status"].Value<string>() == "success")
                    {
                        //成功返回
                        var resultDatas = Response_Order["Result"].Value<JArray>();
                        // Items are not returned early: each one is processed, and later items
                        // overwrite fields set by earlier ones. Success is judged by a blank
                        // ErrorMessage rather than by a Status field.
                        foreach (var resultData in resultDatas)
                        {
                            var orderNo = resultData.Value<string>("OrderId");
                            var LogisticsNo = resultData.Value<string>("TrackingNo");
                            var errorMesage = resultData.Value<string>("ErrorMessage");
                            if (string.IsNullOrWhiteSpace(errorMesage))
                            {
                                refreshResult.PrintNo = orderNo;
                                refreshResult.TrackingNo = LogisticsNo;
                                refreshResult.IsSuccess = true;
                                // As in SubMit, success with a blank tracking number keeps
                                // IsSuccess true but adds a pending-number message.
                                if (string.IsNullOrWhiteSpace(LogisticsNo))
                                {
                                    refreshResult.ErrorMessages = "E56暂未返回单号，请稍后重新更新运单号或联系E56客服。";
                                }
                            }
                            else
                            {
                                refreshResult.ErrorMessages = errorMesage;
                            }
                        }
                    }
                    else
                    {
                        //可尝试解析结果
                        refreshResult.ErrorMessages = Response_Order["ErrorMessage"].Value<string>();
                    }
                }
            }
            return refreshResult;
        }

        /// <summary>
        /// 打印物流面单
        /// </summary>
        /// <param name="requestPrintData">请求打印实体类</param>
        /// <returns></returns>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            var apiToken = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AccountToken");
            var sellerAccountName = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "SellerAccountName");
            IResponsePrintResult res = new ResponsePrintResult();
            using (WebClient client = new WebClient())
            {
                // Unlike the other calls, nothing here is inside a try, so network or parse errors
                // reach the caller.
                var requestData = E56Helper.GetPrintOrderData(requestPrintData, apiToken);
                var responseData = client.UploadData(_companyInfo.Service.PrintUri, "POST",
                    Encoding.UTF8.GetBytes(requestData));
                var responseStr = Encoding.UTF8.GetString(responseData);
                CompanyInfoHelper.LogAsyncObjData(requestPrintData, E56Helper.MaskToken(requestData, apiToken), responseStr);
                // A PDF is recognised by its header marker in the decoded text. The original bytes
                // are returned, so the binary file is not altered by the UTF-8 round trip.
                if (responseStr.Contains("%PDF-1.4\n%"))
                {
                    res.ByteBuffer = responseData;
                    res.IsSuccess = true;
                    return res;
                }
                // Any reply that is not a PDF is read as JSON. Its generic "internal error" text
                // is reworded to say the error is inside the forwarder's system.
                var responseJson = JObject.Parse(responseStr);
                var error = responseJson["ErrorMessage"].Value<string>().Replace("内部错误", "货代系统内部错误");
                res.ErrorMessages = error;
            }
            return res;
        }
        
        /// <summary>
        /// Lists the channels available to the account as Name/Code pairs, or throws with E56's
        /// message when Status is not "success".
        /// </summary>
        public override List<JsonChannel> GetLogisticsChannels()
        {
            var apiToken = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AccountToken");
            List<JsonChannel> channelList = new List<JsonChannel>();
            using (WebClient client = new WebClient())
            {
                // The anonymous member takes the variable's name, so the JSON key here is
                // "apiToken", not the "ApiToken" used in the other bodies.
                var requestPostData = JsonConvert.SerializeObject(new { apiToken });

                // UploadData without a method argument sends a POST.
                var responseString = Encoding.UTF8.GetString(client.UploadData(_companyInfo.Service.QueryChannelUri, Encoding.UTF8.GetBytes(requestPostData)));
                if (responseString != null)
                {
                    JObject resultObj = JObject.Parse(responseString);
                    if (resultObj["Status"].Value<string>() == "success")
                    {
                        var resultDataArr = resultObj["Result"].Value<JArray>();
                        foreach (var item in resultDataArr)
                        {
                            channelList.Add(new JsonChannel { Title = item.Value<string>("Name"), Code = item.Value<string>("Code") });
                        }
                    }
                    else
                    {
                        var message = resultObj["ErrorMessage"].Value<string>();
                        // A specific credential error text is replaced with a message saying the
                        // user number or token is wrong.
                        if (message == "口令环错误")
                        {
                            throw new Exception("用户编号或Token验证码错误！");
                        }
                        else
                        {
                            throw new Exception(message);
                        }
                    }
                }
            }
            // When the reply has a "success" status but an empty Result, the list is returned
            // empty.
            return channelList;
        }
    }
}
