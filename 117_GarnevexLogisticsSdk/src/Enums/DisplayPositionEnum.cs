/*
 * Screen positions for a setting; Json.NET writes them by member name, such as "PrintSet", rather
 * than by number.
 */
namespace Garnevex.Logistics.Sdk.Enums {
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    /// <summary>
    /// 界面显示位置
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum DisplayPositionEnum : int {
        BasicSet = 0,
        PrintSet = 1,
        PickupOrReturn = 2
    }
}
