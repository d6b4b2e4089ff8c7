/*
 * Defines the 33 columns of a dispute export. They run from the dispute and order identifiers
 * through buyer contact, product, refund and solution fields, then return logistics, and end with
 * the local order remark. Values step by 10 from 10 to 340, with 250 unused. No member sets
 * Tooltip, Width or IsSelected, so each column carries only a cell kind and a Title.
 */
using System;

namespace JSON.GTA.Excel
{
    public enum IssueExcelColumn
    {
        [ExportColumn(ExcelColumnType.Numeric, Title = "纠纷编号")]
        IssueID = 10,
        [ExportColumn(ExcelColumnType.String, Title = "店铺名称")]
        Nickname = 20,
        [ExportColumn(ExcelColumnType.String, Title = "订单号")]
        OrderID = 30,
        [ExportColumn(ExcelColumnType.String, Title = "纠纷状态")]
        IssueStatus = 40,
        [ExportColumn(ExcelColumnType.String, Title = "纠纷原因(中文)")]
        ReasonChinese = 50,
        [ExportColumn(ExcelColumnType.String, Title = "纠纷原因(英文)")]
        ReasonEnglish = 60,
        /// <summary>
        /// GmtCreate and GmtModified are the only DataTime columns here. SendGoodsTime and
        /// ExpiredDate also hold times but are declared String.
        /// </summary>
        [ExportColumn(ExcelColumnType.DataTime, Title = "创建时间")]
        GmtCreate = 70,
        [ExportColumn(ExcelColumnType.DataTime, Title = "修改时间")]
        GmtModified = 80,
        [ExportColumn(ExcelColumnType.String, Title = "买家名称")]
        BuyerName = 90,
        [ExportColumn(ExcelColumnType.String, Title = "买家手机")]
        BuyerMobile = 100,
        [ExportColumn(ExcelColumnType.String, Title = "买家电话")]
        BuyerPhone = 110,
        [ExportColumn(ExcelColumnType.String, Title = "国家")]
        CountryName = 120,
        /// <summary>
        /// ProductImageURI is an Image column with no Width or Height set.
        /// </summary>
        [ExportColumn(ExcelColumnType.Image, Title = "产品图片")]
        ProductImageURI = 130,
        [ExportColumn(ExcelColumnType.String, Title = "产品名称")]
        ProductName = 140,
        /// <summary>
        /// The Numeric columns are IssueID, ProductAmount, LimitRefundAmount and
        /// ActualRefundAmount. ProductQuantity is the single Int column.
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "产品单价")]
        ProductAmount = 150,
        [ExportColumn(ExcelColumnType.Int, Title = "数量")]
        ProductQuantity = 160,
        [ExportColumn(ExcelColumnType.String, Title = "属性")]
        SkuProperties = 170,
        /// <summary>
        /// LimitRefundAmount at 180 and ActualRefundAmount at 330 are separate columns: by title,
        /// the refund amount and the refund actually paid.
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "退款金额")]
        LimitRefundAmount = 180,
        [ExportColumn(ExcelColumnType.String, Title = "负责人")]
        ProductSellerOperator = 190,
        /// <summary>
        /// The three solution columns at 200, 210 and 220 hold the buyer's, the seller's and the
        /// platform's dispute plans, in that order.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "买家纠纷方案")]
        BuyerSolutionList = 200,
        [ExportColumn(ExcelColumnType.String, Title = "卖家纠纷方案")]
        SellerSolutionList = 210,
        [ExportColumn(ExcelColumnType.String, Title = "平台纠纷方案")]
        PlatformSolutionList = 220,
        [ExportColumn(ExcelColumnType.String, Title = "发货时间")]
        SendGoodsTime = 230,
        [ExportColumn(ExcelColumnType.String, Title = "物流方式")]
        LogisticsType = 240,
        [ExportColumn(ExcelColumnType.String, Title = "商家编码")]
        SkuCode = 260,
        [ExportColumn(ExcelColumnType.String, Title = "运单号")]
        TrackNumber = 270,
        [ExportColumn(ExcelColumnType.String, Title = "订单过期时间")]
        ExpiredDate = 280,
        [ExportColumn(ExcelColumnType.String, Title = "售后宝纠纷")]
        AfterSaleWarranty = 290,
        [ExportColumn(ExcelColumnType.String, Title = "退货物流")]
        BuyerReturnLogisticsCompany = 300,
        [ExportColumn(ExcelColumnType.String, Title = "退货运单号")]
        BuyerReturnLogisticsLpNo = 310,
        [ExportColumn(ExcelColumnType.String, Title = "收件人国家")]
        ReceiptCountry = 320,
        [ExportColumn(ExcelColumnType.Numeric, Title = "实际退款金额")]
        ActualRefundAmount = 330,
        [ExportColumn(ExcelColumnType.String, Title = "订单本地备注")]
        LocalRemark = 340,
    }
}
