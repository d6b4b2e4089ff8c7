/*
 * Variation state; the leading None member is the value a field takes when it is left unset.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace MS.Shopee.Sdk2.Enum
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ShopeeVariationStateEnum
    {
        None,
        NORMAL,
        DELETED
    }
}
