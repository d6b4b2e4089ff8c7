/*
 * Lays out the columns of an inventory item export: 23 members numbered 10 to 230 in steps of 10,
 * declared in numeric order. Every column is declared as ExcelColumnType.String with Width 150,
 * including the quantity, cost, weight, time and yes/no columns. The Tooltip samples show the text
 * each cell is expected to hold, such as 否 for the yes/no fields.
 */
using System;

namespace JSON.GTA.Excel
{
    public enum InventoryInformation
    {
        /// <summary>
        /// InventorySku repeats ten of these members with the same names, values, titles and
        /// samples. A change to one of those ten here should be matched there to keep the two sets
        /// in step.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "商家编码", Tooltip = "示例：Sku01", Width = 150)]
        Sku = 10,

        [ExportColumn(ExcelColumnType.String, Title = "产品简要", Tooltip = "示例：Aqara Smart LED Bulb 9W", Width = 150)]
        Name = 20,

        [ExportColumn(ExcelColumnType.String, Title = "库存数量", Tooltip = "示例：100", Width = 150)]
        Quantity = 30,

        [ExportColumn(ExcelColumnType.String, Title = "分类", Tooltip = "示例：未分类", Width = 150)]
        CategoryName = 40,

        /// <summary>
        /// Property, Url and Image are the only columns here without a Tooltip. Image is a String
        /// column, not ExcelColumnType.Image.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "属性", Width = 150)]
        Property = 50,

        [ExportColumn(ExcelColumnType.String, Title = "产品URL", Width = 150)]
        Url = 60,

        [ExportColumn(ExcelColumnType.String, Title = "产品图片", Width = 150)]
        Image = 70,

        /// <summary>
        /// Both time columns give a sample in year-month-day hour:minute:second layout, with a
        /// space between the date and the time.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "创建时间", Tooltip = "示例：2019-11-05 15:52:09", Width = 150)]
        CreatedTimeUtc = 80,

        [ExportColumn(ExcelColumnType.String, Title = "更新时间", Tooltip = "示例：2019-11-05 15:52:09", Width = 150)]
        UpdatedTimeUtc = 90,

        [ExportColumn(ExcelColumnType.String, Title = "报关价值", Tooltip = "示例：61.41", Width = 150)]
        DeclaredValue = 100,

        [ExportColumn(ExcelColumnType.String, Title = "重量", Tooltip = "示例：0.3", Width = 150)]
        Weight = 110,

        [ExportColumn(ExcelColumnType.String, Title = "中文报关品名", Tooltip = "示例：LED灯泡灯管", Width = 150)]
        CHDeclareName = 120,

        [ExportColumn(ExcelColumnType.String, Title = "英文报关品名", Tooltip = "示例：LED Bulbs & Tubes", Width = 150)]
        ENDeclareName = 130,

        [ExportColumn(ExcelColumnType.String, Title = "备注", Tooltip = "示例：含电", Width = 150)]
        Remark = 140,

        [ExportColumn(ExcelColumnType.String, Title = "含有电池", Tooltip = "示例：否", Width = 150)]
        Battery = 150,

        [ExportColumn(ExcelColumnType.String, Title = "是否在售", Tooltip = "示例：否", Width = 150)]
        OnSale = 160,

        [ExportColumn(ExcelColumnType.String, Title = "最低库存", Tooltip = "示例：100", Width = 150)]
        MinStockQuantity = 170,

        [ExportColumn(ExcelColumnType.String, Title = "单位成本", Tooltip = "示例：61.41", Width = 150)]
        UnitCost = 180,

        [ExportColumn(ExcelColumnType.String, Title = "化妆品(非液体)", Tooltip = "示例：否", Width = 150)]
        IsLiquid = 190,

        [ExportColumn(ExcelColumnType.String, Title = "含有纯电池", Tooltip = "示例：否", Width = 150)]
        IsPureBattery = 200,

        [ExportColumn(ExcelColumnType.String, Title = "海关编码", Tooltip = "示例：85412411", Width = 150)]
        CustomsCode = 210,

        [ExportColumn(ExcelColumnType.String, Title = "仓位", Tooltip = "示例：东莞10-1", Width = 150)]
        Positions = 220,

        [ExportColumn(ExcelColumnType.String, Title = "图片路径", Tooltip = "示例：http://ae01.alicdn.com/kf/H2a1e9ab5480940c39695fc7166795e6af.jpg", Width = 150)]
        ImageUrl = 230,
    }

  
}
