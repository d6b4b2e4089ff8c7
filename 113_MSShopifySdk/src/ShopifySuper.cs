/*
 * Base class for the Shopify API clients. It builds the versioned admin API root from
 * configuration or the store domain, sends GET and POST calls through NetworkRequest with the
 * access token, and turns JSON replies into typed results with Json.NET. Get also handles a reply
 * whose body and link text are joined by "%line%", and for order lists it copies the next-page URL
 * into the result. QueryParameterFormatting turns a request model's public properties into a query
 * string and converts dates to a fixed -04 offset.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Text;

namespace MS.Shopify.Sdk
{
    public class ShopifySuper
    {
        /// <summary>
        /// Kept so derived classes can build other clients with the same store and token, as the
        /// order image lookup does.
        /// </summary>
        protected readonly string _storeDomain;
        protected readonly string _accessToken;

        protected readonly string _storeHost;
        protected readonly string _version;
        protected readonly string _storeApiUrl;

        public ShopifySuper(string storeDomain, string accessToken)
        {
            this._storeDomain = storeDomain;
            this._accessToken = accessToken;

            this._storeHost = GetAppSetting("ShopifyHost", "https://" + _storeDomain);
            this._version = "/admin/api/" + GetAppSetting("ApiVersion", "2022-07") + "/";
            this._storeApiUrl = this._storeHost + this._version;
        }

        /// <summary>
        /// 获取配置值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetAppSetting(string key, string defValue)
        {
            // Blank or whitespace-only settings count as missing and fall back to defValue.
            if (string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings[key])) { return defValue; }
            else { return ConfigurationManager.AppSettings[key]; }
        }

        #region Http请求

        protected TResponse Get<TResponse>(string url)
        {
            // The token is passed with every call; how it is sent is decided inside
            // NetworkRequest.
            var val = NetworkRequest.Get(url, _accessToken);

            if (!string.IsNullOrWhiteSpace(val) && val.Contains("%line%"))
            {
                // The expected shape is exactly two non-empty parts, the JSON body first and the
                // link text second; any other count falls through to parsing the whole string.
                var vals = val.Split(new string[] { "%line%" }, StringSplitOptions.RemoveEmptyEntries);
                if (vals != null && vals.Length == 2)
                {
                    var resValue = JsonConvert.DeserializeObject<TResponse>(vals[0]);
                    // The paging link is read only for order list responses; other types are
                    // returned from the body alone.
                    if (resValue.GetType().Name == "PullOrderResponseDto")
                    {
                        // Takes the comma-separated entry that contains "next" and splits it on
                        // ';', so <URL>; rel="next" yields the URL without angle brackets as
                        // OrderUrl and sets IsNext to true. If no such entry exists, both fields
                        // keep their defaults.
                        var pas = vals[1].Split(',').FirstOrDefault(p => p.Contains("next"))?.Split(';');
                        if (pas != null && pas.Length == 2)
                        {

                            (resValue as MS.Shopify.Sdk.Response.PullOrderResponseDto).OrderUrl = pas[0].Replace("<", "").Replace(">", "");
                            (resValue as MS.Shopify.Sdk.Response.PullOrderResponseDto).IsNext = pas[1].Contains("next");
                        }

                    }
                    return resValue;
                }
            }

            // Plain replies, and replies that did not split into two parts, are parsed whole.
            return Deserialize<TResponse>(val);

        }

        protected TResponse Post<TResponse>(string url, object obj)
        {
            string data = null;
            // A null body is passed on as null rather than serialized to the text null.
            if (obj != null)
            {
                data = JsonConvert.SerializeObject(obj);
            }

            return Deserialize<TResponse>(NetworkRequest.Post(url, _accessToken, data));
        }


        private static TResponse Deserialize<TResponse>(string result)
        {
            if (string.IsNullOrWhiteSpace(result))
            {
                // Empty or blank replies give default(TResponse), which is null for reference
                // types, so callers receive null rather than an exception.
                return default(TResponse);
            }
            try
            {
                return JsonConvert.DeserializeObject<TResponse>(result);
            }
            catch
            {
                // Any parse error becomes a new exception that carries the raw reply text; the
                // original exception is not kept.
                throw new Exception("反序列化失败 " + result);
            }
        }


        #endregion


        /// <summary>
        /// 查询参数格式化
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string QueryParameterFormatting(object obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            StringBuilder builder = new StringBuilder();
            // Only public instance properties are read, in the order reflection returns them.
            PropertyInfo[] properties = obj.GetType().GetProperties();
            foreach (var property in properties)
            {
                // ShopAccount is part of the model but is never sent as a parameter.
                if (property.Name == "ShopAccount") continue;

                //属性值
                object value = property.GetValue(obj, null);
                if (value == null)
                {
                    continue;
                }
                else if (value is DateTime?)
                {
                    // Both boxed DateTime values and non-null DateTime? values reach this branch;
                    // a MinValue date converts to null and the parameter is dropped.
                    string newValue = AtlanticTimeConvert((DateTime?)value);
                    if (!string.IsNullOrWhiteSpace(newValue))
                    {
                        builder.Append("&" + property.Name + "=" + newValue);
                    }
                }
                else
                {
                    IList valList = null;

                    valList = value as IList;
                    // Lists become comma-joined values, e.g. [1, 2] gives ids=1,2. An empty list
                    // still appends the name with an empty value, and null elements leave empty
                    // slots.
                    if (valList != null)
                    {
                        StringBuilder nb = new StringBuilder();
                        foreach (var val in valList)
                        {
                            nb.Append(val?.ToString() + ",");
                        }

                        if (nb.Length > 0)
                        {
                            nb.Remove(nb.Length - 1, 1);
                        }
                        builder.Append("&" + property.Name + "=" + nb.ToString());
                    }
                    else
                    {
                        // Other values are sent through ToString as-is, so a bool appears as True
                        // or False.
                        builder.Append("&" + property.Name + "=" + value.ToString());
                    }


                }
            }
            if (builder.Length > 0)
            {
                // Removes the leading '&', e.g. "&status=open&limit=50" becomes
                // "status=open&limit=50"; a model with nothing to send returns an empty string.
                builder.Remove(0, 1);
            }
            return builder.ToString();
        }

        /// <summary>
        /// 转大西洋时间
        /// </summary>
        /// <returns></returns>
        private static string AtlanticTimeConvert(DateTime? date)
        {
            // An unset date (MinValue) is treated as absent.
            if (date.GetValueOrDefault() == DateTime.MinValue)
            {
                return null;
            }
            // offset.ToString("00") renders -4 as "-04", which is appended as literal text after
            // the seconds.
            int offset = -4;

            // The time moves back 12 hours in total and is labelled -04, e.g. 20:00 becomes 08:00
            // the same day and is written as the date, then T080000-04.
            var val = date.GetValueOrDefault().AddHours(-8).AddHours(-4);
            return val.ToString("yyyyMMddTHHmmss" + offset.ToString("00"));
        }
    }
}
