/*
 * Writes any IEnumerable<TItem> as one comma-joined string, so 1, 2 and 3 become 1,2,3; null
 * writes null and an empty sequence writes an empty string.
 */
using Ms.Lazada.Sdk.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Ms.Lazada.Sdk.Converter
{
    /// <summary>
    /// 数组转换器
    /// </summary>
    public class ArrayConverter<TItem> : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Matches any type assignable to IEnumerable<TItem>, such as arrays and lists of
            // TItem.
            return typeof(IEnumerable<TItem>).IsAssignableFrom(objectType);
        }
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
           // Expects a JSON array on input; it does not split the comma text that WriteJson
           // produces.
           return serializer.Deserialize<IEnumerable<TItem>>(reader);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // A null value writes null and an empty value writes an empty string.
            if (value is IEnumerable<TItem> vals && vals.Any())
            {
                string result = string.Empty;
                foreach (var item in vals)
                {
                    // Each item uses ToString, so the item's own formatting decides the text.
                    result += item.ToString() + ",";
                }
                writer.WriteValue(result.TrimEnd(','));
            }
            else if (value == null)
            {
                writer.WriteNull();
            }
            else
            {
                writer.WriteValue(string.Empty);
            }
        }
    }
}
