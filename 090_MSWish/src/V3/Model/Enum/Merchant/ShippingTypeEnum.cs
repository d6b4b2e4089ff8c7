/*
 * Shipping types that Json.NET reads and writes as member names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MS.Wish.V3.Model.Enum.Merchant
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ShippingTypeEnum
    {
        STANDARD,
        EXPRESS,
        FBW
    }
}
