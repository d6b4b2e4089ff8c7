/*
 * Connects the channel listing, order submission and label printing to the WELVIRIO carrier, with
 * all HTTP traffic going through one helper instance. Each call passes a URI from the resolved
 * company info, an action name and a payload object. JSON replies are judged by their msg field,
 * where "OK" means success. Channel listing pages through WayList, submission sends the PreOrder
 * payload built by the helper's SubmitData, and printing asks for a single label URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Model;

namespace Garnevex.Logistics.Sdk.Logistics.WELVIRIO;

/// <summary>
/// Carrier client for the WELVIRIO service; requests go through WELVIRIOHelper.SendHttp, which reports
/// transport success through an out flag.
/// </summary>
[Obsolete("迁移至Kingexmis")]
class WELVIRIO : LogisticsProviderBase
{
    private readonly ILogisticsCompanyInfo _companyInfo;
    /// <summary>
    /// Built from the same auth info as the base class and used for every request.
    /// </summary>
    private WELVIRIOHelper welviRioHelper;

    public WELVIRIO(Properties.ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
    {
        _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        welviRioHelper = new WELVIRIOHelper(logisticsAuthInfo);
    }

    public override List<JsonChannel> GetLogisticsChannels()
    {
        var jsonChannels = new List<JsonChannel>();
        // page is incremented before each request, so the first request asks for page 1. The loop
        // stops once page reaches PageTotal, so with PageTotal 3 the code fetches pages 1, 2 and
        // 3.
        int pageTotal = 0;
        int page = 0;
        do
        {
            bool isSuccess = true;
            var json = welviRioHelper.SendHttp(_companyInfo.Service.QueryChannelUri, "WayList", new { Page = ++page },
                out isSuccess);
            if (isSuccess)
            {
                var jResult = Newtonsoft.Json.Linq.JObject.Parse(json);
                if (jResult["msg"].Value<string>().Equals("OK"))
                {
                    pageTotal = jResult.Value<int>("PageTotal");
                    var array = jResult["WayList"].Value<JArray>();
                    foreach (var item in array)
                    {
                        jsonChannels.Add(new JsonChannel()
                        {
                            Code = item.Value<string>("WayCode"),
                            Title = item.Value<string>("WayName")
                        });
                    }
                }
                else
                {
                    // A non-OK msg aborts the whole listing and discards channels gathered from
                    // earlier pages.
                    throw new Exception(jResult["msg"].Value<string>());
                }
            }
            else
            {
                throw new Exception("获取渠道失败");
            }
        } while (pageTotal > page);

        return jsonChannels;
    }

    public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
    {
        IResponseSubResult jsonResult = new ResponseSubResult(this._companyInfo.Code, requestSubLogisticsData.ChannelCode);
        var reqData = welviRioHelper.SubmitData(requestSubLogisticsData);
        bool isSuccess = true;
        var result = welviRioHelper.SendHttp(_companyInfo.Service.SubmitUri, "PreOrder", reqData, out isSuccess);
        // Logs the submitted request and the payload sent, not the response.
        CompanyInfoHelper.LogAsyncObjData("WELVIRIO_Request", requestSubLogisticsData, reqData);
        if (isSuccess)
        {
            var jResult = Newtonsoft.Json.Linq.JObject.Parse(result);
            if (jResult["msg"].Value<string>().Equals("OK"))
            {
                // On success the reply's result field is the tracking number itself, and no print
                // number is stored.
                string trackingNo = jResult["result"].Value<string>();
                jsonResult.TrackingNo = trackingNo;
                jsonResult.IsSuccess = true;

                return jsonResult;
            }
            else
            {
                jsonResult.ErrorMessages = jResult["msg"].Value<string>();
            }
        }
        else
        {
            // On transport failure the body is treated as HTML and its title text is extracted.
            // [\w\W]+ spans newlines, and with no match the group value is an empty string.
            var errMsg = new Regex("<title>(?<title>[\\w\\W]+)</title>").Match(result).Groups["title"]?.Value;
            jsonResult.ErrorMessages = "请求立派国际失败," + errMsg;
        }

        return jsonResult;
    }

    public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
    {
        IResponsePrintResult jsonResult = new ResponsePrintResult();
        bool isSuccess;
        // Only one label is requested: the first non-blank number from the first PrintData that
        // has any PrintNos. If there is none, PrintNo is null.
        var result = welviRioHelper.SendHttp(_companyInfo.Service.PrintUri, "Label",
            new { PrintNo = requestPrintData.PrintDatas.Where(d => d.PrintNos != null && d.PrintNos.Count > 0).FirstOrDefault()?.PrintNos?.FirstOrDefault(d=>!string.IsNullOrWhiteSpace(d)), Pagesize = "UTF-8" },
            out isSuccess);
        if (isSuccess)
        {
            var jResult = Newtonsoft.Json.Linq.JObject.Parse(result);
            if (jResult.Value<string>("msg").Equals("OK"))
            {
                jsonResult.IsSuccess = true;
                // Success yields a label URL in Url rather than PDF bytes.
                jsonResult.Url = jResult["labels"].Value<string>();
            }
            else
            {
                jsonResult.ErrorMessages = jResult["msg"].Value<string>();
            }
        }
        else
        {
            jsonResult.ErrorMessages = "请求立派国际失败";
        }
        return jsonResult;
    }
}
