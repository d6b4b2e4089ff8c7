/*
 * Product state values; None comes first, so it is the default zero value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace MS.Shopee.Sdk2.Enum
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ShopeeProductStaeEnum
    {
        None,
        NORMAL,
        DELETED,
        BANNED,
        UNLIST
    }
}
