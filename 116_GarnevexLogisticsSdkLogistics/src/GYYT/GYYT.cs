/*
 * Talks to one carrier's HTTP JSON service to list shipping channels, submit an order and fetch a
 * label URL. Each call builds a JSON body carrying a customer code and verify code read from the
 * auth info. It posts that body as UTF-8 bytes with a new WebClient to an endpoint taken from the
 * company info resolved in the constructor, then parses the reply with JObject. Every reply is
 * judged by its integer "status" field, where a value above zero means success. The operations
 * share only the auth info and company info, so they need no particular call order.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.GYYT
{
    /// <summary>
    /// 国洋运通物流
    /// </summary>
    internal class GYYT : LogisticsProviderBase
    {
        /// <summary>
        /// 物流公司信息
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;

        /// <summary>
        /// 授权信息
        /// </summary>
        private ILogisticsAuthInfo _logisticsAuthInfo { get; set; }

        public GYYT(ILogisticsAuthInfo logisticsAuthInfo)
            : base(logisticsAuthInfo)
        {
            _logisticsAuthInfo = logisticsAuthInfo;
            // The company info looked up here provides QueryChannelUri, SubmitUri and PrintUri, so
            // every operation below depends on this lookup.
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }

        /// <summary>
        /// 获取物流渠道列表
        /// </summary>
        public override List<JsonChannel> GetLogisticsChannels()
        {
            using (WebClient mywebclient = new WebClient())
            {
                // Credentials are read under the keys exactly as written, "CostomerCode" included,
                // so the auth info must store them under those names.
                var query = new
                {
                    customerCode = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "CostomerCode"),
                    verifyCode = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AccountToken"),
                    method = "getChannel",
                    version = "TEST"
                };
                byte[] RequestData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(query));
                string url = _companyInfo.Service.QueryChannelUri;
                string respInfo = null;
                // Nothing in this method catches, so a failed upload or an unparsable reply
                // propagates to the caller.
                byte[] responseData = mywebclient.UploadData(url, RequestData);
                respInfo = Encoding.UTF8.GetString(responseData);

                if (respInfo != null)
                {
                    var result = JObject.Parse(respInfo);
                    var status = result["status"].Value<int>();
                    // A status of zero or below is reported as wrong credentials and thrown,
                    // rather than returned as an empty list.
                    if (status > 0)
                    {
                        var channellist = result["channellist"].Value<JArray>();
                        var listChannel = new List<JsonChannel>();
                        // Each entry maps to one JsonChannel, for example
                        // {"channelcode":"A1","channelname":"Air"} becomes Code "A1" and Title
                        // "Air"; an empty channellist yields an empty list.
                        foreach (var pc in channellist)
                        {
                            string chann_name = pc["channelname"].Value<string>();
                            string channel_code = pc["channelcode"].Value<string>();
                            listChannel.Add(new JsonChannel() { Code = channel_code, Title = chann_name });
                        }
                        return listChannel;
                    }

                    throw new Exception("用户Id或授权密钥不正确!");
                }
                else
                {
                    throw new Exception("未获取到物流渠道");
                }
            }
        }

        /// <summary>
        /// 提交物流订单
        /// </summary>
        /// <param name="requestSubLogisticsData">物流订单请求参数实体</param>
        /// <returns>提交结果响应实体</returns>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            IResponseSubResult model = new ResponseSubResult(requestSubLogisticsData.CompanyCode, requestSubLogisticsData.ChannelCode);
            // The request body is built outside the try, so an exception here reaches the caller
            // instead of the fixed connection message below.
            string strPostData = GYYTHelper.GetRequestData(_logisticsAuthInfo, requestSubLogisticsData);
            try
            {
                using (WebClient myWebClient = new WebClient())
                {
                    JObject result = JObject.Parse(Encoding.UTF8.GetString(myWebClient.UploadData(_companyInfo.Service.SubmitUri, Encoding.UTF8.GetBytes(strPostData))));
                    int status = result["status"].Value<int>();
                    // The top-level errormsg is kept for the branch where the whole request is
                    // rejected.
                    string message = result["errormsg"].Value<string>();

                    #region 请求成功
                    if (status > 0)
                    {
                        JArray orderlist = result["orderlist"].Value<JArray>();

                        // Both branches return, so only the first entry of orderlist decides the
                        // result and later entries are never read.
                        foreach (JToken osItem in orderlist)
                        {
                            status = osItem["status"].Value<int>();
                            message = osItem["errormsg"].Value<string>();

                            if (status > 0)
                            {
                                string billid = osItem["billid"].Value<string>();
                                // The same bill id serves as both tracking number and print
                                // number; Print later sends print numbers back to the service in
                                // its orderlist.
                                model.TrackingNo = billid;
                                model.PrintNo = billid;
                                model.IsSuccess = true;
                                return model;
                            }
                            else
                            {
                                model.ErrorMessages = message;
                                return model;
                            }
                        }
                    }
                    #endregion
                    #region 请求失败
                    else
                    {
                        model.ErrorMessages = message;
                        return model;
                    }
                    #endregion
                }
            }
            catch
            {
                // Any exception inside the try, such as a failed upload or a missing field in the
                // reply, lands here and is replaced by this fixed message, discarding the original
                // exception.
                model.ErrorMessages = "服务器链接异常，请稍后再试或者联系国洋运通物流客服！"; return model;
            }

            // Reached only when status is positive but orderlist is empty, leaving the model with
            // IsSuccess unset and no error message.
            return model;
        }
        /// <summary>
        /// 输出面单
        /// </summary>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            IResponsePrintResult model = new ResponsePrintResult();
            using (WebClient myWebClient = new WebClient())
            {
                var query = new
                {
                    customerCode = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "CostomerCode"),
                    verifyCode = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AccountToken"),
                    method = "getLabel",
                    labelPrintType = 1,
                    orderlist = new List<string>()
                };

                // Print numbers from every PrintDatas entry are flattened into one list, so one
                // request covers the batch; entries ["A","B"] and ["C"] send ["A","B","C"].
                foreach (var print in requestPrintData.PrintDatas)
                {
                    query.orderlist.AddRange(print.PrintNos);
                }
                // Unlike SubMit, this call has no catch, so network and parse errors reach the
                // caller.
                JObject result = JObject.Parse(Encoding.UTF8.GetString(myWebClient.UploadData(_companyInfo.Service.PrintUri, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(query)))));
                int status = result["status"].Value<int>();
                string message = result["errormsg"].Value<string>();

                #region 请求成功
                if (status > 0)
                {
                    // On success the caller receives only the returned label URL, not the label
                    // content itself.
                    string url = result["printurl"].Value<string>();
                    model.Url = url;
                    model.IsSuccess = true;
                    return model;
                }
                #endregion
                #region 请求失败
                else
                {
                    model.ErrorMessages = message;
                    return model;
                }
                #endregion
            }
        }
    }
}
