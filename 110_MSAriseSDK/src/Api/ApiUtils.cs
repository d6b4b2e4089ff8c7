/*
 * Wraps one call through IopClient. The constructor builds a client that signs with sha256 and a
 * request for the named API method. Callers then add API, file or header parameters to that shared
 * request, and Post or Get sends it with the stored access token. Sumit turns the reply into an
 * AriseResponse. It deserializes the body as T and replaces Code and Message when the body holds
 * an error_response.
 */
using Iop.Api;
using Iop.Api.Util;
using MS.Arise.SDK.Dtos.Response;
using System;
using System.Configuration;

namespace MS.Arise.SDK.Api
{
    public class ApiUtils
    {
        private IopClient _client;
        private IopRequest _iopRequest;
        private string _accessToken;
        /// <summary>
        /// Read once when the type is first used and shared by all instances; if the Arise:Host
        /// setting is missing, a fixed host is used instead.
        /// </summary>
        private static string url = ConfigurationManager.AppSettings["Arise:Host"] ?? "https://api-sg.aliexpress.com";
        private static string appkey = "YOUR_APP_KEY";
        private static string appSecret = "YOUR_APP_SECRET";

        public ApiUtils(string apiMethodName, string accessToken)
        {
            _client = new IopClient(url, appkey, appSecret);
            _client.SetSignMethod("sha256");
            _iopRequest = new IopRequest(apiMethodName);
            _iopRequest.SetSimplify("true");
            _accessToken = accessToken;
        }

        public AriseResponse<T> Post<T>()
        {
            return Sumit<T>("POST");
        }
        public AriseResponse<T> Get<T>()
        {
            return Sumit<T>("GET");
        }
        /// <summary>
        /// Replaces the request, so parameters added earlier are dropped; the simplify flag is set again.
        /// </summary>
        public void SetApiMethodName(string apiMethodName)
        {
            _iopRequest = new IopRequest(apiMethodName);
            _iopRequest.SetSimplify("true");
        }
        private AriseResponse<T> Sumit<T>(string httpMethod)
        {
            // Starts as System.Unknown, so a throw in Execute or while deserializing the body
            // leaves a code other than "0" and IsError returns true.
            AriseResponse<T> result = new AriseResponse<T>() { Code = "System.Unknown" };
            try
            {
                // Set on every send, so one instance can alternate between Post and Get.
                _iopRequest.SetHttpMethod(httpMethod);
                IopResponse iopResponse = _client.Execute(_iopRequest, _accessToken, GopProtocolEnum.TOP);
                result.Body = FastJSON.JSON.ToObject<T>(iopResponse.Body);
                result.Code = iopResponse.Code;
                result.Message = iopResponse.Message;
                result.RequestId = iopResponse.RequestId;
                try
                {
                    // Parses the body a second time as an error envelope; if this parse throws,
                    // the values copied from iopResponse are kept.
                    AriseErrorBase clientCode = FastJSON.JSON.ToObject<AriseErrorBase>(iopResponse.Body);
                    if (clientCode?.error_response != null)
                    {
                        // The sub-values come first, with no separator: sub_code "X" and code "Y"
                        // give Code "XY".
                        result.Message = clientCode.error_response.sub_msg + clientCode.error_response.msg;
                        result.Code = clientCode.error_response.sub_code + clientCode.error_response.code;
                    }

                }
                catch (Exception)
                {

                }
                result.Type = iopResponse.Type;
            }
            catch (Exception ex)
            {
                // Only Message changes here; fields set before the throw keep their values, and
                // later ones stay unset.
                result.Message = ex.Message;
            }
            return result;
        }
        public void AddApiParameter(string key, string value)
        {
            _iopRequest.AddApiParameter(key, value);
        }
        public void AddFileParameter(string key, FileItem file)
        {
            _iopRequest.AddFileParameter(key, file);
        }
        public void AddHeaderParameter(string key, string value)
        {
            _iopRequest.AddHeaderParameter(key, value);
        }
    }
}
