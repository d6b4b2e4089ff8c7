namespace JSON.GTA.Shopyy.Entity
{
    /// <summary>
    /// 多规格图片：一个规格值的图片组
    /// </summary>
    public class ShopyyMutiSpecImages
    {
        /// <summary>
        /// 规格值
        /// </summary>
        public string MutiSpecValue { get; set; }

        /// <summary>
        /// 规格图片，第一张是规格图
        /// </summary>
        public ShopyyProImage[] Images { get; set; }
    }
}
