/*
 * Abstract base for one configuration item shown in a settings form. The constructor stores the
 * label, identity, config type, display and required flags, regex text (Regularly), tips, option
 * list and initial value. Each subclass fixes DisplayType and supplies Validate. DisplayPosition
 * is written by Json.NET as the enum member's name rather than its number.
 */
using Garnevex.Logistics.Sdk.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using Garnevex.Logistics.Sdk.Model;

namespace Garnevex.Logistics.Sdk
{
    /// <summary>
    /// 物流配置项
    /// </summary>
    public abstract class LogisticsConfig
    {
        /// <summary>
        /// Options keeps the caller's list reference, so later changes to that list show through.
        /// Tips, Options and Identity cannot be changed after construction.
        /// </summary>
        public LogisticsConfig(string displayName, string identity, ConfigTypeEnum configType = ConfigTypeEnum.物流, bool isDisplay = true, bool isRequired = false, string tips = "", List<SelectOption> options = null, string regularly = "", string value = null, DisplayPositionEnum position = DisplayPositionEnum.BasicSet)
        {
            this.DisplayName = displayName;
            this.Identity = identity;
            this.ConfigType = configType;
            this.IsDispaly = isDisplay;
            this.IsRequired = isRequired;
            this.Regularly = regularly;
            this.Tips = tips;
            this.Options = options;
            this.Value = value;
            this.DisplayPosition = position;
        }

        public string ConfigName { get; }

        public ConfigTypeEnum ConfigType { get; }

        public string DisplayName { get; }

        public abstract DisplayTypeEnum DisplayType { get; }

        public string Identity { get; }

        public bool IsDispaly { get; set; }

        public bool IsRequired { get; set; }

        public string Regularly { get; set; }

        public string Tips { get; }

        /// <summary>
        /// 可选项配置
        /// </summary>
        public List<SelectOption> Options { get; }

        public string Value { get; set; }

        /// <summary>
        /// Left at the enum's default by this constructor; ConfigHyperlink assigns it explicitly.
        /// </summary>
        public LpsConfigInputModeEnum InputMode { get; set; }

        /// <summary>
        /// 配置显示位置
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public DisplayPositionEnum DisplayPosition { get; set; }

        /// <summary>
        /// 验证结果(返回空字符串表示验证成功)
        /// </summary>
        /// <returns></returns>
        public abstract string Validate();
    }
}
