/*
 * Dangerous-goods kinds numbered 0 to 4; an unset field reads as air_embargo.
 */
namespace JSON.GTA.Choice.Entity.Enum
{
    /// <summary>
    /// 危险品类型
    /// </summary>
    public enum ChoiceDangerousType
    {
        air_embargo = 0,
        is_knife = 1,
        contain_battery = 2,
        pressure_spray = 3,
        other = 4
    }
}
