using System;

namespace GTA.Collect.Model.CollectBox
{
    /// <summary>
    /// 产品列表
    /// </summary>
    [Serializable]
    public class ProductListInfo
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        /// <summary>
        /// 产品标题
        /// </summary>
        public string ProductTitle { get; set; }
        /// <summary>
        /// 产品链接
        /// </summary>
        public string ProductUrl { get; set; }
        /// <summary>
        /// 商品状态
        /// </summary>
        public string State { get; set; }
        /// <summary>
        /// 产品标识
        /// </summary>
        public string ProductIdentity { get; set; }
        /// <summary>
        /// 产品图片
        /// </summary>
        public string ImageUrl { get; set; }
        /// <summary>
        /// 是否已发布
        /// </summary>
        public bool IsImport { get; set; }
        /// <summary>
        /// 最大价格
        /// </summary>
        public decimal MaxPrice { get; set; }
        /// <summary>
        /// 最小价格
        /// </summary>
        public decimal MinPrice { get; set; }
        /// <summary>
        /// 平台来源
        /// </summary>
        public PlatFormType Source { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 商家sku货号
        /// </summary>
        public string SkuCode { get; set; }
        /// <summary>
        /// sku属性描述[{"I1029×2488":"新品爆款"}]
        /// </summary>
        public string AttributeDescription { get; set; }
        public string CategoryName { get; set; }
    }

    /// <summary>
    /// Extends the list row with the full detail payload. Keep DetailJson out of list queries to
    /// keep them light.
    /// </summary>
    public class ProductInfo : ProductListInfo
    {

        public string DetailJson { get; set; }
    }
}
