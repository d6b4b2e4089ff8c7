using Lazop.Api.Util;
using Ms.Lazada.Sdk.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;

namespace Ms.Lazada
{
    /// <summary>
    /// 请求连接: turns request objects into parameter dictionaries and sends the signed
    /// dictionaries. Values go out as invariant text, the same text the signature covers.
    /// </summary>
    public static class connection
    {
        /// <summary>
        /// Every public property that holds a value, under its own name; null ones are left out.
        /// </summary>
        public static Dictionary<string, object> ToIDictionary(object obj)
        {
            var dict = new Dictionary<string, object>();
            foreach (var property in obj.GetType().GetProperties())
            {
                var value = property.GetValue(obj, null);
                if (value != null)
                {
                    dict.Add(property.Name, value);
                }
            }
            return dict;
        }

        public static string Get(string url, IDictionary<string, object> parameters)
        {
            return HttpHelper.Get(url, ToText(parameters));
        }

        public static string Post(string url, IDictionary<string, object> parameters)
        {
            return HttpHelper.Post(url, ToText(parameters));
        }

        /// <summary>
        /// Posts as multipart/form-data: byte[] values as files named after their key, the rest as
        /// text fields.
        /// </summary>
        public static string MultipartFormDataPost(string url, Dictionary<string, object> parameters)
        {
            var files = parameters.Where(p => p.Value is byte[]).ToDictionary(p => p.Key, p => new FileItem(p.Key, (byte[])p.Value));
            var texts = ToText(parameters.Where(p => !(p.Value is byte[])).ToDictionary(p => p.Key, p => p.Value));
            return WebUtils.DoPost(url, texts, files);
        }

        /// <summary>
        /// 读取图片字节: a local path or a web address.
        /// </summary>
        public static byte[] GetImageBys(string path)
        {
            using (var client = new WebClient())
            {
                return client.DownloadData(path);
            }
        }

        internal static Dictionary<string, string> ToText<T>(IDictionary<string, T> parameters)
        {
            return parameters.ToDictionary(p => p.Key, p => p.Value == null ? null : Convert.ToString(p.Value, CultureInfo.InvariantCulture));
        }
    }
}
