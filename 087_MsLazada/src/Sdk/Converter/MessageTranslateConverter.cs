/*
 * A Json.NET converter that applies only to string members. Reading sends the token's text through
 * translation. Writing emits the value unchanged, so serializing again does not undo the
 * translation.
 */
using Ms.Lazada.Sdk.Common;
using Newtonsoft.Json;
using System;

namespace Ms.Lazada.Sdk.Converter
{
    /// <summary>
    /// 消息翻译转换器: a message read from JSON passes through MessageTranslator.Translate.
    /// </summary>
    public class MessageTranslateConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(string) == objectType;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A non-string token, such as a number, is turned into text with ToString first; a
            // null token passes on as null.
            return MessageTranslator.Translate(reader.Value?.ToString());
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(value);
        }
    }
}
