/*
 * Language type with only a None member, serialized to JSON by name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace MS.Shopee.Sdk2.Enum
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum LanguageTypeEnum
    {
        None
    }
}
