using System;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace Garnevex.Logistics.Sdk.Enums
{
    /// <summary>
    /// 物流商配置展示类型
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum LpsConfigDisplayTypeEnum
    {
        /// <summary>
        /// 字符串类型
        /// </summary>
        String,

        /// <summary>
        /// 整数类型
        /// </summary>
        Int,

        /// <summary>
        /// 小数类型
        /// </summary>
        Dec,

        /// <summary>
        /// 日期类型
        /// </summary>
        Date,

        /// <summary>
        /// 选择控件类型
        /// </summary>
        Select,

        /// <summary>
        /// 地址
        /// </summary>
        Address,

        /// <summary>
        /// 链接
        /// </summary>
        Link = 7,

        /// <summary>
        /// 单选
        /// </summary>
        Radio = 9
    }
}
