using System;

namespace JSON.GTA.ERP.Entity
{
    /// <summary>
    /// Links a sub-product to its main product with identifying codes and names.
    /// </summary>
    public class SubProductRelatedIdSKUDto
    {
        /// <summary>
        /// 主产品Id
        /// </summary>
        public Guid MainProductId { get; set; }

        /// <summary>
        /// 产品Id
        /// </summary>
        public Guid ProductId { get; set; }

        /// <summary>
        /// 产品SKU
        /// </summary>
        public string ProductSku { get; set; }

        /// <summary>
        /// 产品编码
        /// </summary>
        public string ProductCode { get; set; }

        /// <summary>
        /// 97编码
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 产品URL
        /// </summary>
        public string ProductUrl { get; set; }

        /// <summary>
        /// 成本价
        /// </summary>
        [Obsolete("暂时无效，没有查询数据库")]
        public decimal CostPrice { get; set; }

        public string ProductNameEn { get; set; }
        public string ProductSourceUrl { get; set; }

        /// <summary>
        /// 子产品数量
        /// </summary>
        public int ChildProductNum { get; set; } = 1;
    }
}
