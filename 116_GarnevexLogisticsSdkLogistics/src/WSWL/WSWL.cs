/*
 * Adapts one carrier's JSON-over-HTTP API to the SDK's provider base. Channel lookup, order
 * submission and label-URL retrieval each serialize a value tuple, post it through WSWLHelper.Post
 * to a URI from the company info resolved in the constructor, and parse the reply with JObject.
 * Every request ends with the AppToken, the AppKey and a method name. Newtonsoft writes tuples
 * with Item1, Item2 and so on as keys, so element order is the wire format. A reply counts as
 * successful only when its ask field equals Success; otherwise the Error object's errCode and
 * errMessage are used.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;
using System;
using System.Collections.Generic;
using System.Linq;



namespace Garnevex.Logistics.Sdk.Logistics.WSWL
{
    class WSWL : LogisticsProviderBase
    {

        /// <summary>
        /// Looked up once from the auth info's company; its Service URIs address every request this
        /// class sends.
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;
        private ILogisticsAuthInfo _logisticsAuthInfo { get; set; }

        public WSWL(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _logisticsAuthInfo = logisticsAuthInfo;
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);

        }
        /// <summary>
        /// Reuses the channel query as the credential check. Any exception from the network, JSON
        /// parsing or a provider error reply becomes a failed result carrying the exception
        /// message.
        /// </summary>
        public override IResponseAuthResult Auth()
        {
            IResponseAuthResult responseAuthResult = new ResponseAuthResult();
            try
            {
                GetLogisticsChannels();
                responseAuthResult.ResultData = LogisticsAuthInfo.AuthInfo;
                responseAuthResult.IsSuccess = true;
            }
            catch (Exception ex)
            {
                responseAuthResult.ErrorMessages = "授权失败【" + ex.Message + "】";
            }
            return responseAuthResult;
        }


        public override List<JsonChannel> GetLogisticsChannels()
        {

            List<JsonChannel> logisticsChannels = new List<JsonChannel>();
            // Serialized as {Item1: token, Item2: key, Item3: method name}.
            string json = JsonConvert.SerializeObject((

                CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AppToken")
                , CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AppKey")
                , "getShippingMethod"
                ));

            var httpResult = WSWLHelper.Post(_companyInfo.Service.QueryChannelUri, json);
            var jResult = JObject.Parse(httpResult);
            if (jResult.Value<string>("ask") == "Success")
            {
                // Each element of data maps code to Code and cn_name to Title; an empty data array
                // yields an empty list.
                foreach (var item in jResult["data"])
                {
                    JsonChannel sear = new JsonChannel();
                    sear.Code = item.Value<string>("code");
                    sear.Title = item.Value<string>("cn_name");
                    logisticsChannels.Add(sear);
                }
            }
            else
            {
                // Throwing here rather than returning is what lets Auth surface the provider's
                // message.
                throw new Exception(jResult["Error"].Value<string>("errMessage"));
            }
            return logisticsChannels;
        }

        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            IResponseSubResult responseSubResult = new ResponseSubResult(requestSubLogisticsData.CompanyCode,
                requestSubLogisticsData.ChannelCode);
            var token = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AppToken");
            var key = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AppKey");
            var json = JsonConvert.SerializeObject(WSWLHelper.GetSubmitData(requestSubLogisticsData, token, key));

            var retString = WSWLHelper.Post(_companyInfo.Service.SubmitUri, json);

            // The exchange is logged before parsing, so the raw reply is kept even when it is not
            // valid JSON. Exceptions from Post or parsing are not caught in this method and reach
            // the caller.
            CompanyInfoHelper.LogAsyncObjData(requestSubLogisticsData, json, retString);

            var jResult = JObject.Parse(retString);

            if (jResult.Value<string>("ask") == "Success")
            {
                responseSubResult.IsSuccess = true;
                // order_code becomes the tracking number and reference_no the print number.
                responseSubResult.TrackingNo = jResult.Value<string>("order_code");
                responseSubResult.PrintNo = jResult.Value<string>("reference_no");
            }
            else
            {
                string errCode = jResult["Error"].Value<string>("errCode");
                string errMessage = jResult["Error"].Value<string>("errMessage");
                responseSubResult.ErrorCode = errCode;
                responseSubResult.ErrorMessages = errMessage;
            }
            return responseSubResult;
        }

        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {


            IResponsePrintResult responsePrintResult = new ResponsePrintResult();
            var labelType = CompanyInfoConfig.TryGetValue(requestPrintData.ConfigInfos, "LableType");
            // Only the first print number of the first print data is used; a null or empty list at
            // either level gives a null key, which is still sent.
            var key =
                requestPrintData.PrintDatas?.FirstOrDefault()?.
                    PrintNos?.FirstOrDefault();

            // The first element is itself a pair, so the body nests as Item1: {Item1: label type,
            // Item2: number}, followed by token, key and method name.
            var json = JsonConvert.SerializeObject((((string, string)) (labelType, key),
                CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AppToken"),
                CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AppKey"),
                "getLabelUrl"
                ));
            var retString = WSWLHelper.Post(_companyInfo.Service.PrintUri, json);

            CompanyInfoHelper.LogAsyncObjData(requestPrintData, json, retString);

            var jResult = JObject.Parse(retString);

            if (jResult.Value<string>("ask") == "Success")
            {
                responsePrintResult.Url = jResult.Value<string>("url");
                responsePrintResult.IsSuccess = true;

            }
            else
            {
                responsePrintResult.ErrorCode = jResult["Error"].Value<string>("errCode");
                responsePrintResult.ErrorMessages = jResult["Error"].Value<string>("errMessage");
            }
            return responsePrintResult;
        }
    }
}
