namespace JSON.GTA.Shopyy.Entity
{
    /// <summary>
    /// 店铺品牌
    /// </summary>
    public class ShopyyBrand
    {
        /// <summary>
        /// 品牌ID
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 品牌名称
        /// </summary>
        public string BaseName { get; set; }

        public string Title { get; set; }

        public string Keywords { get; set; }

        public string Descript { get; set; }
    }
}
