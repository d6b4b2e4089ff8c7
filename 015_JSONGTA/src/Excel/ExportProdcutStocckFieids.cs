/*
 * Lists the six columns of a product stock export, numbered 1 to 6 with no gaps. Every column sets
 * IsSelected = true and none gives a Width or Tooltip. Only Price is Numeric; the rest are String.
 */
using System;

namespace JSON.GTA.Excel
{
    public enum ExportProdcutStocckFieids
    {
        [ExportColumn(ExcelColumnType.String, Title = "ID", IsSelected = true)]
        ProductId = 1,
        [ExportColumn(ExcelColumnType.String, Title = "标题", IsSelected = true)]
        Subject = 2,
        [ExportColumn(ExcelColumnType.String, Title = "规格属性", IsSelected = true)]
        DisplaySkuProperty = 3,
        [ExportColumn(ExcelColumnType.Numeric, Title = "零售价", IsSelected = true)]
        Price = 4,//Sku零售价格
        [ExportColumn(ExcelColumnType.String, Title = "商家编码", IsSelected = true)]
        SkuCode = 5,
        [ExportColumn(ExcelColumnType.String, Title = "线上库存", IsSelected = true)]
        SourceIpmSkuStock = 6,


    }
}
