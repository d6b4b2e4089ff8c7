/*
 * Sends one shop's Shopee open API v2 calls and turns the replies into typed results. The URL
 * comes from the API path, the access token and the shop id, and `_isCN` picks which URL builder
 * is used. Request objects are written as JSON, leaving out null properties, for POST bodies, or
 * turned into a query string for GET. The reply text is then read back into the requested type.
 * `BaseResponseModel` results go through `SetResponse`, which replaces the message of a failed
 * call with the text returned by `MessageTranslator`.
 */
using MS.Shopee.Sdk2.Clients;
using MS.Shopee.Sdk2.ResponseModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.API
{
    public class ShopeeBase
    {
        protected readonly long _shopId;
        /// <summary>
        /// Sent with every call built through `GetUrl`, together with `_shopId`.
        /// </summary>
        protected readonly string _accessToken;
        protected readonly ShopeeConfig _config;
        /// <summary>
        /// True makes `GetUrl` use `UrlBuilder.GetHttpUrlByCN` instead of `GetHttpUrlByToken`;
        /// `ShopeeGlobalProduct` sets it.
        /// </summary>
        protected readonly bool _isCN;

        public ShopeeBase(long shopId, string accessToken, bool isCN = false)
        {
            _config = ShopeeConfig.Instance;
            _shopId = shopId;
            _accessToken = accessToken;
            _isCN = isCN;
        }
        #region  POST
        /// <summary>
        /// Post方式
        /// </summary>
        /// <typeparam name="TResponse"></typeparam>
        /// <param name="path"></param>
        /// <param name="obj"></param>
        /// <param name="logSuccess"></param>
        /// <returns></returns>
        protected BaseResponseModel<TResponse> Post<TResponse>(string path, object obj, bool logSuccess = false)
        {
            // The reply is read as the standard envelope, so `SetResponse` can check `IsSuccess`
            // and translate `message` before the caller sees it.
            var result = UniversalPost<BaseResponseModel<TResponse>>(path, obj, logSuccess);
            SetResponse(result);
            return result;
        }

        /// <summary>
        /// Null properties are dropped from POST bodies, so request fields left unset are not sent
        /// at all rather than sent as JSON null.
        /// </summary>
        private static readonly JsonSerializerSettings _settings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore
        };

        /// <summary>
        /// Raw POST with no envelope and no message translation; callers that need translation call
        /// `SetResponse` themselves.
        /// </summary>
        protected TResponse UniversalPost<TResponse>(string path, object obj, bool logSuccess = false)
        {
            var url = GetUrl(path);
            var data = JsonConvert.SerializeObject(obj, _settings);

            // The text reply is read directly into `TResponse`.
            var res = Clients.Http.Post(url, data, logSuccess);
            return JsonConvert.DeserializeObject<TResponse>(res);
        }

        /// <summary>
        /// Used when a reply may be a binary file instead of JSON. It returns true and a base64
        /// string for a PDF, and false and the UTF-8 text for anything else.
        /// </summary>
        protected bool Post(string path, object obj, out string result)
        {
            var url = this.GetUrl(path);
            var data = JsonConvert.SerializeObject(obj, _settings);

            var res = Clients.Http.Post(url, data);

            // Checks for the `%PDF` header in the first four bytes; `Length > 3` keeps the indexes
            // 0 to 3 in range, so a reply of three bytes or fewer counts as text.
            var isPdf = res.Length > 3 && res[0] == '%' && res[1] == 'P' && res[2] == 'D' && res[3] == 'F';

            if (isPdf)
            {
                // The PDF bytes are base64-encoded so they can travel in a string `out` value.
                result = Convert.ToBase64String(res);
                return isPdf;
            }

            // A non-PDF reply, usually a JSON body, is decoded as UTF-8 for the caller to parse.
            result = System.Text.Encoding.UTF8.GetString(res);
            return isPdf;
        }

        protected BaseResponseModel<TResponse> PostUpload<TResponse>(string path, Dictionary<string, object> paramData, string fileName)
        {
            // The URL here comes from `UrlBuilder.GetHttpUrl(path)` alone, not from `GetUrl`, so
            // neither the token nor the shop id is passed in.
            var result = JsonConvert.DeserializeObject<BaseResponseModel<TResponse>>(Http.PostUpload(UrlBuilder.GetHttpUrl(path), paramData, fileName));
            SetResponse(result);
            return result;
        }
        #endregion

        #region GET
        /// <summary>
        /// get方式
        /// </summary>
        /// <typeparam name="TResponse"></typeparam>
        /// <param name="path"></param>
        /// <param name="obj"></param>
        /// <param name="logSuccess"></param>
        /// <returns></returns>
        protected BaseResponseModel<TResponse> Get<TResponse>(string path, object obj = null, bool logSuccess = false)
        {
            var result = UniversalGet<BaseResponseModel<TResponse>>(path, obj, logSuccess);
            SetResponse(result);
            return result;
        }


        protected TResponse UniversalGet<TResponse>(string path, object obj = null, bool logSuccess = false)
        {
            // The query string built from `obj` is appended to the URL from `GetUrl`; `obj`
            // defaults to null for calls with no parameters.
            var data = Http.Get(GetUrl(path) + UrlBuilder.GetQueryString(obj), logSuccess);
            return JsonConvert.DeserializeObject<TResponse>(data);
        }
        #endregion


        /// <summary>
        /// 拼接URL地址
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private string GetUrl(string path)
        {
            string url = null;
            if (!_isCN)
            {
                url = UrlBuilder.GetHttpUrlByToken(path, _accessToken, _shopId);
            }
            else
            {
                url = UrlBuilder.GetHttpUrlByCN(path, _accessToken, _shopId);
            }
            return url;
        }
        /// <summary>
        /// 翻译错误信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="res"></param>
        protected static void SetResponse<T>(BaseResponseModel<T> res)
        {
            // `res` must not be null, since `IsSuccess` is read from it. Only failed replies have
            // `message` replaced.
            if (!res.IsSuccess)
            {
                res.message = MessageTranslator.Translate(res.message);
            }
        }
    }
}
