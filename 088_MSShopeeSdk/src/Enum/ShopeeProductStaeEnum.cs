using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
namespace MS.Shopee.Sdk.Enum
{
    /// <summary>
    /// None is the default value, and the other members are written to JSON by name and must match
    /// the API's states.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ShopeeProductStaeEnum
    {
        None,
        /// <summary>
        /// 新建
        /// </summary> 
        NORMAL,

        /// <summary>
        /// 删除
        /// </summary> 
        DELETED,

        /// <summary>
        /// 禁用
        /// </summary> 
        BANNED,

        /// <summary>
        /// 下架
        /// </summary> 
        UNLIST,
    }
}
