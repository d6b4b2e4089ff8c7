/*
 * Lets any JSON string be deserialized with input.FromJSON<T>().
 */
using Newtonsoft.Json;
using System;

namespace JSON.GTA.IM.SDK
{
    internal static class JsonToObject
    {
        /// <summary>
        /// Json字符串 转 对象 
        /// </summary>
        /// <param name="input"> Json字符串 </param>
        public static T FromJSON<T>(this string input)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(input);
            }
            catch (Exception)
            {
                // Any deserialization error, including null input, yields default(T) instead of an
                // exception.
                return default(T);
            }
        }
    }
}
