/*
 * Turns a request object or a plain dictionary into the signed parameter set for one API call.
 * Create<T> and CreateNew<T> flatten the object's non-null public properties into strings,
 * optionally add access_token, and pass the result to Create, which runs the private constructor.
 * The constructor adds the common parameters first, then copies business parameters over them, and
 * adds sign last so the signature covers every other entry. The two flatteners differ only in
 * which values they JSON-encode.
 */
using Ms.Lazada.Sdk.Config;
using Ms.Lazada.Sdk.Model.Attributes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Ms.Lazada.Sdk.Common
{
    /// <summary>
    /// 注意：
    /// 跨境E站支持的站点业务参数详见文件/Wish跨境E站支持站点.xlsx
    /// </summary>
    public class DictionaryParams : Dictionary<string, string>
    {
        /// <summary>
        /// Read from LazadaConfig.Instance; only AppKey is used here.
        /// </summary>
        LazadaConfig _config;
        /// <summary>
        /// Private, so instances come only from Create. The sign is added with Add after all other
        /// entries, so a business key named sign makes Add throw.
        /// </summary>
        DictionaryParams(IDictionary<string, string> dict, string apiAction)
        {
            _config = LazadaConfig.Instance;
            //创建参数
            this.Add("app_key", _config.AppKey);

            // Ticks count 100-nanosecond units, so dividing the shifted tick count by 10000 gives
            // whole milliseconds; a difference of 25,000,000 ticks yields 2500.
            this.Add("timestamp", ((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000L).ToString());
            this.Add("sign_method", "sha256");
            ////业务参数
            if (dict != null && dict.Count() > 0)
            {
                // IdempotentAdd overwrites, so a business key such as app_key or timestamp
                // replaces the common value set above.
                foreach (var item in dict)
                {
                    IdempotentAdd(item.Key, item.Value, this);
                }
            }
            //写最后
            this.Add("sign", GetSigna.SignRequest(this, apiAction));
        }

        /// <summary>
        /// 创建一个
        /// </summary>
        /// <param name="dict">业务参数</param>
        /// <param name="apiAction">接口名称</param>
        /// <returns></returns>
        public static DictionaryParams Create(IDictionary<string, string> dict, string apiAction)
        {
            return new DictionaryParams(dict, apiAction);
        }
        /// <summary>
        /// 创建
        /// 第三方应用商用Open API接口返回服务器时间为UTC时区，
        /// 时间格式为： 2016-12-05T18:01:17+00:39
        /// </summary>
        /// <param name="obj">对象</param>
        /// <param name="accessToken">访问令牌（和公共参数没关系）</param>
        /// <returns></returns>
        public static DictionaryParams Create<T>(T obj, string apiAction,string accessToken=null)
        {
            IDictionary<string, string> dict = ToIDictionary(obj);
            // access_token is added only when it is non-blank, and it replaces any property
            // already mapped to that name.
            if (!string.IsNullOrWhiteSpace(accessToken))
            {
                IdempotentAdd("access_token", accessToken, dict);
            }
            return Create(dict, apiAction);
        }

        /// <summary>
        /// 添加参数，已存在则覆盖
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        /// <param name="dict">目标字典</param>
        private static void IdempotentAdd(string key, string value, IDictionary<string, string> dict)
        {
            // Null or empty keys are dropped silently; a repeated key keeps the last value.
            if (!string.IsNullOrEmpty(key))
            {
                if (!dict.ContainsKey(key))
                {
                    dict.Add(key, value);
                }
                else
                {
                    dict[key] = value;
                }
            }
        }
        /// <summary>
        /// 创建
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="accessToken"></param>
        /// <returns></returns>
        public static DictionaryParams CreateNew<T>(T obj, string apiAction, string accessToken = null)
        {
            IDictionary<string, string> dict = ToIDictionaryNew(obj);
            if (!string.IsNullOrWhiteSpace(accessToken))
            {
                IdempotentAdd("access_token", accessToken, dict);
            }
            return Create(dict, apiAction);
        }
        /// <summary>
        /// Differs from ToIDictionary in encoding. Every value whose runtime type is not string and
        /// whose type name lacks Enum goes through JsonConvert, so a bool becomes true instead of
        /// True, 5 stays 5, and a List&lt;long&gt; of 1 and 2 becomes [1,2].
        /// </summary>
        private static IDictionary<string, string> ToIDictionaryNew<T>(T model)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();

            if (model == null || model is string)
            {
                return dict;
            }
            foreach (var property in model.GetType().GetProperties())
            {
                var val = property.GetValue(model, null);
                if (val != null)
                {
                    var typeName = val.GetType().Name;
                    var strVal = val.ToString();
                    // The test uses the runtime type name, so an enum type whose name does not
                    // contain Enum is JSON-encoded as its number.
                    if (typeName != nameof(String) && !typeName.Contains("Enum"))
                    {
                        strVal = JsonConvert.SerializeObject(val);
                    }
                    var propertyName = property.Name;
                    // Attributes are applied in the order returned. A DataFormatAttribute
                    // overrides the encoded string, and a JsonPropertyAttribute supplies the
                    // parameter name.
                    foreach (var attr in property.GetCustomAttributes(false))
                    {
                        var jsonAttr = attr as JsonPropertyAttribute;
                        if (jsonAttr != null)
                        {
                            propertyName = jsonAttr.PropertyName;
                        }
                        var formatAttr = attr as DataFormatAttribute;
                        if (formatAttr != null)
                        {
                            strVal = formatAttr.DataFormat(val);
                        }
                    }
                    // Two properties mapped to the same name make Add throw. Null properties are
                    // skipped earlier, while value types such as int are always present.
                    dict.Add(propertyName, strVal);
                }
            }
            return dict;
        }
        /// <summary>
        /// 对象转字典型
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="model"></param>
        /// <returns></returns>
        private static IDictionary<string, string> ToIDictionary<T>(T model)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();

            if (model == null || model is string)
            {
                return dict;
            }
            foreach (PropertyInfo property in model.GetType().GetProperties())
            {
                var val = property.GetValue(model, null);
                if (val != null)
                {
                    string strVal = val.ToString();
                    // Only these three array types are JSON-encoded here. Other collections such
                    // as List<long>, and values such as bool, use ToString, which gives True
                    // rather than true.
                    if (val is string[] || val is long[] || val is object[])
                    {
                        strVal = JsonConvert.SerializeObject(val);
                    }
                    var propertyName = property.Name;
                    foreach (var attr in property.GetCustomAttributes(false))
                    {
                        var jsonAttr = attr as JsonPropertyAttribute;
                        if (jsonAttr != null)
                        {
                            propertyName = jsonAttr.PropertyName;
                        }
                        var formatAttr = attr as DataFormatAttribute;
                        if (formatAttr != null)
                        {
                            strVal = formatAttr.DataFormat(val);
                        }
                    }
                    dict.Add(propertyName, strVal);
                }
            }
            return dict;
        }
    }
}
