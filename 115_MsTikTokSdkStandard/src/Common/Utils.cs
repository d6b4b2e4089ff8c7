using Ms.TikTok.Sdk.Model.Attributes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Ms.TikTok.Sdk.Standard.Common
{
    /// <summary>
    /// Turns request objects into query parameters and bodies, and answers into objects.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// One entry per property that has a value, keyed by its JsonProperty name. A value is
        /// written by its DataFormatAttribute if it has one, else as its JSON value without quotes.
        /// A string request (string.Empty) carries no parameters.
        /// </summary>
        public static IDictionary<string, string> FormatParameters(object request)
        {
            var dict = new Dictionary<string, string>();
            if (request == null || request is string) return dict;
            foreach (var property in request.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var value = property.GetValue(request, null);
                if (value == null) continue;
                var name = property.GetCustomAttribute<JsonPropertyAttribute>()?.PropertyName ?? property.Name;
                var format = property.GetCustomAttribute<DataFormatAttribute>();
                dict[name] = format != null ? format.DataFormat(value) : JsonConvert.SerializeObject(value).Trim('"');
            }
            return dict;
        }

        /// <summary>
        /// key=value pairs joined by &amp;, with the values escaped.
        /// </summary>
        public static string FormatQueryString(IDictionary<string, string> parameters)
        {
            return string.Join("&", parameters.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value ?? string.Empty)));
        }

        public static string Serialize(object obj, bool ignoreNull = false)
        {
            return JsonConvert.SerializeObject(obj, new JsonSerializerSettings
            {
                NullValueHandling = ignoreNull ? NullValueHandling.Ignore : NullValueHandling.Include
            });
        }

        /// <summary>
        /// An empty answer (no response at all) gives the default value.
        /// </summary>
        public static T Deserialize<T>(string json)
        {
            return string.IsNullOrWhiteSpace(json) ? default(T) : JsonConvert.DeserializeObject<T>(json);
        }
    }
}
