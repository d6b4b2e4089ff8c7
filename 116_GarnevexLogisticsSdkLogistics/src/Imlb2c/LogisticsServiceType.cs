using Garnevex.Logistics.Sdk.Enums;

namespace Garnevex.Logistics.Sdk.Logistics.Imlb2c
{
    /// <summary>
    /// 艾姆勒系统上的服务类型，值即对应物流公司的枚举值
    /// </summary>
    internal enum LogisticsServiceType
    {
        /// <summary>
        /// DDY：按明细申报价值与海关编码
        /// </summary>
        DDY = LogisticsCompanyEnum.DDY
    }
}
