using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace Garnevex.Logistics.Sdk.Enums
{
    /// <summary>
    /// 物流商配置分组
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum LpsConfigGroupEnum
    {
        /// <summary>
        /// 授权
        /// </summary>
        Authorization,

        /// <summary>
        /// 提交
        /// </summary>
        Submit,

        /// <summary>
        /// 打印
        /// </summary>
        Print,
    }
}
