namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// 物流渠道允许的最大尺寸
    /// </summary>
    public class Dimension
    {
        public double Height { get; set; }

        public double Width { get; set; }

        public double Length { get; set; }

        public string Unit { get; set; }
    }
}
