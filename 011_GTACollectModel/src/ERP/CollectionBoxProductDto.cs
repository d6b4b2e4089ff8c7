namespace GTA.Collect.Model.ERP
{
    using System;

    /// <summary>
    /// Stored row of a collection-box product. ShopIds and PlatformTypes are comma-separated
    /// strings. MappingToRep splits them into lists, parsing each shop id as an int and each
    /// platform entry as an ErpPlatformType name. Content and Color are read from Remark as JSON.
    /// </summary>
    public class CollectionBoxProductDto
    {
        /// <summary>
        /// 采集箱Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 用户Id
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// 商品标题
        /// </summary>
        public string ProductTitle { get; set; }

        /// <summary>
        /// 商品链接
        /// </summary>
        public string ProductUrl { get; set; }

        /// <summary>
        /// 图片链接
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// 商品的唯一标识
        /// </summary>
        public string ProductIdentity { get; set; }

        /// <summary>
        /// 商品批发最高价格
        /// </summary>
        public decimal MaxPrice { get; set; }

        /// <summary>
        /// 商品批发最低价格
        /// </summary>
        public decimal MinPrice { get; set; }

        /// <summary>
        /// 商品是否已经转换过
        /// </summary>
        public bool IsImport { get; set; }

        /// <summary>
        /// 商品益发平台类型
        /// </summary>
        public PlatFormType Source { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 商品编码Sku
        /// </summary>
        public string SkuCode { get; set; }

        /// <summary>
        /// 商品属性
        /// </summary>
        public string AttributeDescription { get; set; }

        /// <summary>
        /// 店铺Id集合，以逗号分隔
        /// </summary>
        public string ShopIds { get; set; }

        /// <summary>
        /// 平台集合，以逗号分隔
        /// </summary>
        public string PlatformTypes { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 类目名称
        /// </summary>
        public string CategoryName { get; set; }
    }
}
