/*
 * Integer config item that forwards to LogisticsConfig with null options and reports INT as its
 * display type.
 */
using Garnevex.Logistics.Sdk.Enums;

namespace Garnevex.Logistics.Sdk.Model
{
    /// <summary>
    /// 整数类型
    /// </summary>
    public class ConfigInt : LogisticsConfig
    {
        /// <summary>
        /// The regex argument becomes Regularly. The default maxVal equals int.MaxValue.
        /// </summary>
        public ConfigInt(string displayName, string identity, ConfigTypeEnum configType = ConfigTypeEnum.物流, int maxVal = 2147483647, int minVal = 0, bool isDisplay = true, bool isRequired = false, string tips = "", string regex = "") : base(displayName, identity, configType, isDisplay, isRequired, tips, null, regex)
        {
        }

        /// <summary>
        /// 配置项界面显示类型
        /// </summary>
        public override DisplayTypeEnum DisplayType => DisplayTypeEnum.INT;

        /// <summary>
        /// 验证
        /// </summary>
        /// <returns></returns>
        public override string Validate()
        {
            // Returns the empty success string whatever Value contains, even text that is not a
            // number.
            return "";
        }
    }
}
