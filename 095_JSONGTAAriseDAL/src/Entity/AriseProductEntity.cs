using JSON.GTA.Arise.Entity;
using JSON.GTA.BasicLibrary;
using System;

namespace JSON.GTA.Arise.DAL.Entity
{

    /// <summary>
    /// Ariel产品简单实体
    /// </summary>
    class AriseProductSimplyEntity
    {
        /// <summary>
        /// ProductStatus
        /// </summary>
        public ProductOnlineStatus? ProductStatus { get; set; }
        /// <summary>
        /// LocalId
        /// </summary>
        public int ProLocalId { get; set; }
        /// <summary>
        /// 产品ID
        /// </summary>
        public long? ProductId { get; set; }
        /// <summary>
        /// 分类ID
        /// </summary>
        public long CategoryId { get; set; }

        /// <summary>
        /// 分类名称
        /// </summary>
        public string CategoryName { get; set; }

        /// <summary>
        /// 当前所有SKU总共库存
        /// </summary>
        public long SkuTotalStock { get; set; }
        /// <summary>
        /// 速卖通建立时间(没上传) null
        /// </summary>
        public DateTime? GmtCreate { get; set; }
        /// <summary>
        /// 速卖通修改时间(没上传) null
        /// </summary>
        public DateTime? GmtModified { get; set; }

        /// <summary>
        /// 建立时间
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// 最近编辑时间
        /// </summary>
        public DateTime UpdateTime { get; set; }
        /// <summary>
        /// 货号
        /// </summary>
        public string Model { get; set; }
        /// <summary>
        /// 产品标识
        /// </summary>
        public string ProductIdentity { get; set; }
        /// <summary>
        /// SKU Codes
        /// </summary>
        public string SkuCodes { get; set; }

        /// <summary>
        /// 标识
        /// </summary>
        public string Marks { get; set; }
        /// <summary>
        /// 本地状态(是否等待发布)
        /// </summary>
        public ProductLocalStatus LocalState { get; set; }
        /// <summary>
        /// 错误信息填充。
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// 品牌
        /// </summary>
        public string Brand { get; set; }
        /// <summary>
        /// 图片地址
        /// </summary>
        public string ImageURLs { get; set; }
        /// <summary>
        /// 语言
        /// </summary>
        public LocaleType LocaleType { get; set; }
        /// <summary>
        /// 标题（出售产品名称）
        /// </summary>
        public string SubjectList { get; set; }
        /// <summary>
        /// 最小折扣价
        /// </summary>
        public double? MinDiscountPrice { get; set; }
        /// <summary>
        /// 最大折扣价
        /// </summary>
        public double? MaxDiscountPrice { get; set; }
        /// <summary>
        /// 最大价格
        /// </summary>
        public double MaxPrice { get; set; }
        /// <summary>
        /// 最小价格
        /// </summary>
        public double MinPrice { get; set; }
        /// <summary>
        /// 货币代码
        /// </summary>
        public string CurrencyCode { get; set; }

        /// <summary>
        /// 该产品是否上传积点产品。
        /// true表示该产品为会员积点兑换产品。
        /// false表示该产品不是会员积点兑换产品。
        /// </summary>
        public bool PointsSku { get; set; }
        /// <summary>
        /// 中间变量：营销图片
        /// </summary>
        public string MarketImageList { get; set; }
        /// <summary>
        /// Video data kept as a string column.
        /// </summary>
        public string VideoInfos { get; set; }
    }

    /// <summary>
    /// Ariel产品实体
    /// </summary>
    class AriseProductEntity : AriseProductSimplyEntity
    {
        /// <summary>
        /// 阿里巴巴账户ID
        /// </summary>
        public long ChannelSellerId { get; set; }
        /// <summary>
        /// 产品价格
        /// </summary>
        public double ProductPrice { get; set; }
        /// <summary>
        /// 来源
        /// </summary>
        public string Source { get; set; }
        /// <summary>
        /// 产品详情
        /// </summary>
        public string Details { get; set; }
        /// <summary>
        /// 发布渠道
        /// </summary>
        public string Channel { get; set; }
        /// <summary>
        /// DeliverySelf
        /// </summary>
        public DeliverySelfType DeliverySelf { get; set; }
        /// <summary>
        /// DiscountPrice
        /// </summary>
        public double DiscountPrice { get; set; }
        /// <summary>
        /// HsCode
        /// </summary>
        public string HsCode { get; set; }
    }
}
