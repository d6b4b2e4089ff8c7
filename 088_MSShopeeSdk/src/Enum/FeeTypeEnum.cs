/*
 * Fee type values, converted to and from JSON as their member names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MS.Shopee.Sdk.Enum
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
