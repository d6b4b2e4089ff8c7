namespace GTA.Collect.Model.ERP
{
    using System.Collections.Generic;

    /// <summary>
    /// 采集箱产品响应结果实体
    /// </summary>
    public class CollectionBoxProductsRep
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
        /// 商品的唯一标识
        /// </summary>
        public string ProductIdentity { get; set; }

        /// <summary>
        /// 图片链接
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// 商品是否已经转换过
        /// </summary>
        public bool IsImport { get; set; }

        /// <summary>
        /// 商品批发最高价格
        /// </summary>
        public decimal MaxPrice { get; set; }

        /// <summary>
        /// 商品批发最低价格
        /// </summary>
        public decimal MinPrice { get; set; }

        /// <summary>
        /// 商品益发平台类型
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateTime { get; set; }

        /// <summary>
        /// 商品编码Sku
        /// </summary>
        public string SkuCode { get; set; }

        /// <summary>
        /// 商品属性
        /// </summary>
        public string AttributeDescription { get; set; }

        /// <summary>
        /// erp店铺Id集合
        /// </summary>
        public List<int> ShopId { get; set; }

        /// <summary>
        /// 平台集合
        /// </summary>
        public List<string> PlatformTypes { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 颜色
        /// </summary>
        public string Color { get; set; }

        /// <summary>
        /// 类目名称
        /// </summary>
        public string CategoryName { get; set; }
    }
}
