/*
 * Fee type values, exchanged in JSON as member names such as CUSTOM_PRICE rather than numbers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace MS.Shopee.Sdk2.Enum
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum FeeTypeEnum
    {
        SIZE_SELECTION,
        SIZE_INPUT,
        FIXED_DEFAULT_PRICE,
        CUSTOM_PRICE
    }
}
