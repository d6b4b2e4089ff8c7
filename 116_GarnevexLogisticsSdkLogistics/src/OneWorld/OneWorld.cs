/*
 * Sends orders, tracking lookups, label requests and channel lookups to the OneWorld carrier over
 * HTTP. Each operation reads CustomerId and AccountToken from the auth info, builds a fresh
 * Authorization header with OneWorldHelper.GetAuthorization, and calls a URI taken from the
 * company info resolved in the constructor. SubMit posts the body from
 * OneWorldHelper.GetPostDataJson and stores the returned ProcessCode as both PrintNo and
 * RefreshNo; RefreshLogisticsNo and Print later use those numbers. Replies are JSON envelopes with
 * a Succeeded flag, a Data object on success and an Error object with Code and Message otherwise.
 * Print also accepts a raw PDF body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;


namespace Garnevex.Logistics.Sdk.Logistics.OneWorld;

class OneWorld : LogisticsProviderBase
{
    /// <summary>
    /// Resolved once from the auth info's LogisticsCompany. It supplies the Code placed on results
    /// and the Service URIs that each request targets.
    /// </summary>
    private readonly ILogisticsCompanyInfo _companyInfo;
    public OneWorld(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
    {
        _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
    }

    public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
    {
        // CustomerId and AccountToken make up the Authorization header. Every operation reads them
        // again.
        string customerId = LogisticsAuthInfo.AuthInfo.TryGetValue("CustomerId");
        string accountToken = LogisticsAuthInfo.AuthInfo.TryGetValue("AccountToken");
        IResponseSubResult jsonResult = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);
        // The body is serialized before the request starts, so both the success path and the
        // WebException path can log it.
        var jsonData = OneWorldHelper.GetPostDataJson(LogisticsAuthInfo, requestSubLogisticsData);
        string result = string.Empty;
        using (var my = new WebClient())
        {
            my.Headers["Content-Type"] = "application/json";
            // The header embeds the current tick count, so each WebClient builds its own value.
            my.Headers["Authorization"] = OneWorldHelper.GetAuthorization(customerId, accountToken);
            try
            {
                result = Encoding.UTF8.GetString(my.UploadData(this._companyInfo.Service.SubmitUri, "POST",
                    Encoding.UTF8.GetBytes(jsonData)));
                // The request body and the raw response are logged before parsing, so a reply that
                // fails to parse is still recorded.
                CompanyInfoHelper.LogAsyncObjData(requestSubLogisticsData, jsonData, result);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    var jResult = Newtonsoft.Json.Linq.JObject.Parse(result);
                    if (jResult.Value<bool>("Succeeded"))
                    {
                        var trackingNumber = jResult.Value<Newtonsoft.Json.Linq.JObject>("Data")
                            .Value<string>("TrackingNumber");
                        var processCode = jResult.Value<Newtonsoft.Json.Linq.JObject>("Data")
                            .Value<string>("ProcessCode");
                        jsonResult.TrackingNo = trackingNumber;
                        // ProcessCode serves as both the print number and the refresh number.
                        // Print joins it into PrintUri, and RefreshLogisticsNo substitutes it into
                        // QueryUri.
                        jsonResult.PrintNo = processCode;
                        jsonResult.RefreshNo = processCode;
                        jsonResult.IsSuccess = true;
                        return jsonResult;
                    }

                    var errorCode = jResult.Value<Newtonsoft.Json.Linq.JObject>("Error").Value<string>("Code");
                    var errorMessages = jResult.Value<Newtonsoft.Json.Linq.JObject>("Error").Value<string>("Message");
                    // Example: Message "Invalid address" and Code "1001" produce "Invalid
                    // address(1001)". IsSuccess is not set on this path.
                    jsonResult.ErrorMessages = errorMessages + "(" + errorCode + ")";
                    return jsonResult;
                }

                // A blank body returns the result with neither a tracking number nor an error
                // message.
                return jsonResult;
            }
            catch (WebException webEx)
            {
                // WebClient throws WebException for non-success HTTP statuses. The response
                // attached to it can still carry the carrier's error body.
                string responseStr = "";
                if (webEx.Response != null)
                {
                    using (var responseStream = webEx.Response.GetResponseStream())
                    {
                        // The error stream is copied into memory, so streams without a known
                        // length are read as well.
                        var errBuffer = new System.IO.MemoryStream();
                        responseStream.CopyTo(errBuffer);
                        byte[] errBytes = errBuffer.ToArray();
                        string errMsgJson = Encoding.UTF8.GetString(errBytes);
                        CompanyInfoHelper.LogAsyncObjData(requestSubLogisticsData, jsonData, errMsgJson);
                        try
                        {
                            // Prefers SystemError.Message. If the body is not JSON, the parse
                            // throws and the raw text is used instead. A missing SystemError
                            // yields null.
                            responseStr = Newtonsoft.Json.Linq.JObject.Parse(errMsgJson)["SystemError"]?.Value<string>("Message");
                        }
                        catch (Exception e)
                        {
                            responseStr = errMsgJson;
                        }
                    }
                }

                // Falls back to the exception's own message when no body text was extracted, for
                // example when the request failed without any response.
                jsonResult.ErrorMessages = "万邦速递返回异常：" + (string.IsNullOrWhiteSpace(responseStr) ? webEx.Message : responseStr);
                return jsonResult;

            }
            catch (Exception e)
            {
                // Any other failure is returned as its message rather than thrown. This includes
                // an unparsable reply or a success envelope without a Data object.
                jsonResult.ErrorMessages = e.Message;
                return jsonResult;
            }
        }
    }

    /// <summary>
    /// Looks up the final tracking number for a RefreshNo. There is no try/catch here, so network
    /// and parse errors reach the caller.
    /// </summary>
    public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData)
    {
        string customerId = LogisticsAuthInfo.AuthInfo.TryGetValue("CustomerId");
        string accountToken = LogisticsAuthInfo.AuthInfo.TryGetValue("AccountToken");
        IResponseRefreshResult json_result = new ResponseRefreshResult(_companyInfo.Code, requestRefreshData.ChannelCode);
        using (var my = new WebClient())
        {
            my.Headers["Content-Type"] = "application/json";
            List<JsonChannel> logisticsChannels = new List<JsonChannel>();
            my.Headers["Authorization"] = OneWorldHelper.GetAuthorization(customerId, accountToken);
            // QueryUri is a format string whose {0} receives the RefreshNo. For example, a
            // template ending in "/{0}" with "P123" yields ".../P123".
            string result =
                Encoding.UTF8.GetString(my.DownloadData(string.Format(_companyInfo.Service.QueryUri,
                    requestRefreshData.RefreshNo)));
            CompanyInfoHelper.LogAsyncObjData(requestRefreshData, requestRefreshData.RefreshNo, result);
            if (!string.IsNullOrWhiteSpace(result))
            {
                var jResult = Newtonsoft.Json.Linq.JObject.Parse(result);
                if (jResult.Value<bool>("Succeeded"))
                {
                    var finalTrackingNumber =
                        jResult.Value<Newtonsoft.Json.Linq.JObject>("Data").Value<string>("FinalTrackingNumber");
                    json_result.IsSuccess = true;
                    // PrintNo is taken again from the response's ProcessCode, while TrackingNo
                    // takes FinalTrackingNumber rather than the TrackingNumber field SubMit reads.
                    json_result.PrintNo =
                        jResult.Value<Newtonsoft.Json.Linq.JObject>("Data").Value<string>("ProcessCode");
                    json_result.TrackingNo = finalTrackingNumber;
                    return json_result;
                }

                var errorCode = jResult.Value<Newtonsoft.Json.Linq.JObject>("Error").Value<string>("Code");
                var errorMessages = jResult.Value<Newtonsoft.Json.Linq.JObject>("Error").Value<string>("Message");
                json_result.ErrorMessages = errorMessages + "(" + errorCode + ")";
                return json_result;
            }
            else
            {
                // A blank body is reported with a fixed message instead of being parsed.
                json_result.ErrorMessages = "未获取到运单号";
                return json_result;
            }
        }
    }

    /// <summary>
    /// Maps each entry of Data.ShippingMethods to a channel, with Name becoming Title and Code
    /// becoming Code. A failed envelope, an empty body or any parse error ends in an exception.
    /// </summary>
    public override List<JsonChannel> GetLogisticsChannels()
    {
        string customerId = LogisticsAuthInfo.AuthInfo.TryGetValue("CustomerId");
        string accountToken = LogisticsAuthInfo.AuthInfo.TryGetValue("AccountToken");
        using (var my = new WebClient())
        {
            my.Headers["Content-Type"] = "application/json";
            List<JsonChannel> logisticsChannels = new List<JsonChannel>();
            my.Headers["Authorization"] = OneWorldHelper.GetAuthorization(customerId, accountToken);
            try
            {
                string result = Encoding.UTF8.GetString(my.DownloadData(_companyInfo.Service.QueryChannelUri));
                if (!string.IsNullOrWhiteSpace(result))
                {
                    var jResult = Newtonsoft.Json.Linq.JObject.Parse(result);
                    if (jResult.Value<bool>("Succeeded"))
                    {
                        var jArray = jResult.Value<Newtonsoft.Json.Linq.JObject>("Data")
                            .Value<Newtonsoft.Json.Linq.JArray>("ShippingMethods");
                        foreach (var jTokens in jArray)
                        {
                            JsonChannel jsonChannel = new JsonChannel();
                            jsonChannel.Title = jTokens.Value<string>("Name");
                            jsonChannel.Code = jTokens.Value<string>("Code");
                            logisticsChannels.Add(jsonChannel);
                        }

                        return logisticsChannels;
                    }

                    var error = jResult.Value<Newtonsoft.Json.Linq.JObject>("Error");
                    // The message carries Message(Code), in the same form SubMit uses for its
                    // errors.
                    throw new Exception(error.Value<string>("Message") + "(" + error.Value<string>("Code") + ")");
                }
                else
                {
                    throw new Exception("获取渠道为空，请联系客服");
                }
            }
            catch (Exception e)
            {
                // Callers receive a plain Exception with the same message, whatever the original
                // exception type was.
                throw new Exception(e.Message);
            }
        }
    }

    /// <summary>
    /// Requests labels for all print numbers in one call. It returns either the PDF bytes or an
    /// error message, and no exceptions are caught.
    /// </summary>
    public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
    {
        string customerId = LogisticsAuthInfo.AuthInfo.TryGetValue("CustomerId");
        string accountToken = LogisticsAuthInfo.AuthInfo.TryGetValue("AccountToken");
        IResponsePrintResult jsonResult = new ResponsePrintResult();
        using (var my = new WebClient())
        {
            my.Headers["Authorization"] = OneWorldHelper.GetAuthorization(customerId, accountToken);
            // All PrintNos across all PrintDatas are flattened and joined with "|". For example,
            // ["A","B"] and ["C"] become "A|B|C", which fills {0} of PrintUri.
            var byteInfo = my.DownloadData(string.Format(_companyInfo.Service.PrintUri,
                String.Join("|", requestPrintData.PrintDatas.SelectMany(d => d.PrintNos))));

            string result = Encoding.UTF8.GetString(byteInfo);

            CompanyInfoHelper.LogAsyncObjData(requestPrintData, requestPrintData, result);
            if (!string.IsNullOrWhiteSpace(result))
            {
                // The body is decoded as text only to look for the PDF header. On a match the
                // original bytes are returned, because the decoded string would not reproduce
                // binary content.
                if (result.Contains("%PDF-1.4"))
                {
                    jsonResult.IsSuccess = true;
                    jsonResult.ByteBuffer = byteInfo;
                    return jsonResult;
                }

                // A body without the PDF header is parsed as JSON, and parse errors here are not
                // caught.
                var jResult = Newtonsoft.Json.Linq.JObject.Parse(result);
                if (!jResult.Value<bool>("Succeeded"))
                {
                    var errorCode = jResult.Value<Newtonsoft.Json.Linq.JObject>("Error").Value<string>("Code");
                    var errorMessages = jResult.Value<Newtonsoft.Json.Linq.JObject>("Error").Value<string>("Message");
                    jsonResult.ErrorMessages = errorMessages + "（" + errorCode + "）";
                    return jsonResult;
                }
                else
                {
                    // A succeeded envelope that carries no PDF puts the raw JSON into
                    // ErrorMessages and leaves IsSuccess unset.
                    jsonResult.ErrorMessages = result;
                    return jsonResult;
                }
            }
            else
            {
                jsonResult.ErrorMessages = "打印失败：未知错误";
                return jsonResult;
            }
        }
    }

    /// <summary>
    /// Returns the raw warehouse-list JSON from ApiUri plus "/api/warehouses", or an empty string
    /// for a blank body. It takes the credentials as parameters instead of reading the auth info.
    /// </summary>
    public string GetWarehouse(string customerId, string accountToken)
    {
        using (var my = new WebClient())
        {
            my.Headers["Content-Type"] = "application/json";
            List<JsonChannel> logisticsChannels = new List<JsonChannel>();
            my.Headers["Authorization"] = OneWorldHelper.GetAuthorization(customerId, accountToken);
            string result = Encoding.UTF8.GetString(my.DownloadData(_companyInfo.Service.ApiUri + "/api/warehouses"));
            if (!string.IsNullOrWhiteSpace(result))
            {
                return result;
            }
            else
            {
                return "";
            }
        }
    }
}
