/*
 * Base for v2 API calls. Each method builds a URL through Common, serializes the body with
 * Json.NET, sends it through ERPHttp and deserializes the reply into the requested type. SetError
 * then turns a null or unsuccessful reply into an exception, so callers receive only successful
 * responses. Post omits the token, while PostByToken and Get add the access token and shop id
 * given to the constructor.
 */
using System;
using MS.Shopee.Sdk.V2.Model.Response;
using Newtonsoft.Json;

namespace MS.Shopee.Sdk.V2.API
{
    /// <summary>
    /// 虾皮接口基类
    /// </summary>
    public class ShopeeBase
    {
        /// <summary>
        /// 店铺Id
        /// </summary>
        protected readonly long _shopId;
        /// <summary>
        /// The token and shop id are fixed at construction, so a refreshed token needs a new
        /// instance.
        /// </summary>
        protected readonly string _accessToken;
        protected readonly ShopeeConfig _config;
        /// <param name="shopId">店铺id</param>
        public ShopeeBase(long shopId, string accessToken = "")
        {
            _config = ShopeeConfig.Instance;
            _shopId = shopId;
            _accessToken = accessToken;
        }

        /// <summary>
        /// Post提交
        /// </summary>
        public TResponse Post<TResponse>(string path,object obj) where TResponse : BaseResponse
        {
            var url = Common.GetHttpUrl(path);
            var body = JsonConvert.SerializeObject(obj);

            // DownloadPost already throws when the reply has a non-blank error field. SetError
            // also catches a returned error body whose fields still mark failure.
            var res= JsonConvert.DeserializeObject<TResponse>(ERPHttp.DownloadPost(url, body));

            SetError(res);
            return res;
        }
        /// <summary>
        /// 带token的请求
        /// </summary>
        public TResponse PostByToken<TResponse>(string path, object obj) where TResponse : BaseResponse
        {
            var url = Common.GetHttpUrlByToken(path,_accessToken,_shopId);
            var body = JsonConvert.SerializeObject(obj);

            var res = JsonConvert.DeserializeObject<TResponse>(ERPHttp.DownloadPost(url, body));

            SetError(res);
            return res;
        }
        /// <summary>
        /// 带token的请求
        /// </summary>
        public TResponse Get<TResponse>(string path) where TResponse : BaseResponse
        {
            var url = Common.GetHttpUrlByToken(path, _accessToken, _shopId);
            
            var res = JsonConvert.DeserializeObject<TResponse>(ERPHttp.DownloadGet(url));

            SetError(res);
            return res;
        }

        /// <summary>
        /// Example: error "e1" with message "m1" throws "e1:m1"; a null result throws the fixed
        /// system_error text.
        /// </summary>
        static void SetError(BaseResponse res)
        {
            string setError = null;
            if (res != null)
            {
                if (res is BaseResponse response)
                {
                    if (!response.IsSuccess)
                    {
                        setError = $"{response.error}:{response.message}";
                    }
                }
            }
            else
            {
                setError = "system_error:请求异常";

            }


            if (!string.IsNullOrWhiteSpace(setError))
            {
                throw new Exception(setError);
            }
        }
    }
}
