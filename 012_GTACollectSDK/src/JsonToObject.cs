/*
 * Deserializes text into T with Newtonsoft. It returns default(T), which is null for reference
 * types, instead of throwing when the text does not fit.
 */
using Newtonsoft.Json;
using System;

namespace GTA.Collect.SDK
{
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
