using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MS.Shopee.Sdk2.Converter
{
    /// <summary>
    /// JSON Time to DateTime 转换器
    /// </summary>
    public class DateTimeJsonConverter : JsonConverter
    {
        /// <summary>
        /// 是否能转字符
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        public override bool CanConvert(Type objectType)
        {
            // Only non-nullable DateTime matches; a DateTime? property is not handled.
            return (objectType == typeof(System.DateTime));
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
            // The token is returned as read, so the date string format used in writing is not
            // parsed back here.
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
            // The cast assumes a non-null DateTime; the time part is dropped, so 2020-01-02 13:45
            // is written as "2020-01-02".
            DateTime jsonStr = (DateTime)value;
            string text = jsonStr.ToString("yyyy-MM-dd");
            writer.WriteValue(text);

        }
    }
}
