/*
 * Each member of ShopeeProductExcelColumn names one column of the Shopee product spreadsheet, and
 * its ExportColumn attribute supplies the cell type and header title used on export. The numeric
 * values set the column order, with gaps between them. Each product image is a pair: an Image
 * column, then a String column holding its link at the next value. A second block of members
 * reuses those values under other names, so two names can denote one column. The members from 601
 * to 606 are new values that carry no ExportColumn attribute.
 */
using JSON.GTA.Excel;
using System;

namespace JSON.GTA.Shopee.Entity.Enum
{
    /// <summary>
    /// Several members share a value, so Enum.ToString or Enum.GetName on such a value may return
    /// either name; use the member itself where one spelling matters.
    /// </summary>
    public enum ShopeeProductExcelColumn
    {
        /// <summary>
        /// ID and Guid are the only columns with IsSelected = true, and both titles mark them as
        /// not editable.
        /// </summary>
        [ExportColumn(ExcelColumnType.Number, Title = "本地序号(不可修改)", IsSelected = true)] ID = 3,

        [ExportColumn(ExcelColumnType.Image, Title = "封面图片")] CoverPhoto = 4,

        [ExportColumn(ExcelColumnType.String, Title = "封面图片(链接)")] CoverPictureLink = 5,

        /// <summary>
        /// ProductID is exported as Decimal, while ID uses Number.
        /// </summary>
        [ExportColumn(ExcelColumnType.Decimal, Title = "产品ID")] ProductID = 10,

        [ExportColumn(ExcelColumnType.String, Title = "产品名称")] ProductName = 20,

        [ExportColumn(ExcelColumnType.String, Title = "产品描述")] ProductDescribe = 30,

        [ExportColumn(ExcelColumnType.String, Title = "是否预购")] IsPreorder = 40,

        [ExportColumn(ExcelColumnType.Number, Title = "出货天数")] ShipToDays = 50,

        [ExportColumn(ExcelColumnType.String, Title = "商品保存状况")] Condition = 60,

        [ExportColumn(ExcelColumnType.String, Title = "主商品货号")] Sku = 70,

        [ExportColumn(ExcelColumnType.String, Title = "产品分类")] ProductClassify = 80,

        [ExportColumn(ExcelColumnType.String, Title = "品牌")] BrandName = 90,

        [ExportColumn(ExcelColumnType.Decimal, Title = "价格")] ProductPrice = 100,

        [ExportColumn(ExcelColumnType.Number, Title = "数量")] ProductNumber = 110,

        /// <summary>
        /// The values jump from 110 to 130, and no member uses 120.
        /// </summary>
        [ExportColumn(ExcelColumnType.Decimal, Title = "重量")] ProductWeight = 130,

        /// <summary>
        /// The package dimensions are typed String while weight is Decimal, so these cells are
        /// exported as text.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "包裹长")] PackageLength = 140,

        [ExportColumn(ExcelColumnType.String, Title = "包裹宽")] PackageWidth = 141,

        [ExportColumn(ExcelColumnType.String, Title = "包裹高")] PackageHeight = 142,

        [ExportColumn(ExcelColumnType.String, Title = "线上状态")] OnlineStatus = 143,

        [ExportColumn(ExcelColumnType.String, Title = "本地状态")] LocalStatus = 144,

        [ExportColumn(ExcelColumnType.Date, Title = "本地更新时间")] UpdateTime = 145,

        [ExportColumn(ExcelColumnType.Date, Title = "线上创建时间")] OnlineCreateTime = 146,

        [ExportColumn(ExcelColumnType.Date, Title = "线上更新时间")] OnlineUpdateTime = 147,

        [ExportColumn(ExcelColumnType.String, Title = "商品描述")] Detail = 148,



        /// <summary>
        /// Image slots start at 2 because the cover photo at 4 and its link at 5 serve as the first
        /// image, as the aliases Image1 and Image1_1 show.
        /// </summary>
        [ExportColumn(ExcelColumnType.Image, Title = "主图2")] Images2 = 149,

        [ExportColumn(ExcelColumnType.String, Title = "主图2(链接)")] Images2Link = 150,

        [ExportColumn(ExcelColumnType.Image, Title = "主图3")] Images3 = 151,

        [ExportColumn(ExcelColumnType.String, Title = "主图3(链接)")] Images3Link = 152,

        [ExportColumn(ExcelColumnType.Image, Title = "主图4")] Images4 = 153,

        [ExportColumn(ExcelColumnType.String, Title = "主图4(链接)")] Images4Link = 154,

        [ExportColumn(ExcelColumnType.Image, Title = "主图5")] Images5 = 155,

        [ExportColumn(ExcelColumnType.String, Title = "主图5(链接)")] Images5Link = 156,

        [ExportColumn(ExcelColumnType.Image, Title = "主图6")] Images6 = 157,

        [ExportColumn(ExcelColumnType.String, Title = "主图6(链接)")] Images6Link = 158,

        [ExportColumn(ExcelColumnType.Image, Title = "主图7")] Images7 = 159,

        [ExportColumn(ExcelColumnType.String, Title = "主图7(链接)")] Images7Link = 160,

        [ExportColumn(ExcelColumnType.Image, Title = "主图8")] Images8 = 161,

        [ExportColumn(ExcelColumnType.String, Title = "主图8(链接)")] Images8Link = 162,

        [ExportColumn(ExcelColumnType.Image, Title = "主图9")] Images9 = 163,

        [ExportColumn(ExcelColumnType.String, Title = "主图9(链接)")] Images9Link = 164,

        [ExportColumn(ExcelColumnType.Image, Title = "尺码图")] SizeChart = 165,

        /// <summary>
        /// Columns marked ChildObj = ChildType.Attribute hold per-variation data; the values 167
        /// and 168 are unused between ShopeeVariation and SpecificationsName.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "商品规格", ChildObj = ChildType.Attribute)] ShopeeVariation = 166,

        [ExportColumn(ExcelColumnType.String, Title = "规格属性-ID", ChildObj = ChildType.Attribute)] SpecificationsName = 169,

        [ExportColumn(ExcelColumnType.String, Title = "规格属性-数量", ChildObj = ChildType.Attribute)] SpecificationsNumber = 170,

        [ExportColumn(ExcelColumnType.String, Title = "规格属性-价格", ChildObj = ChildType.Attribute)] SpecificationsPrice = 180,

        [ExportColumn(ExcelColumnType.String, Title = "规格属性-商品货号", ChildObj = ChildType.Attribute)] SpecificationsSku = 190,

        [ExportColumn(ExcelColumnType.Image, Title = "规格属性-商品规格图片", ChildObj = ChildType.Attribute)] SpecificationPicture = 191,

        [ExportColumn(ExcelColumnType.String, Title = "规格属性-商品规格图片链接", ChildObj = ChildType.Attribute)] SpecificationPictureLink = 192,
        
        /// <summary>
        /// Of the three wholesale columns, only this maximum-quantity one carries ChildObj; the
        /// minimum quantity at 194 and unit price at 195 do not.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "批发价-最大数量", ChildObj = ChildType.Attribute)] WholesaleMaxQuantity = 193,

        [ExportColumn(ExcelColumnType.String, Title = "批发价-最小数量")] WholesaleMinQuantity = 194,

        [ExportColumn(ExcelColumnType.String, Title = "批发价-单价")] WholesaleUnitPrice = 195,

        /// <summary>
        /// Guid sits at 600, apart from every other column, and is also given IsShow = "Collapsed";
        /// the alias block continues numbering from 601.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "标识(不可修改)", IsShow = "Collapsed", IsSelected = true)] Guid = 600,

        // The names the product export (ProductBLL) gives the same columns.
        ProductLocalId = ID,
        CurrentShop = 601,
        OnlineId = ProductID,
        Subject = ProductName,
        PreOrder = IsPreorder,
        /// <summary>
        /// Condition_1 is a new value, 602, not an alias of Condition at 60.
        /// </summary>
        Condition_1 = 602,
        Category = ProductClassify,
        Price = ProductPrice,
        Stock = ProductNumber,
        Weight = ProductWeight,
        VariationName = SpecificationsName,
        VariationStock = SpecificationsNumber,
        VariationPrice = SpecificationsPrice,
        VariationSku = SpecificationsSku,
        VariationVariationValue = ShopeeVariation,
        /// <summary>
        /// VariationAllStock, AllStock and AllPrice get values of their own instead of reusing
        /// existing columns.
        /// </summary>
        VariationAllStock = 603,
        AllStock = 604,
        AllPrice = 605,
        Image1 = CoverPhoto,
        Image1_1 = CoverPictureLink,
        Image2 = Images2,
        Image2_1 = Images2Link,
        Image3 = Images3,
        Image3_1 = Images3Link,
        Image4 = Images4,
        Image4_1 = Images4Link,
        Image5 = Images5,
        Image5_1 = Images5Link,
        Image6 = Images6,
        Image6_1 = Images6Link,
        Image7 = Images7,
        Image7_1 = Images7Link,
        Image8 = Images8,
        Image8_1 = Images8Link,
        Image9 = Images9,
        Image9_1 = Images9Link,
        VariationImg = SpecificationPicture,
        VariationImg2 = SpecificationPictureLink,
        Brand = BrandName,
        Status = OnlineStatus,
        Status_1 = LocalStatus,
        /// <summary>
        /// DetailImport at 606 is a separate value from Detail at 148.
        /// </summary>
        DetailImport = 606
    }
}
