/*
 * A Newtonsoft.Json converter that writes any value as its ToString() text inside a JSON string,
 * so the number 42 becomes "42" and null stays null. Reading is passed straight to the serializer.
 */
using Newtonsoft.Json;
using System;

namespace Ms.TikTok.Sdk.Standard.Converter
{
    public class StringJsonConverter : JsonConverter
    {
        /// <summary>
        /// Accepts every type, so it applies wherever it is attached.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return true;
        }
        public override object ReadJson(JsonReader reader, Type objectType,
                object existingValue, JsonSerializer serializer)
        {
            return serializer.Deserialize(reader, objectType);
        }
        public override void WriteJson(JsonWriter writer, object value,
                JsonSerializer serializer)
        {
            serializer.Serialize(writer, value != null ? value.ToString() : null);
        }
    }
}
