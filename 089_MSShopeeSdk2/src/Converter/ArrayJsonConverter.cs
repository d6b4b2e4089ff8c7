using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;

namespace MS.Shopee.Sdk2.Converter
{
    /// <summary>
    /// 数组转json字符串
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ArrayJsonConverter<T> : JsonConverter
    {
        /// <summary>
        /// 是否能转字符
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        public override bool CanConvert(Type objectType)
        {
            // Matches only arrays of exactly T; lists or other collections of T are not handled.
            return (objectType == typeof(T[]));
        }
        /// <summary>
        /// json转对象
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="objectType"></param>
        /// <param name="existingValue"></param>
        /// <param name="serializer"></param>
        /// <returns></returns>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Reading returns the raw token value, so a comma-joined string comes back as a
            // string, not as T[].
            return reader.Value;
        }
        /// <summary>
        /// 对象转json
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="value"></param>
        /// <param name="serializer"></param>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            T[] jsonStr = value as T[];
            // An empty array is written as an empty string, and a null array as null.
            if (jsonStr != null && jsonStr.Length > 0)
            {
                // Example: an int array of 1, 2, 3 is written as the single string "1,2,3".
                string text = string.Join(",", jsonStr);
                writer.WriteValue(text);
            }
            else
            {
                writer.WriteValue(jsonStr != null ? string.Empty : null);
            }
        }
    }
    
}
