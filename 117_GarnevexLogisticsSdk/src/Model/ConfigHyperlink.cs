/*
 * Link config item whose config type defaults to 授权. It forwards an initial value to the base,
 * sets InputMode and reports Link as its display type.
 */
using Garnevex.Logistics.Sdk.Enums;

namespace Garnevex.Logistics.Sdk.Model
{
    /// <summary>
    /// 超链接
    /// </summary>
    public class ConfigHyperlink : LogisticsConfig
    {
        /// <summary>
        /// Passes null options and an empty Regularly. InputMode falls back to Input when not
        /// given.
        /// </summary>
        public ConfigHyperlink(string displayName, string identity, ConfigTypeEnum configType = ConfigTypeEnum.授权, bool isDisplay = true, bool isRequired = false, string tips = "", string value = null, LpsConfigInputModeEnum inputMode = LpsConfigInputModeEnum.Input) : base(displayName, identity, configType, isDisplay, isRequired, tips, null, "", value)
        {
            this.InputMode = inputMode;
        }

        public override DisplayTypeEnum DisplayType => DisplayTypeEnum.Link;

        public override string Validate()
        {
            // Returns null, not the empty string that the other config types return.
            return null;
        }
    }
}
