/*
 * Status values carried in JSON as their member names, from INIT through to CANCELED.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MS.Shopee.Sdk.Enum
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
