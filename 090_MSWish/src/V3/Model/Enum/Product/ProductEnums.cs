/*
 * Product status, SKU status and condition values, carried in JSON as their member names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MS.Wish.V3.Model.Enum.Product
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ProductStatusEnum
    {
        ACTIVE,
        INACTIVE,
        PENDING_REVIEW,
        REJECTED
    }

    /// <summary>
    /// A SKU status is only enabled or disabled, unlike the four product statuses.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ProductSkuStatusEnum
    {
        ENABLED,
        DISABLED
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum ProductConditionEnum
    {
        NEW,
        USED,
        REFURBISHED
    }
}
