using System;
using System.Collections.Generic;

namespace JSON.GTA.LogisticsNew.Model
{
    /// <summary>
    /// Flat order data for packing-list templates; each field matches a PrintInfoEnum entry chosen
    /// in PrintTemplate.
    /// </summary>
    public class PrintOrderInfo
    {
        /// <summary>
        /// 商品信息
        /// </summary>
        public List<PrintOrderProductInfo> ProductInfos { get; set; }

        /// <summary>
        /// 订单编号
        /// </summary>
        public long LocalID { get; set; }
        /// <summary>
        /// 平台订单号
        /// </summary>
        public string OrderId { get; set; }
        /// <summary>
        /// 物流单号
        /// </summary>
        public string TrackNumber { get; set; }
        /// <summary>
        /// 包裹号
        /// </summary>
        public string PackageId { get; set; }
        /// <summary>
        /// 国家店铺来源
        /// </summary>
        public string ShopName { get; set; }
        /// <summary>
        /// 收货人
        /// </summary>
        public string Receiver { get; set; }

        /// <summary>
        /// 买家
        /// </summary>
        public string Buyer { get; set; }

        /// <summary>
        /// 总件数
        /// </summary>
        public int TotalCount { get; set; }
        /// <summary>
        /// 下单时间
        /// </summary>
        public DateTime PrintTime { get; set; }

        /// <summary>
        /// 发货渠道
        /// </summary>
        public string ChannelName { get; set; }
        /// <summary>
        /// 物流方式
        /// </summary>
        public string LogisticsComplany { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 平台留言
        /// </summary>
        public string SellerRemark { get; set; }

        /// <summary>
        /// 包裹类型
        /// </summary>
        public string OrderType { get; set; }

    }

    /// <summary>
    /// One product line of a printed order; several lines may be merged according to the template's
    /// MergeProduct setting.
    /// </summary>
    public class PrintOrderProductInfo
    {
        /// <summary>
        /// Sku
        /// </summary>
        public string Sku { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public int Quantity { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        public string Unit { get; set; }
        /// <summary>
        /// 宝贝Id
        /// </summary>
        public string ProductId { get; set; }
        /// <summary>
        /// 规格
        /// </summary>
        public string Specification { get; set; }
        /// <summary>
        /// 商品Id和规格
        /// </summary>
        public string ProductIdAndSpecification { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public double Price { get; set; }
        /// <summary>
        /// 宝贝名称
        /// </summary>
        public string ProductName { get; set; }
        /// <summary>
        /// 留言
        /// </summary>
        public string BuyerRemark { get; set; }
        /// <summary>
        /// 图片链接
        /// </summary>
        public string ImageUrl { get; set; }
        /// <summary>
        /// 英文品名
        /// </summary>
        public string DeclareEnName { get; set; }
        /// <summary>
        /// 中文品名
        /// </summary>
        public string DeclareCnName { get; set; }

        /// <summary>
        /// 货位信息
        /// </summary>
        public string InventoryPositions { get; set; }
        /// <summary>
        /// 简介
        /// </summary>
        public string InventoryBrief { get; set; }

    }

}
