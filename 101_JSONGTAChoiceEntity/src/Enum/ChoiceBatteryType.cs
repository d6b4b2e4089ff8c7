namespace JSON.GTA.Choice.Entity.Enum
{
    /// <summary>
    /// 对应商品的内电类型
    /// </summary>
    public enum ChoiceBatteryType : byte
    {
        /// <summary>
        /// 不带电
        /// </summary>
        NoBattery =1,

        /// <summary>
        /// 内置电池
        /// </summary>
        Battery = 2,

        /// <summary>
        /// 外置电池
        /// </summary>
        ExternalBattery = 3
    }
}
