/*
 * Defines the columns of a package shipping export. They run from package and tracking identifiers
 * through logistics, order amount and destination, then sender details and recipient details, and
 * end with per-product fields. All 35 members are String columns with Width 150, numbered 10 to
 * 340 in steps of 10 plus 51. Only PackageCode sets IsSelected = true.
 */
using System;

namespace JSON.GTA.Excel
{
    public enum InvoiceExcelColumn
    {
        [ExportColumn(ExcelColumnType.String, Title = "包裹号", Tooltip = "示例：8018351811003062", Width = 150, IsSelected = true)]
        PackageCode = 10,
        [ExportColumn(ExcelColumnType.String, Title = "运单号(跟踪号)", Tooltip = "示例：RE120217503CN", Width = 150)]
        TrackingNumber = 20,
        [ExportColumn(ExcelColumnType.String, Title = "店铺名", Tooltip = "示例：速卖通", Width = 150)]
        CurrentShop = 30,
        [ExportColumn(ExcelColumnType.String, Title = "物流公司", Tooltip = "示例：线上发货", Width = 150)]
        ThirdpartyLogistics = 40,
        [ExportColumn(ExcelColumnType.String, Title = "买家物流方式", Tooltip = "示例：4px", Width = 150)]
        BuyerLogistics = 50,
        /// <summary>
        /// PracticalLogistics takes 51 so it sits numerically right after BuyerLogistics at 50
        /// without renumbering the members that follow. Further insertions need a value between
        /// existing ones or above 340.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "实际发货物流", Tooltip = "示例：4px", Width = 150)]
        PracticalLogistics = 51,
        [ExportColumn(ExcelColumnType.String, Title = "订单金额", Tooltip = "示例：4", Width = 150)]
        OrderAmount = 60,
        /// <summary>
        /// CountriesCnName holds the destination country name in Chinese and Country holds the
        /// short code, as the samples 美国 and US show.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "目的国家(中文)", Tooltip = "示例：美国", Width = 150)]
        CountriesCnName = 70,
        [ExportColumn(ExcelColumnType.String, Title = "国家", Tooltip = "示例：US", Width = 150)]
        Country = 80,
        [ExportColumn(ExcelColumnType.String, Title = "海关报关品名", Tooltip = "示例：袜子", Width = 150)]
        TradeName = 90,
        [ExportColumn(ExcelColumnType.String, Title = "申报价值", Tooltip = "示例：10.00", Width = 150)]
        DeclarePrice = 100,
        /// <summary>
        /// The sender block runs from 110 to 170 and the recipient block from 180 to 250. Both list
        /// name, province, city, address, phone, ZIP and fax in that order. The recipient block
        /// adds an email column at 230, between phone and ZIP.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "寄件人姓名", Tooltip = "示例：陈真", Width = 150)]
        SenderName = 110,
        [ExportColumn(ExcelColumnType.String, Title = "寄件人省", Tooltip = "示例：湖南", Width = 150)]
        SenderProvince = 120,
        [ExportColumn(ExcelColumnType.String, Title = "寄件人城市", Tooltip = "示例：邵阳", Width = 150)]
        SenderCity = 130,
        [ExportColumn(ExcelColumnType.String, Title = "寄件人地址", Tooltip = "示例：C210", Width = 150)]
        SenderAddress = 140,
        [ExportColumn(ExcelColumnType.String, Title = "寄件人电话", Tooltip = "示例：110", Width = 150)]
        SenderPhone = 150,
        [ExportColumn(ExcelColumnType.String, Title = "寄件人邮编", Tooltip = "示例：ATv_1545", Width = 150)]
        SenderZipCode = 160,
        [ExportColumn(ExcelColumnType.String, Title = "寄件人传真", Tooltip = "示例：7412121", Width = 150)]
        SenderFax = 170,
        [ExportColumn(ExcelColumnType.String, Title = "收件人姓名", Tooltip = "示例：陈真", Width = 150)]
        RecipientName = 180,
        /// <summary>
        /// The Province title is the literal text 州|省, vertical bar included.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "州|省", Tooltip = "示例：湖南", Width = 150)]
        Province = 190,
        [ExportColumn(ExcelColumnType.String, Title = "城市", Tooltip = "示例：邵阳", Width = 150)]
        City = 200,
        [ExportColumn(ExcelColumnType.String, Title = "联系地址", Tooltip = "示例：C210", Width = 150)]
        DetailAddress1 = 210,
        [ExportColumn(ExcelColumnType.String, Title = "收件人电话", Tooltip = "示例：854111", Width = 150)]
        ShipOrderTel = 220,
        [ExportColumn(ExcelColumnType.String, Title = "收件人邮箱", Tooltip = "示例：****@**.com", Width = 150)]
        BuyerInfoEmail = 230,
        [ExportColumn(ExcelColumnType.String, Title = "收件人邮编", Tooltip = "示例：ATv_1545", Width = 150)]
        ShipOrderZIP = 240,
        [ExportColumn(ExcelColumnType.String, Title = "收件人传真", Tooltip = "示例：1511", Width = 150)]
        ShipOrderFax = 250,
        [ExportColumn(ExcelColumnType.String, Title = "订单备注", Tooltip = "示例：邵阳", Width = 150)]
        LocalRemark = 260,
        /// <summary>
        /// Weight is titled in grams, so values here are gram amounts such as the sample 10.9.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "重量(g)", Tooltip = "示例：10.9", Width = 150)]
        Weight = 270,
        [ExportColumn(ExcelColumnType.String, Title = "日期", Tooltip = "示例：2020-09-08", Width = 150)]
        GoodsSendTime = 280,
        /// <summary>
        /// The columns from 290 to 340 describe the products in the package: code, quantity, unit,
        /// product ID, display text and product remark.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "编码", Tooltip = "示例：2020-09-08", Width = 150)]
        StoreCode = 290,
        [ExportColumn(ExcelColumnType.String, Title = "数量", Tooltip = "示例：2020-09-08", Width = 150)]
        ProductQuantity = 300,
        [ExportColumn(ExcelColumnType.String, Title = "单位", Tooltip = "示例：2020-09-08", Width = 150)]
        ShowProductUnit = 310,
        [ExportColumn(ExcelColumnType.String, Title = "产品ID", Tooltip = "示例：2020-09-08", Width = 150)]
        ProductIds = 320,
        [ExportColumn(ExcelColumnType.String, Title = "产品信息", Tooltip = "示例：2020-09-08", Width = 150)]
        SkuDisplayText = 330,
        [ExportColumn(ExcelColumnType.String, Title = "产品备注", Tooltip = "示例：2020-09-08", Width = 150)]
        ProductRemark = 340,
    }
}
