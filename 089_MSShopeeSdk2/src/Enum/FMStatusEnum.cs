/*
 * FM status values, written to and read from JSON by member name through the string enum
 * converter.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace MS.Shopee.Sdk2.Enum
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum FMStatusEnum
    {
        INIT,
        ORDER_CREATED,
        PICKED_UP,
        DELIVERED,
        ORDER_RECEIVED,
        CANCELING,
        CANCELED
    }
}
