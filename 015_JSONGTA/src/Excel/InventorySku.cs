/*
 * Declares a ten-column subset of InventoryInformation for SKU-level inventory rows, keeping each
 * member's name, value, Title and Tooltip identical to its counterpart there. Declaration order
 * differs from numeric order: CategoryName, at 40, comes after OnSale at 160. Values such as 20
 * and 50 are unused here because those members are not part of this subset.
 */
using System;

namespace JSON.GTA.Excel
{
    public enum InventorySku
    {
        [ExportColumn(ExcelColumnType.String, Title = "商家编码", Tooltip = "示例：Sku01", Width = 150)]
        Sku = 10,

        [ExportColumn(ExcelColumnType.String, Title = "库存数量", Tooltip = "示例：100", Width = 150)]
        Quantity = 30,

        [ExportColumn(ExcelColumnType.String, Title = "最低库存", Tooltip = "示例：100", Width = 150)]
        MinStockQuantity = 170,

        [ExportColumn(ExcelColumnType.String, Title = "报关价值", Tooltip = "示例：61.41", Width = 150)]
        DeclaredValue = 100,

        [ExportColumn(ExcelColumnType.String, Title = "重量", Tooltip = "示例：0.3", Width = 150)]
        Weight = 110,

        [ExportColumn(ExcelColumnType.String, Title = "单位成本", Tooltip = "示例：61.41", Width = 150)]
        UnitCost = 180,

        [ExportColumn(ExcelColumnType.String, Title = "是否在售", Tooltip = "示例：否", Width = 150)]
        OnSale = 160,

        [ExportColumn(ExcelColumnType.String, Title = "分类", Tooltip = "示例：未分类", Width = 150)]
        CategoryName = 40,

        [ExportColumn(ExcelColumnType.String, Title = "化妆品(非液体)", Tooltip = "示例：否", Width = 150)]
        IsLiquid = 190,

        [ExportColumn(ExcelColumnType.String, Title = "含有纯电池", Tooltip = "示例：否", Width = 150)]
        IsPureBattery = 200,
    }

}
