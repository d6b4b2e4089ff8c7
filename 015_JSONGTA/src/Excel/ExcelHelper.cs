/*
 * Defines the enumerations behind spreadsheet export: which child collection an exported row
 * expands into, which data source an export draws from, what cell type a column holds, and the
 * column sets for tracking, delivery-package and buyer exports. Each member of the column sets
 * carries an ExportColumn attribute giving its cell type and header title, and optionally a
 * tooltip example, width, number format, default selection and per-platform flags; the remaining
 * enums carry Display labels on some members or none at all. Several members are aliases that
 * share another member's value.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.DataAnnotations;
using JSON.GTA.GtaAttribute;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System.Drawing;

namespace JSON.GTA.Excel
{
    #region 枚举

    /// <summary>
    /// 子对象枚举
    /// </summary>
    public enum ChildType
    {
        /// <summary>
        /// None is 0 and the rest number on from it, so OrderProduct is 1 and SkuProperty is 6.
        /// </summary>
        [Display(Name = "无")]
        None = 0,

        [Display(Name = "产品")]
        OrderProduct,

        [Display(Name = "包裹")]
        OrderPackage,

        /// <summary>
        /// Product (3) shares its display name with OrderProduct (1), so the label alone does not
        /// tell them apart.
        /// </summary>
        [Display(Name = "产品")]
        Product,

        [Display(Name = "区域调价")]
        RegionalPricing,

        /// <summary>
        /// Attribute is 5; Sku below is another name for the same value.
        /// </summary>
        [Display(Name = "规格")]
        Attribute,

        [Display(Name = "规格属性")]
        SkuProperty,

        /// <summary>
        /// The product's SKU rows, as the platform parts name them.
        /// </summary>
        Sku = Attribute
    }
    /// <summary>
    /// 导出菜鸟信息追踪数据枚举
    /// </summary>
    public enum ExportCaiNiaoTrackFieids
    {
        /// <summary>
        /// 包裹号
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "包裹号", IsSelected = true)]
        PackageCode = 1,
        /// <summary>
        /// 追踪号
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "追踪号", IsSelected = true)]
        TrackingNumber,
        /// <summary>
        /// 物流方式
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "物流方式", IsSelected = true)]
        Logistics,
        /// <summary>
        /// 发货天数
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "发货天数", IsSelected = true)]
        ShippedDays,
        /// <summary>
        /// 到期天数
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "到期天数", IsSelected = true)]
        ExpiredDays,
        /// <summary>
        /// 状态
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "状态", IsSelected = true)]
        Status,
        /// <summary>
        /// 事件
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "事件", IsSelected = true)]
        LatestEvent,
        /// <summary>
        /// 最后事件距今
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "最后事件距今(天)", IsSelected = true)]
        ApartDay,
        /// <summary>
        /// 目的国
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "目的国", IsSelected = true)]
        DestCountry
    }

    /// <summary>
    /// 导出发货包裹列枚举
    /// </summary>
    public enum DelivertyExcelColumn
    {
        /// <summary>
        /// Values step by ten from 10 to 60; PackageCode is the only column with IsSelected set.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "包裹号", Tooltip = "示例：8018351811003062", Width = 150, IsSelected = true)]
        PackageCode = 10,

        /// <summary>
        /// TrackingNumber, like PackageCode, sets no platform flag.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "运单号", Tooltip = "示例：RE120217503CN", Width = 150)]
        TrackingNumber = 20,

        /// <summary>
        /// Logistics and OtherMarks are flagged only for Ali.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Tooltip = "示例：标准-eub", Title = "物流方式", IsAli = true)]
        Logistics = 30,

        /// <summary>
        /// Weight and OrderId are the only columns flagged for all four platforms; Weight is the
        /// only numeric one and carries the format 0.00.
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "重量(Kg)", Tooltip = "示例：2.22", Format = "0.00", IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        Weight = 40,

        [ExportColumn(ExcelColumnType.String, Title = "订单号", Tooltip = "示例：849******1594", Width = 150, IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        OrderId = 50,

        [ExportColumn(ExcelColumnType.String, Tooltip = "示例：标准-eub", Title = "标记", IsAli = true)]
        OtherMarks = 60
    }

    /// <summary>
    /// Excel数据源枚举
    /// </summary>
    public enum ExportDataSource : byte
    {
        /// <summary>
        /// 默认通用
        /// </summary>
        [Display(Name = "默认通用")]
        Default = 0,
        /// <summary>
        /// 订单
        /// </summary>
        [Display(Name = "订单")]
        Order,
        /// <summary>
        /// 订单包裹
        /// </summary>
        [Display(Name = "订单包裹")]
        OrderPackage,
        /// <summary>
        /// 订单产品
        /// </summary>
        [Display(Name = "订单产品")]
        OrderProduct,
        /// <summary>
        /// 库存产品
        /// </summary>
        [Display(Name = "库存产品")]
        Invoice,
        /// <summary>
        /// 产品
        /// </summary>
        [Display(Name = "产品")]
        Product,
        /// <summary>
        /// 揽收人
        /// </summary>
        [Display(Name = "揽收人")]
        LanShouPeople,
        /// <summary>
        /// 买家信息
        /// </summary>
        [Display(Name = "买家信息")]
        BuyerMessage,
        /// <summary>
        /// 汇率信息
        /// </summary>
        [Display(Name = "汇率信息")]
        ExchangeRate,
        /// <summary>
        /// SKU库存
        /// </summary>
        [Display(Name = "SKU库存")]
        SkuStock,
        /// <summary>
        /// SubDomain is another name for Product (5), not a new value; formatting 5 as text may
        /// yield either name.
        /// </summary>
        SubDomain = Product,
        /// <summary>
        /// 交接单（交接单记录与其包裹）
        /// </summary>
        [Display(Name = "交接单")]
        ReceiptRecords = ExchangeRate + 1,
        /// <summary>
        /// ReceiptRecords above is ExchangeRate + 1, which is 9, the same value as SkuStock, so 9
        /// matches both names; this member counts on to 10 and ChoiceProduct to 11.
        /// </summary>
        [Display(Name = "交接单包裹")]
        FourPXPackageRecord,
        // The names the Choice part uses.
        ChoiceProduct
    }

    /// <summary>
    /// Excel列类型
    /// </summary>
    public enum ExcelColumnType
    {
        /// <summary>
        /// 文本
        /// </summary>
        String = 0,
        /// <summary>
        /// 文本, as the platform parts name it
        /// </summary>
        Text = String,
        /// <summary>
        /// 整型(无小数，无千分位)
        /// </summary>
        Int,
        /// <summary>
        /// 数值(1.23 3,223.23)
        /// </summary>
        Numeric,
        /// <summary>
        /// 日期
        /// </summary>
        DataTime,
        /// <summary>
        /// 布尔
        /// </summary>
        Boolean,
        /// <summary>
        /// 图片
        /// </summary>
        Image,
        /// <summary>
        /// These aliases add no values: Text is 0 beside String, so Int counts on to 1, Numeric 2,
        /// DataTime 3, Boolean 4 and Image 5, and Img, Number, Decimal and Date reuse 5, 1, 2 and
        /// 3.
        /// </summary>
        Img = Image,
        Number = Int,
        Decimal = Numeric,
        Date = DataTime
    }

    /// <summary>
    /// 买家信息枚举
    /// </summary>
    public enum BuyerMsgColumn
    {
        /// <summary>
        /// Values step by ten from 10 to 120; no column sets IsSelected or any platform flag.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "账号", Tooltip = "示例：99964", Width = 150)]
        Account = 10,

        [ExportColumn(ExcelColumnType.String, Title = "姓名", Tooltip = "示例：Sku01", Width = 150)]
        Name = 20,

        [ExportColumn(ExcelColumnType.String, Title = "邮箱", Tooltip = "示例：buyer01@mail.example", Width = 150)]
        Mailbox = 30,

        [ExportColumn(ExcelColumnType.String, Title = "国家", Tooltip = "示例：美国", Width = 150)]
        Country = 40,

        [ExportColumn(ExcelColumnType.String, Title = "最近交易订单号", Tooltip = "示例：111111", Width = 150)]
        TradingOrderID = 50,

        /// <summary>
        /// TradingTime is the only date column; every other buyer column, including the amounts and
        /// counts below, is typed as String.
        /// </summary>
        [ExportColumn(ExcelColumnType.DataTime, Title = "最近交易时间", Tooltip = "示例：2020-12-1", Width = 150)]
        TradingTime = 60,

        [ExportColumn(ExcelColumnType.String, Title = "下单总额", Tooltip = "示例：100", Width = 150)]
        PlaceOrderAmount = 70,

        [ExportColumn(ExcelColumnType.String, Title = "下单总数量", Tooltip = "示例：1000", Width = 150)]
        PlaceOrdeNumber = 80,

        [ExportColumn(ExcelColumnType.String, Title = "付款总金额", Tooltip = "示例：1000", Width = 150)]
        PaymentAmount = 90,

        [ExportColumn(ExcelColumnType.String, Title = "付款总数量", Tooltip = "示例：1000", Width = 150)]
        PaymentNumber = 100,

        [ExportColumn(ExcelColumnType.String, Title = "纠纷总金额", Tooltip = "示例：1000", Width = 150)]
        DisputeAmount = 110,

        [ExportColumn(ExcelColumnType.String, Title = "纠纷总数量", Tooltip = "示例：1000", Width = 150)]
        DisputeNumber = 120,
    }

    #endregion
}
