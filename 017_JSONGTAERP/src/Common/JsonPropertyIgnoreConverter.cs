/*
 * Json.NET converter whose constructor flags choose whether a member is written, read, both or
 * neither. When writing is allowed, the value is turned into a JToken and copied to the writer;
 * otherwise a JSON null is written. When reading is allowed, the token is parsed again as
 * objectType; otherwise it is skipped and null is returned.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.ERP.Common
{
    public class JsonPropertyIgnoreConverter : JsonConverter
    {
        public JsonPropertyIgnoreConverter(bool canRead, bool canWrite)
        {
            this._canRead = canRead;
            this._canWrite = canWrite;
            this.Converter = new BinaryConverter();
        }

        private JsonConverter Converter { get; set; }

        private bool _canRead { get; }

        private bool _canWrite { get; }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (_canWrite)
            {
                var jObject = JToken.FromObject(value);
                jObject.WriteTo(writer);
            }
            else
            {
                // This changes the serializer that was passed in, so its null handling stays at
                // Ignore for the rest of its use.
                serializer.NullValueHandling = NullValueHandling.Ignore;
                writer.WriteNull();
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (this._canRead)
            {
                var jObject = JToken.Load(reader);
                return JsonConvert.DeserializeObject(jObject.ToString(), objectType);
            }

            reader.Skip();
            return null;
        }

        public override bool CanConvert(Type objectType)
        {
            return true;
        }
    }
}
