namespace JSON.GTA.Entity.AliWarehouse
{
    /// <summary>
    /// 物流承运商
    /// </summary>
    public class LogisticsCarrierModel
    {
        /// <summary>
        /// 承运商名称
        /// </summary>
        public string CourierName { get; set; }

        /// <summary>
        /// 承运商代码
        /// </summary>
        public string CourierCode { get; set; }
    }
}
