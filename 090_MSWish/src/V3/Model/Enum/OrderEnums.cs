using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MS.Wish.V3.Model.Enum
{
    /// <summary>
    /// StringEnumConverter writes each state's name as text, so renaming a member changes the text
    /// that is sent and accepted.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum OrderStatesEnum
    {
        APPROVED,
        SHIPPED,
        REFUNDED,
        REQUIRE_REVIEW
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum OrderTypeEnum
    {
        REGULAR,
        WISH_EXPRESS,
        FBW
    }

    /// <summary>
    /// The same names as OrderTypeEnum, but without FBW.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ShippingOrderTypeEnum
    {
        REGULAR,
        WISH_EXPRESS
    }
}
