using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
namespace MS.Shopee.Sdk.Enum
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ShopeeProductTypeEnum
    {
        /// <summary>
        /// None is the zero value and therefore the default, so an unset field serializes as
        /// "None".
        /// </summary>
        None,
        /// <summary>
        /// 新品
        /// </summary> 
        NEW,

        /// <summary>
        /// 二手
        /// </summary> 
        USED,
    }
}
