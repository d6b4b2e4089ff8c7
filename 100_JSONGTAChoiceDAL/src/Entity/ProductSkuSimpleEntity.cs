using EntityE = JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.DAL.Entity
{
    /// <summary>
    /// Flat view combining product-level and SKU-level fields. The audit and sale flags are plain
    /// bools, so a false value cannot be told apart from an unset one.
    /// </summary>
    public class ProductSkuSimpleEntity
    {
        /// <summary>
        /// 产品Id
        /// </summary>
        public long ProductId { get; set; }
        /// <summary>
        /// Sku Id
        /// </summary>
        public long SkuId { get; set; }

        /// <summary>
        /// sku 审核状态
        /// </summary>
        public bool SkuAudit { get; set; }

        /// <summary>
        /// 产品审核状态
        /// </summary>
        public bool ProductAudit { get; set; }
        /// <summary>
        /// Sku 编码
        /// </summary>
        public string SkuCode { get; set; }
        /// <summary>
        /// Sku 说明
        /// </summary>
        public string Variation { get; set; }
        /// <summary>
        /// Sku 销售状态
        /// </summary>
        public bool SkuSaleStatus { get; set; }
        /// <summary>
        /// 获取或设置产品的状态。
        /// </summary>
        public EntityE.ChoiceOnlineState ProductStatus { get; set; }
        /// <summary>
        /// 标题
        /// </summary>
        public string ProductTitle { get; set; }
        /// <summary>
        /// 图片
        /// </summary>
        public string ProductImg { get; set; }
        /// <summary>
        /// sku图片
        /// </summary>
        public string SkuImg { get; set; }
    }
}
