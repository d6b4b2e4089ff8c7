namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// 物流渠道的标准尺寸
    /// </summary>
    public class SizeInfo
    {
        public long SizeId { get; set; }

        public string Name { get; set; }

        public double DefaultPrice { get; set; }
    }
}
