namespace GTA.Collect.Model.ERP.Statistics
{
    /// <summary>
    /// 采集箱商品统计响应结果
    /// </summary>
    public class ProductStatisticsRep
    {
        /// <summary>
        /// 已认领
        /// </summary>
        public int Claimed { get; set; }

        /// <summary>
        /// 未认领
        /// </summary>
        public int Unclaimed { get; set; }

        /// <summary>
        /// 全部
        /// </summary>
        public int All { get; set; }
    }
}
