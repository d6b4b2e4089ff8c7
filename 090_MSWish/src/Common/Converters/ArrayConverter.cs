/*
 * Joins and splits each element through the serializer, so T's own converters decide the text of
 * every item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MS.Wish.Common.Converters
{
    /// <summary>
    /// Writes a list as one comma-separated string (e.g. "APPROVED,SHIPPED"), the form the API
    /// takes for multi-valued query parameters, and reads it back.
    /// </summary>
    public class ArrayConverter<T> : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(IEnumerable<T>).IsAssignableFrom(objectType);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Each item becomes a token and then plain text, so a string item is written without
            // quotes.
            var items = ((IEnumerable<T>)value).Select(i => JToken.FromObject(i, serializer).ToString());
            writer.WriteValue(string.Join(",", items));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Any token that is not a string, null included, yields null instead of an empty list.
            var text = reader.Value as string;
            if (text == null)
            {
                return null;
            }
            // Empty pieces are dropped: "A,,B" gives two items and "" gives an empty list.
            var items = text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => new JValue(s).ToObject<T>(serializer)).ToList();
            // An array type gets T[]; every other type gets List<T>.
            return objectType.IsArray ? (object)items.ToArray() : items;
        }
    }
}
