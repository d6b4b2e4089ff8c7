/*
 * Deserializes a JSON string into the requested type with Newtonsoft.Json, and returns that type's
 * default (null, 0 or false) whenever parsing or conversion throws.
 */
using System;
using Newtonsoft.Json;

namespace GTA.Alitranslate.SDK
{
    /// <summary>
    /// JSON转换对象
    /// </summary>
    internal static class JsonToObject
    {
        public static T FromJSON<T>(this string input)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(input);
            }
            catch (Exception)
            {
                return default(T);
            }
        }
    }
}
