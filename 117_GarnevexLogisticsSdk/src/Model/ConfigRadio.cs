using Garnevex.Logistics.Sdk.Enums;

namespace Garnevex.Logistics.Sdk.Model
{
    public partial class ConfigRadio : LogisticsConfig
    {
        /// <summary>
        /// 配置项界面显示类型
        /// </summary>
        public override DisplayTypeEnum DisplayType => DisplayTypeEnum.RADIO;

        /// <summary>
        /// 验证
        /// </summary>
        /// <returns></returns>
        public override string Validate()
        {
            // Always reports success, whatever the selected value.
            return "";
        }
    }
}
