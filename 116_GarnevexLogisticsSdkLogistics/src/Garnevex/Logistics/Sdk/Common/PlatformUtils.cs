/*
 * HTTP helpers for the relay services. Hosts come from the cached appSettings. Requests go out
 * through WebClient with a JSON content type and optional token and shop-account headers, and each
 * answer is read into ResponseResult<T>. Get and Post both end in Send, where a null body picks
 * GET and any other body is POSTed. Send catches every exception and returns it as a failed
 * result, so callers check IsSuccess instead of catching.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Newtonsoft.Json;

namespace Garnevex.Logistics.Sdk.Common
{
    /// <summary>
    /// 平台中转服务（Shopee、TikTok、Lazada、Joom、ERP、会员）的地址与请求；
    /// 地址取自 appSettings（ShopeeHost、TikTokHost、LazadaHost、JoomHost、ErpHost、MemberHost）
    /// </summary>
    public static class PlatformUtils
    {
        public static string GetShopeeHost() => GetHost("ShopeeHost");
        public static string GetTikTokHost() => GetHost("TikTokHost");
        public static string GetLazadaHost() => GetHost("LazadaHost");
        public static string GetJoomHost() => GetHost("JoomHost");
        public static string GetErpHost() => GetHost("ErpHost");
        public static string GetMemberHost() => GetHost("MemberHost");

        private static string GetHost(string key) => (AppSettingsCache.Get(key) ?? "").TrimEnd('/');

        /// <summary>
        /// 请求头：令牌与店铺账号
        /// </summary>
        public static Dictionary<string, string> CreateHttpHead(string token, string shopAccount)
        {
            // Empty values stay in the dictionary, but Send skips them, so a blank shop account
            // sends no header.
            return new Dictionary<string, string> { { "token", token }, { "shopAccount", shopAccount } };
        }

        public static ResponseResult<T> Get<T>(string url, Dictionary<string, string> heads)
        {
            // The null body is what makes Send issue a GET.
            return Send<T>(url, null, heads);
        }

        public static ResponseResult<T> Post<T>(string url, object body, Dictionary<string, string> heads)
        {
            // Even a null body is serialized to the text "null", so Post always sends a POST.
            return Send<T>(url, JsonConvert.SerializeObject(body), heads);
        }

        /// <summary>
        /// 以令牌提交请求体
        /// </summary>
        public static ResponseResult<T> Request<T>(string url, object body, string token)
        {
            // Only the token header is sent, with no shop account.
            return Post<T>(url, body, new Dictionary<string, string> { { "token", token } });
        }

        private static ResponseResult<T> Send<T>(string url, string body, Dictionary<string, string> heads)
        {
            try
            {
                using (var client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    // Set for GET as well; a Content-Type key in heads would replace it.
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    foreach (var head in heads ?? new Dictionary<string, string>())
                        if (!string.IsNullOrEmpty(head.Value)) client.Headers[head.Key] = head.Value;
                    var text = body == null ? client.DownloadString(url) : client.UploadString(url, "POST", body);
                    // An empty answer deserializes to null and gets the fallback message. Status
                    // is then false, so IsSuccess is false too. Text that is not JSON throws and
                    // is caught below.
                    return JsonConvert.DeserializeObject<ResponseResult<T>>(text) ?? new ResponseResult<T> { ErrorMessage = "平台接口无返回" };
                }
            }
            catch (Exception ex)
            {
                // Any failure lands here with Status false, including an HTTP error status or a
                // parse error.
                return new ResponseResult<T> { ErrorCode = "http_error", ErrorMessage = ex.Message };
            }
        }
    }

    /// <summary>
    /// 持有令牌与店铺账号请求头的平台接口
    /// </summary>
    internal abstract class PlatformApi
    {
        protected readonly Dictionary<string, string> _heads;

        protected PlatformApi(string token, string shopAccount)
        {
            // Built once per instance, so a changed token needs a new instance.
            _heads = PlatformUtils.CreateHttpHead(token, shopAccount);
        }
    }

    /// <summary>
    /// 中转服务的返回
    /// </summary>
    public class ResponseResult<T>
    {
        public bool Status { get; set; }
        /// <summary>
        /// Both parts must hold. Status true with ErrorCode "x" still counts as failure, and so
        /// does an empty ErrorCode with Status false.
        /// </summary>
        public bool IsSuccess => Status && string.IsNullOrEmpty(ErrorCode);
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public T Data { get; set; }
    }

    /// <summary>
    /// 带店铺账号的请求
    /// </summary>
    public class ShopAccountModel
    {
        public string ShopAccount { get; set; }
    }
}
