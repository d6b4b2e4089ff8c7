/*
 * Defines four columns that pair a product SKU with its overseas warehouse SKU and warehouse name,
 * plus an UpdateTime DataTime column. Values run from 10 to 40, and every column sets IsSelected =
 * true.
 */
using System;

namespace JSON.GTA.Excel
{
    public enum OverseaLocationExcelColum
    {
        [ExportColumn(ExcelColumnType.String, Title = "产品SKU", IsSelected = true)]
        ProductSKU = 10,
        [ExportColumn(ExcelColumnType.String, Title = "海外仓SKU", IsSelected = true)]
        OverseaLocationSKU = 20,
        [ExportColumn(ExcelColumnType.String, Title = "海外仓名称", IsSelected = true)]
        OverseaLocationName = 30,
        [ExportColumn(ExcelColumnType.DataTime, Title = "修改时间", IsSelected = true)]
        UpdateTime = 40,
    }
}
