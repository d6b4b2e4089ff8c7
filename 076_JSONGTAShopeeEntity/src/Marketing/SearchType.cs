using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Shopee.Entity.Marketing
{
    /// <summary>
    /// 搜索类型
    /// </summary>
    public enum SearchType
    {
        /// <summary>
        /// 模糊查询
        /// </summary>
        [Display(Name ="模糊搜索")]vague,

        /// <summary>
        /// 产品ID
        /// </summary>
        [Display(Name ="产品ID")]ProductId,

        /// <summary>
        /// 标题搜索
        /// </summary>
        [Display(Name ="标题")]Title,

        /// <summary>
        /// 商家编码
        /// </summary>
        [Display(Name ="商家编码")]ProductSku,
        // The names the marketing pages use.
        All = vague,
        全文搜索 = vague,
        ID = ProductId,
        产品ID = ProductId,
        ProductName = Title,
        平台产品名称 = Title,
        SKU = ProductSku
    }
}
