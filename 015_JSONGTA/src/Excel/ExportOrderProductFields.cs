/*
 * Declares the columns for exporting order products to a spreadsheet, one enum member per column.
 * Each member's ExportColumn attribute gives the cell kind, the header Title and a sample Tooltip.
 * Where given, it also sets Width, Height, Format and WrapText. Each column sets its own mix of
 * the IsAli, IsDH, IsWish and IsEbay flags. Declaration order differs from numeric order: ShopName
 * is 10, the next member is ChildId at 90, and then comes OrderId at 50.
 */
using System;

namespace JSON.GTA.Excel
{
    /// <summary>
    /// 订单导出字段
    /// </summary>
    public enum ExportOrderProductFields
    {
        /// <summary>
        /// The 40 members use every multiple of 10 from 10 to 380 exactly once, plus 71 and 161. A
        /// new column needs a value not yet taken, such as 390. Changing an existing value changes
        /// what any stored or compared integer for that member refers to.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "店铺名", Tooltip = "示例：速卖通测试", IsAli = true)]
        ShopName = 10,

        [ExportColumn(ExcelColumnType.Int, Title = "子订单号", Tooltip = "示例：849******1594", Width = 150, IsAli = true)]
        ChildId = 90,

        [ExportColumn(ExcelColumnType.String, Title = "订单号", Tooltip = "示例：849******1594", Width = 150, IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        OrderId = 50,

        [ExportColumn(ExcelColumnType.String, Title = "产品Id", Tooltip = "示例：328*****118", Width = 120, IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        ProductId = 330,

        /// <summary>
        /// The three image columns set Width and Height equal to each other and to the size in
        /// their title: 50, 100 and 200. Image_100 carries no IsWish flag, while Image_50 and
        /// Image_200 do.
        /// </summary>
        [ExportColumn(ExcelColumnType.Image, Title = "图片-50", Tooltip = "示例：产品缩略图（50*50）", Width = 50, Height = 50, IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        Image_50 = 280,

        [ExportColumn(ExcelColumnType.Image, Title = "图片-100", Tooltip = "示例：产品缩略图（100*100）", Width = 100, Height = 100, IsAli = true, IsDH = true, IsEbay = true)]
        Image_100 = 320,

        [ExportColumn(ExcelColumnType.Image, Title = "图片-200", Tooltip = "示例：产品缩略图（200*200）", Width = 200, Height = 200, IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        Image_200 = 360,

        [ExportColumn(ExcelColumnType.String, Title = "图片链接", Tooltip = "http://g04.a.alicdn.com/kf/UTB88vVZXpfJXKJkSamHq6zLyVXaZ.jpg_50x50.jpg", IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        ImageUri = 240,

        [ExportColumn(ExcelColumnType.String, Title = "标题", Tooltip = "示例：2018 New Arrival None Men Children Character Summer Arm Warmers1", IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        Subject = 130,

        /// <summary>
        /// UnitPrices at 71 sets only IsDH and shows no currency in its title. UnitPrice at 180
        /// sets IsAli, IsWish and IsEbay but not IsDH, so each of the four flags is set on exactly
        /// one of these two columns. The Excel number format "0.00" shows two decimals, so 4.99
        /// stays 4.99 and 2.5 shows as 2.50.
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "单价", Format = "0.00", Tooltip = "示例：4.99", IsDH = true)]
        UnitPrices = 71,

        [ExportColumn(ExcelColumnType.Numeric, Title = "单价($)", Format = "0.00", Tooltip = "示例：4.99", IsAli = true, IsWish = true, IsEbay = true)]
        UnitPrice = 180,

        /// <summary>
        /// UnitPriceCNY sets only IsAli, so IsAli is the one flag set on both a dollar and a yuan
        /// unit price column.
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "单价(¥)", Format = "0.00", Tooltip = "示例：4.99", IsAli = true)]
        UnitPriceCNY = 140,

        /// <summary>
        /// QtdAndUnit holds in one cell what Qtd and Unit hold separately, as its sample 1 price/1
        /// lot(12) shows next to their samples 1 and price/lot(12). LotQtd's sample 12 is the
        /// number in the parentheses.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "数量与单位", Tooltip = "示例：1 price/1 lot(12)", IsAli = true, IsDH = true)]
        QtdAndUnit = 20,

        [ExportColumn(ExcelColumnType.Int, Title = "数量", Tooltip = "示例：1", IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        Qtd = 60,

        [ExportColumn(ExcelColumnType.String, Title = "单位", Tooltip = "示例：price/lot(12)", IsAli = true, IsDH = true)]
        Unit = 100,

        [ExportColumn(ExcelColumnType.Int, Title = "每包数量", Tooltip = "示例：12", IsAli = true, IsDH = true)]
        LotQtd = 220,

        [ExportColumn(ExcelColumnType.String, Title = "商家编码", Tooltip = "示例：A***-R-S", IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        Sku = 290,

        /// <summary>
        /// Properties is the only column in this set with WrapText.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "属性", WrapText = true, Tooltip = "示例：Color:Red", IsAli = true, IsDH = true, IsWish = true)]
        Properties = 260,

        [ExportColumn(ExcelColumnType.String, Title = "买家所选物流", Tooltip = "示例：标准 - 中国邮政挂号小包", IsAli = true, IsDH = true)]
        BuyerShippingWay = 40,

        [ExportColumn(ExcelColumnType.String, Title = "备注", Tooltip = "示例：Shipped as soon as possible", IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        Remark = 160,

        /// <summary>
        /// The order totals follow the same pattern as the unit prices. OrderPayAmounts at 161 sets
        /// only IsDH, OrderPayAmount at 70 sets IsAli, IsWish and IsEbay, and OrderPayAmountCNY at
        /// 30 sets only IsAli.
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "订单总额", Format = "0.00", Tooltip = "示例：2.22", IsDH = true)]
        OrderPayAmounts = 161,

        [ExportColumn(ExcelColumnType.Numeric, Title = "订单总额($)", Format = "0.00", Tooltip = "示例：2.22", IsAli = true, IsWish = true, IsEbay = true)]
        OrderPayAmount = 70,

        [ExportColumn(ExcelColumnType.Numeric, Title = "订单总额(¥)", Format = "0.00", Tooltip = "示例：2.22", IsAli = true)]
        OrderPayAmountCNY = 30,

        [ExportColumn(ExcelColumnType.String, Title = "中文品名", Tooltip = "示例：印章", IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        DeclareNameCN = 170,

        [ExportColumn(ExcelColumnType.String, Title = "英文品名", Tooltip = "示例：Jewelry Findings & Components", IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        DeclareNameEN = 210,

        [ExportColumn(ExcelColumnType.Numeric, Title = "报关重量", Format = "0.00", Tooltip = "示例：0.25", IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        DeclaredWeight = 230,

        [ExportColumn(ExcelColumnType.Numeric, Title = "报关单价($)", Format = "0.00", Tooltip = "示例：2.22", IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        DeclaredValue = 190,

        [ExportColumn(ExcelColumnType.String, Title = "产品简要", Tooltip = "示例：衣服", IsAli = true, IsWish = true)]
        InventoryName = 250,

        [ExportColumn(ExcelColumnType.String, Title = "库存产品仓位", Tooltip = "示例：南方仓位", IsAli = true, IsEbay = true)]
        InventoryPositions = 380,

        /// <summary>
        /// Subtotal and DeliveryDays are Numeric but set no Format, while every other Numeric
        /// column here uses "0.00".
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "小计", Tooltip = "3", IsAli = true)]
        Subtotal = 270,

        [ExportColumn(ExcelColumnType.Numeric, Title = "承诺送达天数", Tooltip = "3", IsAli = true)]
        DeliveryDays = 80,

        /// <summary>
        /// This column and every one after it set IsAli alone, as do Subtotal and DeliveryDays
        /// above. The amount and freight columns that follow come in yuan and dollar pairs, told
        /// apart only by the currency sign in their Title.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "货源-来源", Tooltip = "示例：百度", IsAli = true)]
        OrderProductSourceTitle = 300,

        [ExportColumn(ExcelColumnType.String, Title = "货源-名称", Tooltip = "示例：www.baidu.com", IsAli = true)]
        OrderProductSourceUri = 340,

        [ExportColumn(ExcelColumnType.String, Title = "产品总金额(¥)", Tooltip = "示例：2.22", IsAli = true)]
        OrderProductTotalAmount = 110,

        [ExportColumn(ExcelColumnType.String, Title = "产品总金额($)", Tooltip = "示例：2.22", IsAli = true)]
        OrderProductTotalAmountUSD = 150,

        [ExportColumn(ExcelColumnType.String, Title = "运费(¥)", Tooltip = "示例：2.22", IsAli = true)]
        OrderProductFreightCNY = 310,

        [ExportColumn(ExcelColumnType.String, Title = "运费($)", Tooltip = "示例：2.22", IsAli = true)]
        OrderProductFreightUSD = 350,

        [ExportColumn(ExcelColumnType.String, Title = "国家", Tooltip = "示例：RU", IsAli = true)]
        Countries = 370,

        [ExportColumn(ExcelColumnType.String, Title = "税号", Tooltip = "示例：Ios11111", IsAli = true)]
        OrderTax = 120,

        [ExportColumn(ExcelColumnType.String, Title = "产品链接", Tooltip = "示例：Ios11111", IsAli = true)]
        ProductLink = 200,
    }
}
