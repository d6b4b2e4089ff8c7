/*
 * Integer-backed kinds of configuration entry, explicitly numbered 0 through 3.
 */
namespace Garnevex.Logistics.Sdk.Enums {
    /// <summary>
    /// 配置信息类型
    /// </summary>
    public enum ConfigTypeEnum : int {
        授权 = 0,
        物流 = 1,
        打印 = 2,
        渠道 = 3
    }
}
