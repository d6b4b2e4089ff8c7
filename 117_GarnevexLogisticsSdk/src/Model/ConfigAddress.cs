/*
 * Address-list config item that passes its arguments on to LogisticsConfig and reports ADDRESS as
 * its display type. It keeps a read-only FixedAddress flag, and isRequired defaults to true here.
 */
using Garnevex.Logistics.Sdk.Enums;

namespace Garnevex.Logistics.Sdk.Model
{
    /// <summary>
    /// 地址列表选项
    /// </summary>
    public class ConfigAddress : LogisticsConfig
    {
        /// <summary>
        /// 是否启用英文地址
        /// </summary>
        public ConfigAddress(string displayName, string identity, bool isEnAddress = false, ConfigTypeEnum configType = ConfigTypeEnum.物流, bool isDisplay = true, bool isRequired = true, string tips = "", bool fixedAddress = false) : base(displayName, identity, configType, isDisplay, isRequired, tips)
        {
            FixedAddress = fixedAddress;
        }

        /// <summary>
        /// 是否固定地址
        /// </summary>
        public bool FixedAddress { get; }

        /// <summary>
        /// 显示类型
        /// </summary>
        public override DisplayTypeEnum DisplayType => DisplayTypeEnum.ADDRESS;

        /// <summary>
        /// Returns the empty string, which the base contract treats as passing, whatever Value
        /// holds.
        /// </summary>
        public override string Validate()
        {
            return "";
        }
    }
}
