/*
 * Sends one gateway call through an IopClient and maps the reply into MiraviaResponse<T>. The
 * constructor builds a sha256-signing client and a fresh IopRequest. Callers then add parameters
 * one by one, or let HttpPost/HttpGet flatten a request object into them, and submit with a verb.
 * Both submit paths execute with the stored access token, deserialize the body with Json.NET and
 * copy the status fields, turning any exception into Message. Parameters stay on the request after
 * a call until SetApiMethodName starts a new one.
 */
using Iop.Api;
using Iop.Api.Util;
using MS.Miravia.SDK.Dtos.Attributes;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.Linq;
using System.Reflection;

namespace MS.Miravia.SDK.Api
{
    public class ApiUtils
    {
        private IopClient _client;

        /// <summary>
        /// The request that every Add method writes to and both submit paths send; only
        /// SetApiMethodName replaces it.
        /// </summary>
        private IopRequest _iopRequest;

        private string _accessToken;

        /// <summary>
        /// Static, so the setting is read once when the type is first used; later config changes
        /// are not picked up.
        /// </summary>
        private static string url = ConfigurationManager.AppSettings["Miravia:Host"] ?? "https://api-sg.aliexpress.com";
        private static string appkey = "YOUR_APP_KEY";
        private static string appSecret = "YOUR_APP_SECRET";

        public ApiUtils(string apiMethodName, string accessToken)
        {
            _client = new IopClient(url, appkey, appSecret);
            _client.SetSignMethod("sha256");

            // Starts the request, asking the gateway for the simplified response shape.
            SetApiMethodName(apiMethodName);
            _accessToken = accessToken;
        }

        /// <summary>
        /// Sends whatever parameters have been added so far; Sumit also folds an error_response
        /// envelope into Code and Message.
        /// </summary>
        public MiraviaResponse<T> Post<T>()
        {
            return Sumit<T>("POST");
        }

        public MiraviaResponse<T> Get<T>()
        {
            return Sumit<T>("GET");
        }

        /// <summary>
        /// Starts a new request, so all earlier parameters and headers are lost. The simplify
        /// flag is set again.
        /// </summary>
        public void SetApiMethodName(string apiMethodName)
        {
            _iopRequest = new IopRequest(apiMethodName);
            _iopRequest.SetSimplify("true");
        }

        private MiraviaResponse<T> Sumit<T>(string httpMethod)
        {
            // This code remains if Execute or deserialization throws; IsError treats only "0" as
            // success, so such a result counts as an error.
            MiraviaResponse<T> model = new MiraviaResponse<T>() { Code = "System.Unknown" };

            try
            {
                _iopRequest.SetHttpMethod(httpMethod);
                IopResponse result = _client.Execute(_iopRequest, _accessToken);

                // The body is deserialized before any status field is copied, so if it does not
                // fit T the catch below runs and the gateway code and message are lost.
                model.Body = JsonConvert.DeserializeObject<T>(result.Body);
                model.Code = result.Code;
                model.Message = result.Message;
                model.RequestId = result.RequestId;
                model.SubCode = result.SubCode;
                model.SubMessage = result.SubMessage;
                model.Type = result.Type;

                try
                {
                    // A second parse, with FastJSON, looks for an error_response envelope; any
                    // failure here is swallowed and leaves the values copied above.
                    AriseErrorBase error = FastJSON.JSON.ToObject<AriseErrorBase>(result.Body);

                    if (error != null && error.error_response != null)
                    {
                        // Parts are joined with no separator: sub_code "isv.x" and code "15" give
                        // "isv.x15", and a null part adds nothing.
                        model.Message = error.error_response.sub_msg + error.error_response.msg;
                        model.Code = error.error_response.sub_code + error.error_response.code;
                    }
                }
                catch (Exception)
                {
                }
            }
            catch (Exception ex)
            {
                model.Message = ex.Message;
            }

            return model;
        }

        /// <summary>
        /// 添加Api参数
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void AddApiParameter(string key, string value)
        {
            // Goes to the current request and is discarded by a later SetApiMethodName call.
            _iopRequest.AddApiParameter(key, value);
        }

        public void AddFileParameter(string key, FileItem file)
        {
            _iopRequest.AddFileParameter(key, file);
        }

        /// <summary>
        /// 添加请求头
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void AddHeaderParameter(string key, string value)
        {
            _iopRequest.AddHeaderParameter(key, value);
        }

        public void LogInfo()
        {
            _client.SetLogLevel("INFO");
        }

        /// <summary>
        /// post方法
        /// </summary>
        /// <typeparam name="TRequest"></typeparam>
        /// <typeparam name="TResponse"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public MiraviaResponse<TResponse> HttpPost<TRequest, TResponse>(TRequest request)
        {
            AddApiParameter(request);

            return SumitPost<TResponse>("POST");
        }

        public MiraviaResponse<TResponse> HttpGet<TRequest, TResponse>(TRequest request)
        {
            AddApiParameter(request);

            return SumitPost<TResponse>("GET");
        }

        /// <summary>
        /// Unlike Sumit, this copies no SubCode or SubMessage and does not look for an
        /// error_response envelope, so Code stays the gateway's own.
        /// </summary>
        private MiraviaResponse<T> SumitPost<T>(string httpMethod)
        {
            MiraviaResponse<T> model = new MiraviaResponse<T>() { Code = "System.Unknown" };

            try
            {
                _iopRequest.SetHttpMethod(httpMethod);
                IopResponse result = _client.Execute(_iopRequest, _accessToken);

                model.Body = JsonConvert.DeserializeObject<T>(result.Body);
                model.Code = result.Code;
                model.Message = result.Message;
                model.RequestId = result.RequestId;
                model.Type = result.Type;
            }
            catch (Exception ex)
            {
                model.Message = ex.Message;
            }

            return model;
        }

        private void AddApiParameter<T>(T model)
        {
            // Null input adds nothing, and a string is skipped rather than having its Length
            // property sent.
            if (model == null || model is string)
            {
                return;
            }

            PropertyInfo[] properties = model.GetType().GetProperties();

            foreach (PropertyInfo property in properties)
            {
                object? value = property.GetValue(model, null);

                // Null properties are left out, but value types always have a value, so an unset
                // long goes out as "0".
                if (value != null)
                {
                    string valueType = value.GetType().Name;
                    string strValue = value.ToString()!;

                    // Strings and types whose name contains "Enum" keep ToString, so
                    // OperateWayEnum.PICKUP becomes "PICKUP". Everything else becomes JSON: true
                    // becomes "true" rather than "True", and a string array becomes ["a","b"].
                    if (valueType != "String" && !valueType.Contains("Enum"))
                    {
                        strValue = JsonConvert.SerializeObject(value);
                    }

                    string key = property.Name;

                    // A JsonProperty name replaces the property name, so SellerId becomes
                    // "seller_id"; a DataFormatAttribute result replaces the string built above.
                    object[] atts = property.GetCustomAttributes(false);

                    foreach (object att in atts)
                    {
                        JsonPropertyAttribute? jpa = att as JsonPropertyAttribute;
                        if (jpa != null)
                        {
                            key = jpa.PropertyName!;
                        }

                        DataFormatAttribute? dfa = att as DataFormatAttribute;

                        if (dfa != null)
                        {
                            strValue = dfa.DataFormat(value);
                        }
                    }

                    // One parameter per non-null property, so a wrapper such as
                    // ShipmentProviderReq is sent as a single "shipment_provider_request"
                    // parameter that holds the inner object as JSON.
                    _iopRequest.AddApiParameter(key, strValue);
                }
            }
        }
    }

    /// <summary>
    /// Shape of the error envelope that Sumit looks for; the property names match the JSON keys
    /// exactly.
    /// </summary>
    public class AriseErrorBase
    {
        public ErrorResponse? error_response { get; set; }
    }

    public class ErrorResponse
    {
        public string? code { get; set; }
        public string? type { get; set; }
        public string? sub_code { get; set; }
        public string? sub_msg { get; set; }
        public string? msg { get; set; }
        public string? request_id { get; set; }
    }
}
