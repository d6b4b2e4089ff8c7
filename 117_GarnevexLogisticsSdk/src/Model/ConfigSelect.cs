/*
 * Drop-down config item whose option list is a required argument. The list is stored by reference
 * as the base Options.
 */
using System.Collections.Generic;
using Garnevex.Logistics.Sdk.Enums;

namespace Garnevex.Logistics.Sdk.Model
{
    public partial class ConfigSelect : LogisticsConfig
    {
        /// <summary>
        /// Same argument layout as ConfigRadio. Only DisplayType differs, reporting SELECT instead
        /// of RADIO.
        /// </summary>
        public ConfigSelect(string displayName, string identity, List<SelectOption> options, ConfigTypeEnum configType = ConfigTypeEnum.物流, bool isDisplay = true, bool isRequired = false, string tips = "", string regex = "") : base(displayName, identity, configType, isDisplay, isRequired, tips, options, regex)
        {
        }

        /// <summary>
        /// 配置项界面显示类型
        /// </summary>
        public override DisplayTypeEnum DisplayType => DisplayTypeEnum.SELECT;

        /// <summary>
        /// 验证
        /// </summary>
        /// <returns></returns>
        public override string Validate()
        {
            // The empty string means success under the base contract.
            return "";
        }
    }
}
