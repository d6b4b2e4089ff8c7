/*
 * On write, replaces every value of a Dictionary<string, string> with MessageTranslator's
 * translation and then serializes it; reading is left to the serializer.
 */
using Ms.Lazada.Sdk.Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ms.Lazada.Sdk.Converter
{
    /// <summary>
    /// 字典翻译转换器
    /// </summary>
    public class DictionaryTranslateConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(Dictionary<string, string>) == objectType;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return serializer.Deserialize(reader, objectType);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is Dictionary<string, string> vals)
            {

                // The values are changed in place, so the object keeps the translated text after
                // serialization. The keys are copied first so the loop does not enumerate the
                // collection it modifies.
                foreach (var key in vals.Keys.ToArray())
                {
                    vals[key] = MessageTranslator.Translate(vals[key]?.ToString());
                }
                serializer.Serialize(writer, vals);
            }
            else
            {
                serializer.Serialize(writer, value);
            }
        }
    }
}
