/*
 * Attribute value types, written to and read from JSON as member names rather than numbers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MS.Shopee.Sdk.Enum
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AttributeTypeEnum
    {
        INT_TYPE,
        STRING_TYPE,
        ENUM_TYPE,
        FLOAT_TYPE,
        DATE_TYPE,
        TIMESTAMP_TYPE
    }
}
