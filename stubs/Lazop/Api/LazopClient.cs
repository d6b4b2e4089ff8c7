// Stand-in for the Lazop (Lazada Open Platform) gateway SDK: signs a call and posts it to the gateway.
using System;
using System.Collections.Generic;
using Lazop.Api.Util;
using Newtonsoft.Json.Linq;

namespace Lazop.Api
{
    public class LazopClient : ILazopClient
    {
        private readonly string serverUrl;
        private readonly string appKey;
        private readonly string appSecret;

        public LazopClient(string serverUrl, string appKey, string appSecret)
        {
            this.serverUrl = serverUrl;
            this.appKey = appKey;
            this.appSecret = appSecret;
        }

        public LazopResponse Execute(LazopRequest request)
        {
            return Execute(request, null);
        }

        public LazopResponse Execute(LazopRequest request, string accessToken)
        {
            return Execute(request, accessToken, DateTime.Now);
        }

        /// <summary>
        /// Adds app_key, timestamp (Unix milliseconds), sign_method and the access token to the
        /// API parameters, signs them all, and posts them to the server URL plus the API name.
        /// A call that gets no answer comes back as a response whose Code is the exception type.
        /// </summary>
        public LazopResponse Execute(LazopRequest request, string accessToken, DateTime timestamp)
        {
            var parameters = new Dictionary<string, string>(request.ApiParams);
            parameters["app_key"] = appKey;
            parameters["timestamp"] = new DateTimeOffset(timestamp).ToUnixTimeMilliseconds().ToString();
            parameters["sign_method"] = "sha256";
            if (!string.IsNullOrEmpty(accessToken))
            {
                parameters["access_token"] = accessToken;
            }
            parameters["sign"] = LazopUtils.SignRequest(request.ApiName, parameters, null, appSecret, "sha256");
            try
            {
                var body = WebUtils.DoPost(serverUrl + request.ApiName, parameters, request.FileParams);
                var json = JObject.Parse(body);
                return new LazopResponse
                {
                    Body = body,
                    Code = json.Value<string>("code"),
                    Type = json.Value<string>("type"),
                    Message = json.Value<string>("message"),
                    RequestId = json.Value<string>("request_id")
                };
            }
            catch (Exception ex)
            {
                return new LazopResponse { Code = ex.GetType().Name, Message = ex.Message };
            }
        }
    }
}
