/*
 * Defines the 14 columns of a purchase list export, numbered 10 to 140 in steps of 10 in
 * declaration order. Each column sets IsSelected = true and Width 150.
 */
using System;

namespace JSON.GTA.Excel
{
    public enum InventoryPurchaseNote
    {
        [ExportColumn(ExcelColumnType.String, Title = "采购编号", Tooltip = "示例：14774", IsSelected = true, Width = 150)]
        SeqId = 10,

        /// <summary>
        /// Image is the only ExcelColumnType.Image column here and the only one without a Tooltip.
        /// It sets Width but no Height.
        /// </summary>
        [ExportColumn(ExcelColumnType.Image, Title = "图片", IsSelected = true, Width = 150)]
        Image = 20,

        [ExportColumn(ExcelColumnType.String, Title = "商家编码", Tooltip = "示例：YJ18002-White", IsSelected = true, Width = 150)]
        Sku = 30,

        [ExportColumn(ExcelColumnType.String, Title = "产品名称", IsSelected = true, Width = 150, Tooltip = "示例：12pcs Organza Drawstring Candy Favor Bag")]
        Name = 40,
        [ExportColumn(ExcelColumnType.String, Title = "单位成本", IsSelected = true, Width = 150, Tooltip = "示例：14")]
        UnitCost = 50,
        /// <summary>
        /// The three sales columns differ only in the day window named in their titles: 7, 30 and
        /// 60 days. Each is titled as a daily figure.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "7天日销量", IsSelected = true, Width = 150, Tooltip = "示例：14")]
        WeekAvgSale = 60,
        [ExportColumn(ExcelColumnType.String, Title = "30天日销量", IsSelected = true, Width = 150, Tooltip = "示例：14")]
        MonthAvgSale = 70,
        [ExportColumn(ExcelColumnType.String, Title = "60天日销量", IsSelected = true, Width = 150, Tooltip = "示例：14")]
        SixtyDaysAvgSale = 80,
        [ExportColumn(ExcelColumnType.String, Title = "产品属性", IsSelected = true, Width = 150, Tooltip = "示例：14")]
        Property = 90,
        [ExportColumn(ExcelColumnType.String, Title = "备注", IsSelected = true, Width = 150, Tooltip = "示例：14")]
        Remark = 100,
        [ExportColumn(ExcelColumnType.String, Title = "仓位", IsSelected = true, Width = 150, Tooltip = "示例：14")]
        Positions = 110,
        [ExportColumn(ExcelColumnType.String, Title = "产品URL", IsSelected = true, Width = 150, Tooltip = "示例：14")]
        Url = 120,
        /// <summary>
        /// By their titles, PredictQuantity is the forecast purchase amount and PracticalQuantity
        /// the amount actually purchased.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "采购预报数量", Tooltip = "示例：14", IsSelected = true, Width = 150)]
        PredictQuantity = 130,
        [ExportColumn(ExcelColumnType.String, Title = "采购数量", Tooltip = "示例：14", IsSelected = true, Width = 150)]
        PracticalQuantity = 140,
    }
}
