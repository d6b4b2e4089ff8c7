/*
 * Control kinds for showing a setting; no member has the value 8, so RADIO is 9.
 */
namespace Garnevex.Logistics.Sdk.Enums {

    /// <summary>
    /// 显示控件类型
    /// </summary>
    public enum DisplayTypeEnum : int {
        STRING = 0,
        INT = 1,
        DECIMAL = 2,
        DATETIME = 3,
        SELECT = 4,
        ADDRESS = 5,
        CHANNEL = 6,
        Link = 7,
        RADIO = 9
    }
}
