namespace GTA.Collect.Model.CollectBox
{
    public interface ICollectionInfo
    {
        PlatFormType PlatFormType { get; set; }

        string Url { get; set; }
    }
    /// <summary>
    /// Raw capture of a source page. The HTML fields are parsed later into a CaptureProduct.
    /// </summary>
    public class CollectionInfo : ICollectionInfo
    {
        /// <summary>
        /// 来源平台
        /// </summary>
        public PlatFormType PlatFormType { get; set; }
        /// <summary>
        /// 来源地址
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// 采集html
        /// </summary>
        public string BaseInfoHtml { get; set; }
        /// <summary>
        /// 详细信息
        /// </summary>
        public string DetailHtml { get; set; }

        /// <summary>
        /// aliExpress
        /// </summary>
        public string ProductMobileDeteil { get; set; }
        /// <summary>
        /// 尺寸
        /// </summary>
        public string UsUrlDeteil { get; set; }
        /// <summary>
        /// sku属性
        /// </summary>
        public string SkuHtml { get; set; }
        /// <summary>
        /// 采集唯一标识
        /// </summary>
        public string ProductId { get; set; }
        /// <summary>
        /// 采集标题
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 采集图片
        /// </summary>
        public string Image { get; set; }
    
    }
}
