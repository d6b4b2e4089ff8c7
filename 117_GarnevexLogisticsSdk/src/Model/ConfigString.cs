/*
 * Text config item that forwards to LogisticsConfig with null options and reports STRING as its
 * display type.
 */
using Garnevex.Logistics.Sdk.Enums;

namespace Garnevex.Logistics.Sdk.Model
{
    public class ConfigString : LogisticsConfig
    {
        /// <summary>
        /// regex defaults to null here, not the empty string the other types use, so Regularly can
        /// be null.
        /// </summary>
        public ConfigString(string displayName, string identity, ConfigTypeEnum configType = ConfigTypeEnum.物流, int? maxLenth = null, int? minLenth = null, string regex = null, bool isDisplay = true, bool isRequired = false, string tips = "") : base(displayName, identity, configType, isDisplay, isRequired, tips, null, regex)
        {
        }

        /// <summary>
        /// 配置项界面显示类型
        /// </summary>
        public override DisplayTypeEnum DisplayType => DisplayTypeEnum.STRING;

        /// <summary>
        /// 验证
        /// </summary>
        /// <returns></returns>
        public override string Validate()
        {
            // Returns the empty success string whatever Value holds.
            return "";
        }
    }
}
