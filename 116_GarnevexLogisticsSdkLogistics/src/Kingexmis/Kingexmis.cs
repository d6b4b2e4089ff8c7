/*
 * Carrier adapter on LogisticsProviderBase that pages through shipping channels, places orders and
 * fetches labels. Each operation passes an action name and a body to KingexmisHelper.SendHttp,
 * which signs and posts it and reports transport failure through an out flag. A reply counts only
 * when it parses as JSON with msg equal to OK. Channel listing throws on any failure, while SubMit
 * and Print return results that carry the error text.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.Kingexmis
{
    /// <summary>
    /// 标准类型
    /// </summary>
    internal class Kingexmis : LogisticsProviderBase
    {
        /// <summary>
        /// Looked up from the auth info's company; its Service gives the three endpoint URIs and
        /// its Code stamps submit results.
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;
        private readonly KingexmisHelper _helper;

        public Kingexmis(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
            _helper = new KingexmisHelper(logisticsAuthInfo);
        }

        /// <summary>
        /// 获取物流渠道
        /// </summary>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public override List<JsonChannel> GetLogisticsChannels()
        {
            List<JsonChannel> resultList = new List<JsonChannel>();
            int curPage = 1;
            int page;
            do
            {
                // curPage is post-incremented, so after fetching page n it holds n+1 and the loop
                // goes on while PageTotal exceeds n. PageTotal 3 fetches pages 1, 2 and 3, and
                // PageTotal 0 still costs one request.
                var reqs = new { Page = curPage++ };
                var resultJson = _helper.SendHttp(_companyInfo.Service.QueryChannelUri, "WayList", reqs, out var isSuccess);
                // A failed page aborts the whole listing and discards the channels already
                // collected.
                if (!isSuccess)
                {
                    throw new Exception("获取渠道失败");
                }

                //解析返回结果
                var result = JObject.Parse(resultJson);
                if (!result["msg"].Value<string>().Equals("OK"))
                {
                    throw new Exception(result["msg"].Value<string>());
                }

                page = result.Value<int>("PageTotal");
                foreach (var pageObj in result["WayList"].Value<JArray>())
                {
                    resultList.Add(new JsonChannel()
                    {
                        Code = pageObj.Value<string>("WayCode"),
                        Title = pageObj.Value<string>("WayName")
                    });
                }

            } while (page > curPage - 1);

            return resultList;
        }

        /// <summary>
        /// 物流下单
        /// </summary>
        /// <param name="requestSubLogisticsData"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            var subResult = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);

            var submitData = _helper.SubmitData(requestSubLogisticsData);
            bool isSuccess = true;

            // Logging comes after the call but before isSuccess is checked, so the request is
            // logged on both outcomes.
            var resultJosn = _helper.SendHttp(_companyInfo.Service.SubmitUri, "PreOrder", submitData, out isSuccess);
            //记录请求信息
            CompanyInfoHelper.LogAsyncObjData($"Kingexmis_Request", requestSubLogisticsData, submitData);

            if (!isSuccess)
            {
                // On failure the text is an error body or an exception message. The greedy pattern
                // takes everything between the first <title> and the last </title>, and with no
                // match the message ends at the comma.
                var title = new Regex("<title>(?<title>[\\w\\W]+)</title>").Match(resultJosn).Groups["title"]?.Value;
                subResult.ErrorMessages = $"请求Kingexmis失败,{title}";
                return subResult;
            }

            //解析返回结果
            var result = JObject.Parse(resultJosn);
            if (!result["msg"].Value<string>().Equals("OK"))
            {
                subResult.ErrorMessages = $"{result["msg"].Value<string>()}";
                return subResult;
            }

            // On success the result field holds the tracking number.
            var trackingNo = result["result"].Value<string>();
            subResult.TrackingNo = trackingNo;
            subResult.IsSuccess = true;
            return subResult;
        }

        /// <summary>
        /// 审核后获取物流面单
        /// </summary>
        /// <param name="requestPrintData"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            // LabelType gets the first non-blank print number of the first PrintData that has any,
            // or null if none is found.
            var printResult = new ResponsePrintResult();
            //请求物流
            var resultJosn = _helper.SendHttp(_companyInfo.Service.PrintUri, "Label",
                new
                {
                    LabelType = requestPrintData.PrintDatas?.Where(d => d.PrintNos != null && d.PrintNos.Count > 0)
                        ?.FirstOrDefault()?.PrintNos
                        ?.FirstOrDefault(d => !string.IsNullOrWhiteSpace(d)),
                    LabelFormat = "UTF-8"
                }, out var isSuccess);

            if (!isSuccess)
            {
                var title = new Regex("<title>(?<title>[\\w\\W]+)</title>").Match(resultJosn).Groups["title"]?.Value;
                printResult.ErrorMessages = $"请求Kingexmis失败,{title}";
                return printResult;
            }

            //解析返回结果
            var result = JObject.Parse(resultJosn);
            if (!result.Value<string>("msg").Equals("OK"))
            {
                printResult.ErrorMessages = result["msg"].Value<string>();
                return printResult;
            }
            // The labels string is stored unchanged as the Url.
            printResult.Url = result["labels"].Value<string>();
            printResult.IsSuccess = true;
            return printResult;
        }
    }
}
