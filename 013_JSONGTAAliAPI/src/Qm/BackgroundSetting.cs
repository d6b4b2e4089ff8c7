/*
 * Read positions for one account: the last order, product and logistics message Ids, keyed by
 * ShopId.
 */
namespace JSON.GTA.Ali.API.Qm
{
    /// <summary>
    /// 后台设置实体类
    /// </summary>
    public class BackgroundSetting
    {
        public int ShopId { get; set; }
        public int OrderMessageId { get; set; }
        public int ProductMessageId { get; set; }
        public int LogisticsMessageId { get; set; }
    }
}
