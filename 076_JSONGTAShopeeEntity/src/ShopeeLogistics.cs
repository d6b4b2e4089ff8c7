namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// 产品启用的物流渠道
    /// </summary>
    public class ShopeeLogistics
    {
        public long LogisticsId { get; set; }

        public string LogisticsName { get; set; }

        public bool IsEnabled { get; set; }

        public double? ShippingFee { get; set; }

        public long? SizeId { get; set; }

        public bool IsFree { get; set; }

        public double? EstimatedShippingFee { get; set; }
    }
}
