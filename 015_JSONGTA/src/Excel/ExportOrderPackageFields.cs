/*
 * Declares the columns for a package-level spreadsheet export, one row per package. It uses the
 * same ExportColumn attribute as the order export, with cell type, header, tooltip sample, format
 * and the four platform flags. No member sets ChildObj, so every column is a flat field of the
 * package row. Several headers repeat in two currencies, such as Freight ($) and FreightCNY (¥),
 * and OrderPayAmount ($) and OrderPayAmountCNY (¥).
 */
using System;

namespace JSON.GTA.Excel
{
    /// <summary>
    /// The 24 members use each multiple of 10 from 10 to 240 exactly once, so the values are unique
    /// and leave no gaps. Declaration order does not follow value order; for example PackageCode =
    /// 90 is declared before TrackingNumber = 50. Platform coverage differs by member.
    /// ShippingStatus sets only IsEbay, and ShippingRemark sets IsDH and IsWish but not IsAli. Most
    /// of the remaining columns after RealSendLogistics set only IsAli.
    /// </summary>
    public enum ExportOrderPackageFields
    {
        /// <summary>
        /// 订单号
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单号", Tooltip = "示例：849******1594", Width = 150, IsAli = true, IsDH = true, IsWish = true, IsEbay =  true)]
        OrderId = 10,

        /// <summary>
        /// 包裹号
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "包裹号", Tooltip = "示例：849******1594", Width = 150,  IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        PackageCode = 90,
        
        /// <summary>
        /// 运单号
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "运单号", Tooltip = "示例：LM152***514CN", Width = 150,  IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        TrackingNumber = 50,

        /// <summary>
        /// 包裹重量
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "包裹重量", Tooltip = "示例：2.22", Format = "0.00", IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        PackageWeight = 130,
        
        /// <summary>
        /// 报关价
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "报关价($)", Tooltip = "示例：1.22", Format = "0.00", IsAli = true)]
        PackageValue = 220,
        
        /// <summary>
        /// 实际运费($)
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "实际运费($)", Tooltip = "示例：1.11", Format = "0.00",  IsAli = true, IsWish = true)]
        Freight = 110,
        
        /// <summary>
        /// 实际运费
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "实际运费(¥)", Tooltip = "示例：1.11", Format = "0.00", IsAli = true)]
        FreightCNY = 70,
        
        /// <summary>
        /// 订单金额
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "订单金额($)", Tooltip = "示例：6.66", Format = "0.00",  IsAli = true, IsWish = true)]
        OrderPayAmount = 190,
        
        /// <summary>
        /// 订单金额
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "订单金额(¥)", Tooltip = "示例：6.66", Format = "0.00",   IsAli = true)]
        OrderPayAmountCNY = 150,
       
        /// <summary>
        /// 买家所选物流
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "买家所选物流", Tooltip = "示例：标准-中国邮政挂号小包",  IsAli = true, IsEbay = true)]
        BuyerSelectLogistics = 80,
        
        /// <summary>
        /// 优选物流
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "优选物流", Tooltip = "示例：标准-中国邮政挂号小包", IsAli = true)]
        PreferredChannelName = 160,
        
        /// <summary>
        /// 实际物流
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "实际发货物流", Tooltip = "示例：标准-中国邮政挂号小包",  IsAli = true, IsDH = true, IsWish = true)]
        RealSendLogistics = 120,
        
        /// <summary>
        /// 发货备注
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "发货备注", Tooltip = "示例：请使用xxx快递",  IsDH = true, IsWish = true)]
        ShippingRemark = 240,
        
        /// <summary>
        /// 物流公司
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "物流公司", Tooltip = "示例：中国邮政", IsAli = true, IsDH = true, IsEbay = true)]
        LogisticsCompany = 200,
        /// <summary>
        /// 发货状态
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "发货状态", Tooltip = "示例：已发货", IsEbay = true)]
        ShippingStatus = 230,
        
        /// <summary>
        /// 目的地国家
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "目的地国家（中文）", Tooltip = "示例：中国", IsAli = true)]
        DestinationCN = 100,

        /// <summary>
        /// 目的地国家
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "目的地国家（英文）", Tooltip = "示例：China", IsAli = true)]
        DestinationEN = 140,

        /// <summary>
        /// 收件人邮编
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "收件人邮编", Tooltip = "示例：603521", IsAli = true)]
        ZipCode = 20,
       
        /// <summary>
        /// 收件人
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "收件人", Tooltip = "示例：张三", IsAli = true)]
        TheRecipient = 210,
       
        /// <summary>
        /// 网店名
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "网店名", Tooltip = "示例：速卖通1", IsAli = true)]
        OnlineStoreName = 170,
        
        /// <summary>
        /// 海关报关品名
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "海关报关品名", Tooltip = "示例：袜子", IsAli = true)]
        HocodeName = 180,
        
        /// <summary>
        /// 物流方式
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "物流方式", Tooltip = "示例：标准-eub", IsAli = true)]
        LogisticsMode = 40,
        
        /// <summary>
        /// 缺货信息
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "缺货信息", Tooltip = "示例：缺货", IsAli = true)]
        OutOfStock = 30,
        
        /// <summary>
        /// 协议账号(LP单号)
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "协议账号(LP单号)", Tooltip = "示例：LP00000000000001",IsAli = true)]
        LPOrderNo = 60
    }
}
