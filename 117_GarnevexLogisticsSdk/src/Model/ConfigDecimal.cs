/*
 * Decimal config item that forwards to LogisticsConfig with null options and reports DECIMAL as
 * its display type.
 */
using Garnevex.Logistics.Sdk.Enums;

namespace Garnevex.Logistics.Sdk.Model
{
    public class ConfigDecimal : LogisticsConfig
    {
        /// <summary>
        /// The regex argument becomes Regularly. No value or display position is forwarded, so the
        /// base defaults of null and BasicSet apply.
        /// </summary>
        public ConfigDecimal(string displayName, string identity, ConfigTypeEnum configType = ConfigTypeEnum.物流, decimal maxVal = 99999, decimal minVal = 0.01M, bool isDisplay = true, bool isRequired = false, string tips = "", string regex = "") : base(displayName, identity, configType, isDisplay, isRequired, tips, null, regex)
        {
        }

        /// <summary>
        /// 配置项界面显示类型
        /// </summary>
        public override DisplayTypeEnum DisplayType => DisplayTypeEnum.DECIMAL;

        /// <summary>
        /// 验证
        /// </summary>
        /// <returns></returns>
        public override string Validate()
        {
            // The empty string signals success under the base contract.
            return "";
        }
    }
}
