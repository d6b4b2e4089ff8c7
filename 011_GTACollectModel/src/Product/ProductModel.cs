namespace GTA.Collect.Model.Product
{
    /// <summary>
    /// 产品信息
    /// </summary>
    public class ProductModel
    {
        /// <summary>
        /// 平台类型
        /// </summary>
        public PlatFormType PlatForm { get; set; }

        /// <summary>
        /// 产品标识
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 链接
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 主图
        /// </summary>
        public string ImageUrl { get; set; }
    }
}
