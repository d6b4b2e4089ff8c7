/*
 * Submits orders, lists shipping channels and fetches tracking numbers for one carrier account.
 * Each call POSTs JSON with WebClient to a URI held in the company info, sending the account's
 * Token as the AuthToken header. The constructor resolves that company info once from the auth
 * info, and all three methods read their endpoints from it. SubMit gets its body from
 * ELTENIAHelper.CreateData and, like RefreshLogisticsNo, turns any failure into the result's error
 * message. GetLogisticsChannels lets every failure escape as an exception.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net;
using System.Text;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Logistics.ELTENIA;
using Garnevex.Logistics.Sdk.Properties;
using Garnevex.Logistics.Sdk.Model;

namespace Garnevex.Logistics.Sdk.Logistics.ELTENIA
{
    /// <summary>
    /// Connector for the ELTENIA carrier, using JSON over POST with the account token sent in the
    /// AuthToken header.
    /// </summary>
    class ELTENIA : LogisticsProviderBase
    {
        private readonly ILogisticsCompanyInfo _companyInfo;
        private ILogisticsAuthInfo _logisticsAuthInfo { get; set; }
        public ELTENIA(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _logisticsAuthInfo = logisticsAuthInfo;
            // Resolved once per instance; each method reads its endpoint (SubmitUri,
            // QueryChannelUri or QueryUri) from its Service.
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }

        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // The result carries the company code from _companyInfo and the request's channel;
            // IsSuccess is set only in the success branch.
            IResponseSubResult res = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);


            try
            {
                using (WebClient wc = new WebClient())
                {
                    wc.Headers["Content-Type"] = "application/json";
                    wc.Headers["AuthToken"] = _logisticsAuthInfo.AuthInfo.TryGetValue("Token");

                    string requestBody = ELTENIAHelper.CreateData(requestSubLogisticsData, _logisticsAuthInfo);
                    var JsonObj = Encoding.UTF8.GetString(wc.UploadData(_companyInfo.Service.SubmitUri, "POST", Encoding.UTF8.GetBytes(requestBody)));
                    var reply = JObject.Parse(JsonObj);

                    // Success here means the message contains "OK" anywhere, while
                    // GetLogisticsChannels requires it to equal "OK". A reply without a message
                    // throws, and the catch returns the exception text.
                    if (reply["message"].Value<string>().Contains("OK"))
                    {
                        // data.guid goes into RefreshNo, not TrackingNo; RefreshLogisticsNo later
                        // posts an order's RefreshNo as reference_no to obtain the tracking
                        // number.
                        string trackingNo = reply["data"]["guid"].Value<string>();
                        res.RefreshNo = trackingNo;
                        res.IsSuccess = true;
                        return res;
                    }
                    else
                    {
                        res.ErrorMessages = reply["message"].Value<string>();
                        return res;
                    }
                }
            }
            catch (Exception ex)
            {
                // Network, HTTP and parse failures all end here, so callers get a failed result
                // with the exception text instead of an exception.
                res.ErrorMessages = ex.Message;
                return res;
            }
        }

        public override List<JsonChannel> GetLogisticsChannels()
        {
            var list = new List<JsonChannel>();
            using (WebClient wc = new WebClient())
            {
                wc.Headers["Content-Type"] = "application/json";
                wc.Headers["AuthToken"] = _logisticsAuthInfo.AuthInfo.TryGetValue("Token");
                // The channel query takes no parameters, so an empty anonymous object is sent,
                // which serializes to {}.
                var postdata = new { };
                string requestBody = JsonConvert.SerializeObject(postdata);
                var JsonObj = Encoding.UTF8.GetString(wc.UploadData(_companyInfo.Service.QueryChannelUri, "POST", Encoding.UTF8.GetBytes(requestBody)));
                var reply = JObject.Parse(JsonObj);
                if (reply["message"].Value<string>() == "OK")
                {
                    // Each entry maps serviceCodeApi to Code, NID to Id and name to Title.
                    // int.Parse throws on a non-numeric NID, and since nothing here catches, the
                    // whole listing fails.
                    foreach (JObject data in reply["data"].Value<JArray>())
                    {
                        list.Add(new JsonChannel()
                        {
                            Code = data["serviceCodeApi"].Value<string>(),
                            Id = int.Parse(data["NID"].Value<string>()),
                            Title = data["name"].Value<string>()
                        });
                    }
                }
                else
                    throw new Exception(reply["message"].Value<string>());
            }

            return list;
        }


        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData)
        {
            // Company and channel codes come from the request here, not from _companyInfo as in
            // SubMit.
            IResponseRefreshResult res = new ResponseRefreshResult(requestRefreshData.CompanyCode, requestRefreshData.ChannelCode);
            try
            {
                var trackRequest = new
                {
                    reference_no = requestRefreshData.OrderInfo.RefreshNo
                };
                using (WebClient wc = new WebClient())
                {
                    wc.Headers["Content-Type"] = "application/json";
                    wc.Headers["AuthToken"] = _logisticsAuthInfo.AuthInfo.TryGetValue("Token");
                    string JsonData = JsonConvert.SerializeObject(trackRequest);
                    var datrr = wc.UploadData(_companyInfo.Service.QueryUri, "POST", Encoding.UTF8.GetBytes(JsonData));
                    var data = Encoding.UTF8.GetString(datrr);
                    var reply = JObject.Parse(data);
                    // A missing data or trackNo throws, and the catch reports it with the 【异常】
                    // prefix.
                    string trackingNo = reply["data"]["trackNo"].ToString();
                    // A present but blank trackNo is treated as not ready: a fixed message asking
                    // to retry later is returned, and IsSuccess is never set.
                    if (!string.IsNullOrWhiteSpace(trackingNo))
                    {
                        res.TrackingNo = trackingNo;
                        res.IsSuccess = true;
                        return res;
                    }
                    else
                    {
                        res.ErrorMessages = "请稍后重新获取或联系维斯特诺物流客服。";
                        return res;
                    }
                }
            }
            catch (Exception ex)
            {
                res.ErrorMessages = "【异常】" + ex.Message;
                return res;
            }
        }

    }
}
