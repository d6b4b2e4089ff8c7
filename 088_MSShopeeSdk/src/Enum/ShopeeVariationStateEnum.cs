using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
namespace MS.Shopee.Sdk.Enum
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ShopeeVariationStateEnum
    {
        /// <summary>
        /// None is the zero value and therefore the default, so an unset state serializes as
        /// "None".
        /// </summary>
        None,
        /// <summary>
        /// 新建
        /// </summary> 
        NORMAL,

        /// <summary>
        /// 删除
        /// </summary> 
        DELETED,
    }
}
