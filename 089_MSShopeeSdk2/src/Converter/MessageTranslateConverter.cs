using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MS.Shopee.Sdk2.Converter
{
    /// <summary>
    /// 消息翻译转换器
    /// </summary>
    public class MessageTranslateConverter : JsonConverter
    {
        /// <summary>
        /// 是否能转字符
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        public override bool CanConvert(Type objectType)
        {
            // Applies to every string property it is attached to or registered for.
            return (objectType == typeof(string));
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
            // Reading is plain deserialization; translation happens only when writing.
            return serializer.Deserialize(reader, objectType);
        }
        /// <summary>
        /// 对象转json
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="value"></param>
        /// <param name="serializer"></param>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // A null value is passed on as null to the translator.
            string jsonStr = MessageTranslator.Translate(value?.ToString());
            writer.WriteValue(jsonStr);
        }
    }
}
