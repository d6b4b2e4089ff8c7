/*
 * Date-time config item that forwards its arguments to LogisticsConfig with null options and
 * reports DATETIME as its display type.
 */
using Garnevex.Logistics.Sdk.Enums;

namespace Garnevex.Logistics.Sdk.Model
{
    /// <summary>
    /// 时间选项类
    /// </summary>
    public class ConfigDateTime : LogisticsConfig
    {
        /// <summary>
        /// The regex argument becomes the base Regularly property. No initial value is forwarded,
        /// so Value starts null.
        /// </summary>
        public ConfigDateTime(string displayName, string identity, ConfigTypeEnum configType = ConfigTypeEnum.物流, bool isDisplay = true, bool isRequired = false, string tips = "", string regex = "") : base(displayName, identity, configType, isDisplay, isRequired, tips, null, regex)
        {
        }

        /// <summary>
        /// 配置项界面显示类型
        /// </summary>
        public override DisplayTypeEnum DisplayType => DisplayTypeEnum.DATETIME;

        /// <summary>
        /// 验证
        /// </summary>
        /// <returns></returns>
        public override string Validate()
        {
            // The empty string means the item passed validation.
            return "";
        }
    }
}
