namespace JSON.GTA.ERP.Entity
{
    /// <summary>
    /// 老合并拆分记录：原订单信息加来源订单Id
    /// </summary>
    public class OrderMergeRecordDto : OrderInfoDto
    {
        /// <summary>
        /// 来源订单Id
        /// </summary>
        public int SiOrderId { get; set; }
    }
}
