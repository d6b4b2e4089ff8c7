using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Garnevex.Logistics.Sdk.Enums
{
    /// <summary>
    /// 配置输入模式
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum LpsConfigInputModeEnum
    {
        /// <summary>
        /// 文本框
        /// </summary>
        Input,

        /// <summary>
        /// 文本（可复制，但不可编辑）
        /// </summary>
        Readonly
    }
}
