using JSON.GTA.TikTok.Entity;
using JSON.GTA.TikTok.Entity.Enum;
using System;

namespace JSON.GTA.TikTok.DAL.Entity
{
    /// <summary>
    /// 产品表
    /// </summary>
    public class TikTokProductEntity
    {
        /// <summary>
        /// 本地产品Id
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 线上产品Id
        /// </summary>
        public string OnlineId { get; set; }
        /// <summary>
        /// 产品名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 类目Id
        /// </summary>
        public string CategoryId { get; set; }
        /// <summary>
        /// 路径
        /// </summary>
        public string CategoryName { get; set; }

        /// <summary>
        /// 品牌Id
        /// </summary>
        public string BrandId { get; set; }

        /// <summary>
        /// 图片
        /// </summary>
        public string Images { get; set; }

        /// <summary>
        /// 自定义唯一产品标识
        /// </summary>
        public string ProductIdentity { get; set; }

        /// <summary>
        /// 质保期
        /// </summary>
        public TikTokWarrantyPeriodEnum? Warrantyperiod { get; set; }

        /// <summary>
        /// 退货政策
        /// </summary>
        public string WarrantyPolicy { get; set; }

        /// <summary>
        /// 包装长
        /// </summary>
        public int? PackageLength { get; set; }

        /// <summary>
        /// 包装宽
        /// </summary>
        public int? PackageWidth { get; set; }

        /// <summary>
        /// 包装高
        /// </summary>
        public int? PackageHeight { get; set; }

        /// <summary>
        /// 包装重量
        /// </summary>
        public decimal PackageWeight { get; set; }

        /// <summary>
        /// 尺寸图
        /// </summary>
        public string SizeChart { get; set; }

        /// <summary>
        /// 认证
        /// </summary>
        public string Certifications { get; set; }

        /// <summary>
        /// 是否支持COD
        /// </summary>
        public bool IsCodOpen { get; set; }

        /// <summary>
        /// 物流渠道
        /// </summary>
        public string DeliveryServices { get; set; }

        /// <summary>
        /// 商家自定义Id
        /// </summary>
        public string OuterProductId { get; set; }

        /// <summary>
        /// 视频
        /// </summary>
        public string Video { get; set; }

        /// <summary>
        /// 包装尺寸单位
        /// </summary>
        public string PackageDimensionUnit { get; set; }

        /// <summary>
        /// ExemptionOfIdentifierCode
        /// </summary>
        public string ExemptionOfIdentifierCode { get; set; }

        /// <summary>
        /// 是否有唯一编码
        /// </summary>
        public bool HasIdentityCode { get; set; }

        /// <summary>
        /// 在线状态
        /// </summary>
        public TikTokOnlineStatus? OnlineStatus { get; set; }

        /// <summary>
        /// 在线创建时间
        /// </summary>
        public DateTime? OnlineCreateTime { get; set; }

        /// <summary>
        /// 在线更新时间
        /// </summary>
        public DateTime? OnlineUpdateTime { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime UpdateTime { get; set; }


        /// <summary>
        /// 失败原因
        /// </summary>
        public string GlobalSyncFailedReasons { get; set; }

        /// <summary>
        /// 销售区域
        /// </summary>
        public string SaleRgions { get; set; }

        /// <summary>
        /// 品牌名称
        /// </summary>
        public string BrandName { get; set; }


        /// <summary>
        /// 错误消息
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// 数据源集合
        /// </summary>
        public string SourceList { get; set; }

        /// <summary>
        /// 质检失败原因
        /// </summary>
        public string Qcreasons { get; set; }

        /// <summary>
        /// 属性
        /// </summary>
        public string Attributes { get; set; }

        /// <summary>
        /// 标记
        /// </summary>
        public string Mark { get; set; }

        /// <summary>
        /// 最低价格
        /// </summary>
        public decimal MinPrice { get; set; }

        /// <summary>
        /// 最高价格
        /// </summary>
        public decimal MaxPrice { get; set; }

        /// <summary>
        /// 库存总量
        /// </summary>
        public int Stock { get; set; }

        /// <summary>
        /// Sku数量
        /// </summary>
        public string Skus { get; set; }

        /// <summary>
        /// Both properties are mapped by name; LocalState is written by UpdateProduct and
        /// SetDeleteProduct but is not part of the insert column list.
        /// </summary>
        public string WarehouseId { get; set; }
        public TikTokLocalState LocalState { get; set; }
    }
}
