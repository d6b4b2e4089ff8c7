/*
 * Attribute input kinds, serialized to JSON as their member names rather than numbers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace MS.Shopee.Sdk2.Enum
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AttributeInputTypeEnum
    {
        DROP_DOWN,
        TEXT_FILED,
        COMBO_BOX
    }
}
