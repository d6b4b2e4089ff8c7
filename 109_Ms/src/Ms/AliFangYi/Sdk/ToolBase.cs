/*
 * Turns an AliConfig into a signed form-encoded POST and returns the raw response text.
 * GetRequestData first calls GetParan, which strips blank values, adds the common fields and
 * computes the signature over them with SignTopRequest. It then returns the parameters sorted by
 * key. RequestPost URL-encodes the values, sends them to the endpoint and reads the body as UTF-8.
 */
using Ms.AliFangYi.Sdk.Config;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace Ms.AliFangYi.Sdk
{
    public static class ToolBase
    {
        /// <summary>
        /// Sign method names compared in SignTopRequest. GetParan always sends SIGN_METHOD_MD5.
        /// </summary>
        internal const string SIGN_METHOD_HMAC = "hmac";
        internal const string SIGN_METHOD_HMAC_SHA256 = "hmac-sha256";
        internal const string SIGN_METHOD_MD5 = "md5";
        /// <summary>
        /// The key is sent as app_key. The secret is never sent and is used only inside the
        /// signature.
        /// </summary>
        private static readonly string _appKey = "YOUR_APP_KEY";
        private static readonly string _appSecret = "YOUR_APP_SECRET";
        /// <summary>
        /// Read once when the type is initialized. If the AliFangYiApiUrl app setting is missing,
        /// the default router URL is used.
        /// </summary>
        private static readonly string _appUrl = ConfigurationManager.AppSettings["AliFangYiApiUrl"] ?? "https://eco.taobao.com/router/rest";
        public static string _redirectUrl = "/userCenter/agreement.html";
        public static readonly string _erpType = "szjson";

        /// <summary>
        /// Blocking call. GetResponse raises WebException for error statuses, and nothing here
        /// catches it.
        /// </summary>
        public static string GetRequestData(AliConfig config)
        {
            return RequestPost(GetParan(config, ""));
        }

        private static Dictionary<string, object> GetParan(AliConfig config, string id)
        {
            //获取请求参数
            var postData = new Dictionary<string, object>();
            if (config.para != null)
            {
                // RemoveNullValue returns a new dictionary, so config.para itself is not changed.
                AddRange(postData, RemoveNullValue(config.para));
            }

            //公共请求参数
            postData.Add("method", config.ApiMethod);//API名
            postData.Add("app_key", _appKey);//appkey
            postData.Add("sign_method", SIGN_METHOD_MD5);//加密方式
            // Uses GMT+8 time derived from the UTC clock, formatted without an offset.
            postData.Add("timestamp", DateTime.UtcNow.AddHours(8).ToString("yyyy-MM-dd HH:mm:ss"));//时间戳
            postData.Add("format", "json");//JSON格式
            postData.Add("v", "2.0");//API版本号
            // An empty placeholder lets the signature code skip sign, because it ignores empty
            // values. The real value then overwrites it.
            postData.Add("sign", "");

            //生成数字签名
            var tempData = new Dictionary<string, object>(postData);
            // The signature is computed on a copy taken while sign is still empty.
            postData["sign"] = SignTopRequest(tempData, null, _appSecret, postData["sign_method"].ToString());

            //返回参数,排序
            return postData.OrderBy(o => o.Key).ToDictionary(p => p.Key, p => p.Value);
        }

        /// <summary>  
        /// 生成数字签名,参考网址:https://open.taobao.com/doc2/detail?docType=1&articleId=101617&docId=102635&treeId=1
        /// </summary>  
        /// <param name="parameters">请求参数</param>  
        /// <param name="body">请求主体</param>  
        /// <param name="secret">签名密钥</param>  
        /// <param name="signMethod">签名方法</param>  
        /// <returns>数字签名</returns>
        private static string SignTopRequest(Dictionary<string, object> parameters, string body, string secret, string signMethod)
        {
            //请求参数排序
            var sortedParams = new SortedDictionary<string, object>(parameters, StringComparer.Ordinal);
            StringBuilder sb = new StringBuilder();

            //把secret加密到字符串前面
            if (SIGN_METHOD_MD5.Equals(signMethod))
            {
                // For md5 the secret wraps the string on both sides: it is prepended here and
                // appended again at the final step.
                sb.Append(secret);
            }

            //拼接请求参数和值
            foreach (var item in sortedParams)
            {
                if (!String.IsNullOrEmpty(item.Key))
                {
                    // Keys or values that are null or empty are left out of the signed string.
                    if (!String.IsNullOrEmpty(item.Value?.ToString()))
                    {
                        sb.Append(item.Key).Append(item.Value);
                    }
                }
            }

            //拼接请求主体
            if (!String.IsNullOrEmpty(body))
            {
                sb.Append(body);
            }

            //生成签名
            byte[] bytes;
            // The HMAC variants use the secret only as the key and never append it to the data.
            if (SIGN_METHOD_HMAC.Equals(signMethod))
            {
                var hmac = new HMACMD5(Encoding.UTF8.GetBytes(secret));
                bytes = hmac.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString()));
            }
            else if (SIGN_METHOD_HMAC_SHA256.Equals(signMethod))
            {
                var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secret));
                bytes = hmac.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString()));
            }
            else
            {
                // Example: params {a:"1", b:"2"}, secret S, no body. The hashed text is "Sa1b2S".
                sb.Append(secret);
                bytes = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(sb.ToString()));
            }

            //转化成16进制
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < bytes.Length; i++)
            {
                // Uppercase hex. MD5 gives 32 characters and HMAC-SHA256 gives 64.
                result.Append(bytes[i].ToString("X2"));
            }

            //返回数字签名
            return result.ToString();
        }

        /// <summary>
        /// Merges addParan into dic in place and throws on a duplicate key. When dic is null the
        /// new dictionary exists only in the return value.
        /// </summary>
        private static Dictionary<string, T> AddRange<T>(this Dictionary<string, T> dic, Dictionary<string, T> addParan)
        {
            if (dic == null)
            {
                dic = new Dictionary<string, T>();
            }
            if (addParan == null)
            {
                return dic;
            }

            foreach (var item in addParan)
            {
                dic.Add(item.Key, item.Value);
            }

            return dic;
        }

        private static string RequestPost(Dictionary<string, object> postParameters)
        {
            // Keys go out unencoded and values are URL-encoded. A null value produces "key=".
            string param = string.Join("&", (from p in postParameters select p.Key + "=" + HttpUtility.UrlEncode(p.Value?.ToString())).ToList());
            byte[] postData = Encoding.UTF8.GetBytes(param);

            var webRequest = WebRequest.Create(_appUrl) as HttpWebRequest;
            webRequest.Method = "POST";
            webRequest.ContentType = "application/x-www-form-urlencoded; charset=utf-8";
            webRequest.ContentLength = postData.Length;
            using (var reqstream = webRequest.GetRequestStream())
            {
                reqstream.Write(postData, 0, postData.Length);
                reqstream.Close();
            }

            using (var webResponse = webRequest.GetResponse() as HttpWebResponse)
            {
                using (var responsestream = webResponse.GetResponseStream())
                {
                    using (var reader = new StreamReader(responsestream, Encoding.UTF8))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new dictionary without entries whose value is null, empty or whitespace after
        /// ToString. A null input returns null.
        /// </summary>
        public static Dictionary<string, T> RemoveNullValue<T>(this Dictionary<string, T> dic)
        {
            if (dic == null)
            {
                return null;
            }

            Dictionary<string, T> tempData = new Dictionary<string, T>();

            foreach (var item in dic)
            {
                var t = item.Value;
                if (string.IsNullOrWhiteSpace(t?.ToString()))
                    continue;

                tempData.Add(item.Key, item.Value);
            }

            return tempData;
        }
    }

}
