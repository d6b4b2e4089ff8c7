namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// 全球产品发布到某个站点店铺的结果
    /// </summary>
    public class CnscProductPublishedResult
    {
        public long ShopId { get; set; }

        public string ShopRegion { get; set; }

        public long ItemId { get; set; }

        public int ItemStatus { get; set; }

        /// <summary>
        /// Why the push to this site failed.
        /// </summary>
        public string Message { get; set; }
    }
}
