/*
 * Attribute value data types, which the JSON converter reads and writes by member name, not
 * integer.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace MS.Shopee.Sdk2.Enum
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
