using System;
using JSON.GTA.GtaAttribute;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Excel
{
    /// <summary>
    /// 产品导出格式实体类
    /// </summary>
    public enum ShopifyProductExcelColumn
    {
        /// <summary>
        /// 图片链接
        /// </summary>
        [ExportColumn(ExcelColumnType.Image, Title = "图片1(主图)")]
        Image = 1,

        /// <summary>
        /// 产品类别
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "分类")]
        ProductType = 2,

        /// <summary>
        /// 标题
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "标题")]
        Title = 3,

        /// <summary>
        /// 产品标签
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "产品标签")]
        Tags = 4,

        /// <summary>
        /// 详情页
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "产品描述")]
        Detail = 5,

        /// <summary>
        /// 产品ID
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "产品ID")]
        ProductID = 6,

        /// <summary>
        /// 供应商
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "产品供应商")]
        Vendor = 7,

        /// <summary>
        /// 图片连接
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "主图(URL地址)")]
        ImageUrls = 8,

        /// <summary>
        /// 规格属性本地
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "规格属性-ID", ChildObj = ChildType.Product)]
        VariantLocalId = 9,

        /// <summary>
        /// 销售价
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "规格属性-销售价", ChildObj = ChildType.Product)]
        Price = 10,

        /// <summary>
        /// 零售价
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "规格属性-零售价", ChildObj = ChildType.Product)]
        ComparePrice = 11,

        /// <summary>
        /// 库存支持
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "规格属性-库存支持", ChildObj = ChildType.Product)]
        InventoryPolicy = 12,

        /// <summary>
        /// SKU
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "规格属性-SKU编码", ChildObj = ChildType.Product)]
        Sku = 13,
        /// <summary>
        /// 条形码
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "规格属性-条形码", ChildObj = ChildType.Product)]
        Barcode = 14,

        /// <summary>
        /// 重量
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "规格属性-重量（KG）", ChildObj = ChildType.Product)]
        Weight = 15,

        /// <summary>
        /// 是否需要运输
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "规格属性-是否需要运输", ChildObj = ChildType.Product)]
        RequiresShipping = 16,

        /// <summary>
        /// 产品属性名称
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "规格属性-Name", ChildObj = ChildType.Product)]
        VariantName = 17,

        /// <summary>
        /// 库存数量
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "规格属性-库存", ChildObj = ChildType.Product)]
        InventoryQuantity = 18,

        /// <summary>
        /// 产品属性
        /// </summary>
        [ExportColumn(ExcelColumnType.Image, Title = "规格属性-图片", ChildObj = ChildType.Product)]
        AttributesImage = 19,

        /// <summary>
        /// 产品属性
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "规格属性-图片(URL地址)", ChildObj = ChildType.Product)]
        AttributesImageUrl = 21,

        /// <summary>
        /// 产品标识
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "标识(不可修改)", IsShow = "Collapsed", IsSelected = true)]
        Guid = 600,

        /// <summary>
        /// 本地序号
        /// </summary>
        [ExportColumn(ExcelColumnType.Int, Title = "本地序号(不可修改)", IsShow = "Collapsed", IsSelected = true)]
        ID = 601
    }
}
