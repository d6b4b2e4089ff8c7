using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace JSON.GTA.LogisticsNew.Model.Print
{
    #region 打印相关

    /// <summary>
    /// 打印报表类型
    /// </summary>
    public enum PrintTypeEnum:byte
    {
        /// <summary>
        /// 拣货单
        /// </summary>
        [Display(Name = "拣货单")]
        Picking=1,

        /// <summary>
        /// 加打信息
        /// </summary>
        [Display(Name="加打信息")]
        ShippingLabel=2
    }

    /// <summary>
    /// 打印可选字段所属分类
    /// </summary>
    public enum PrintFieldTypeEnum
    {
        /// <summary>
        /// 订单信息
        /// </summary>
        [Display(Name="订单信息")]
        Order=0,

        /// <summary>
        /// 明细信息
        /// </summary>
        [Display(Name = "明细信息")]
        Product = 1,

        /// <summary>
        /// 加打信息
        /// </summary>
        [Display(Name = "加打信息")]
        ShippingInfo=2
    }

    /// <summary>
    /// 打印产品排序类型
    /// </summary>
    public enum SortProductTypeEnum:byte
    {
        /// <summary>
        /// 按默认排序
        /// </summary>
        [Display(Name = "按默认排序")]
        Default =1,

        /// <summary>
        /// 按商品sku排序
        /// </summary>
        [Display(Name = "按商品sku排序")]
        Sku = 2,

        /// <summary>
        /// 按仓位排序
        /// </summary>
        [Display(Name = "按仓位排序")]
        Positions = 3
    }

    /// <summary>
    /// 打印产品合并类型
    /// </summary>
    public enum MergeProductTypeEnum:byte
    {
        /// <summary>
        /// 不合并
        /// </summary>
        [Display(Name = "不合并")]
        Not = 0,

        /// <summary>
        /// 按SKU
        /// </summary>
        [Display(Name = "按SKU")]
        Sku = 1,

        /// <summary>
        /// 按英文品名
        /// </summary>
        [Display(Name = "按英文品名")]
        DeclareEnName=2
    }

    /// <summary>
    /// 图片类型
    /// </summary>
    public enum ImageTypeEnum:byte
    {
        /// <summary>
        /// 无
        /// </summary>
        [Display(Name = "无")]
        Not = 1,

        /// <summary>
        /// 产品图片
        /// </summary>
        [Display(Name = "产品图片")]
        ProductImage=2
    }

    /// <summary>
    /// 打印参数JSON信息枚举
    /// </summary>
    public enum PrintInfoEnum
    {
        #region 订单枚举
        /// <summary>
        /// 订单号
        /// </summary>
        [Display(Name="订单号", Description = "70015888888888888", ShortName="订单:")]
        OrderId=10001,

        /// <summary>
        /// 物流单号
        /// </summary>
        [Display(Name="运单号", Description = "CN999999999CN", ShortName = "运单:")]
        TrackNumber = 10002,

        /// <summary>
        /// 订单号条码
        /// </summary>
        [Display(Name="订单号条码")]
        OrderBarCode = 10003,

        /// <summary>
        /// 包裹号
        /// </summary>
        [Display(Name="包裹号", Description = "70015888888888888", ShortName = "包裹:")]
        PackageId =10004,

        /// <summary>
        /// 店铺名
        /// </summary>
        [Display(Name="店铺名", Description  = "测试店铺", ShortName = "")]
        ShopName =10005,

        /// <summary>
        /// 收件人
        /// </summary>
        [Display(Name="收件人", Description = "Test Receiver", ShortName = "")]
        Receiver =10006,

        /// <summary>
        /// 买家
        /// </summary>
        [Display(Name="买家", Description = "Test Buyer", ShortName = "买家:")]
        Buyer =10007,

        /// <summary>
        /// 总数量
        /// </summary>
        [Display(Name="商品总数量", Description = "10", ShortName = "商品总数量:")]
        TotalCount =10008,

        /// <summary>
        /// 渠道名称
        /// </summary>
        [Display(Name="渠道名称", Description = "菜鸟无忧标准", ShortName = "")]
        ChannelName=10010,

        /// <summary>
        /// 物流公司
        /// </summary>
        [Display(Name="物流公司", Description = "菜鸟", ShortName = "")]
        LogisticsComplany =10011,

        /// <summary>
        /// 备注
        /// </summary>
        [Display(Name="本地备注", Description = "测试备注", ShortName = "本地备注:")]
        Remark =10012,

        /// <summary>
        /// 卖家备注
        /// </summary>
        [Display(Name = "卖家备注", Description = "卖家后台备注", ShortName = "卖家备注:")]
        SellerRemark = 10013,

        /// <summary>
        /// 订单类型
        /// </summary>
        [Display(Name = "订单类型", Description = "已税", ShortName = "订单类型:")]
        OrderType=10014,
        #endregion

        #region 产品明细
        /// <summary>
        /// Sku
        /// </summary>
        [Display(Name="产品SKU", Description = "SKU-0254545", ShortName = "")]
        ProSku=20001,

        /// <summary>
        /// 数量
        /// </summary>
        [Display(Name="数量", Description = "2", ShortName = "")]
        ProQuantity=20002,

        /// <summary>
        /// 规格
        /// </summary>
        [Display(Name = "产品规格", Description = "颜色：红色", ShortName = "")]
        ProSpecification=20003,

        /// <summary>
        /// 单价
        /// </summary>
        [Display(Name = "产品单价", Description = "10.5", ShortName = "")]
        ProPrice=20004,

        /// <summary>
        /// 产品名称
        /// </summary>
        [Display(Name = "产品名称", Description = "product name", ShortName = "")]
        ProductName=20005,

        /// <summary>
        /// 买家备注
        /// </summary>
        [Display(Name = "买家备注", Description = "text buyer remark", ShortName = "")]
        ProBuyerRemark=20006,


        /// <summary>
        /// 中文品名
        /// </summary>
        [Display(Name = "中文品名", Description = "中文品名", ShortName = "")]
        DeclareCnName=20007,

        /// <summary>
        /// 英文品名
        /// </summary>
        [Display(Name = "英文品名", Description = "英文品名", ShortName = "")]
        DeclareEnName=20008,

        /// <summary>
        /// 库存简要
        /// </summary>
        [Display(Name = "库存简要", Description = "库存简要", ShortName = "")]
        InventoryBrief = 20009,

        /// <summary>
        /// 仓位
        /// </summary>
        [Display(Name = "仓位", Description = "仓位", ShortName = "")]
        InventoryPositions=20010,

        /// <summary>
        /// 产品ID
        /// </summary>
        [Display(Name = "产品ID", Description = "97542131313131", ShortName = "")]
        ProductId=20011,

        /// <summary>
        /// 产品单位
        /// </summary>
        [Display(Name = "单位", Description = "个", ShortName = "")]
        ProUnit = 20012

        #endregion
    }

    /// <summary>
    /// No values are given, so the members count up from 0 in order; reordering them changes every
    /// stored size.
    /// </summary>
    public enum PrintSizeEnum
    {
        /// <summary>
        /// Default is 0, so an unset or zero-initialised field lands on the default size.
        /// </summary>
        默认,
        小号,
        大号,
        超大
    }
    #endregion
}
