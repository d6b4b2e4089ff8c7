/*
 * Bit flags that combine by OR, e.g. InCludeBattery | Cosmetic is 5.
 */
using System;

namespace JSON.GTA.ERP.Enum
{
    /// <summary>
    /// 旧包裹属性（含电、液体、化妆品）
    /// </summary>
    [Flags]
    public enum ChannelLogisticsProEnum
    {
        None = 0,
        InCludeBattery = 1,
        Lquid = 2,
        Cosmetic = 4
    }
}
