namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// 物流渠道允许的重量范围
    /// </summary>
    public class WeightInfo
    {
        public double MaxWeight { get; set; }

        public double MinWeight { get; set; }
    }
}
