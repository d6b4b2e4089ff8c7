/*
 * Declares the columns of the product spreadsheet export. Each member's ExportColumn attribute
 * gives the cell type and the header Title, and the integer value identifies the column.
 * Product-level columns use values 1–70. Members flagged ChildObj = ChildType.Product describe
 * per-specification data and sit in the 530–601 block, which also holds Guid (600); Guid has no
 * such flag. Reference-image columns use 700–740. Only ID and Guid set IsSelected = true with
 * IsShow "Collapsed", and both headers mark the column as not editable. In the child block, value
 * order differs from declaration order, and Enum.GetValues lists members by value.
 */
using System;
using System.Windows;
using JSON.GTA.GtaAttribute;
using JSON.GTA.API.Contract;
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Excel
{
    /// <summary>
    /// 产品导出格式实体类
    /// </summary>
    public enum ProductExcelColumn
    {
        /// <summary>
        /// 图片链接
        /// </summary>
        [ExportColumn(ExcelColumnType.Image, Title = "图片1(主图)")]
        Image = 1,

        /// <summary>
        /// String-typed companion to member 1: the same image slot written as text, where member 1
        /// uses the Image cell type. The same pairing recurs for MainFigure2–6 with LmageLinks1–6,
        /// and for Property_Image with Property_Images.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "图片路径")]
        Images = 2,

        /// <summary>
        /// 本地序号
        /// </summary>
        [ExportColumn(ExcelColumnType.Int, Title = "本地序号(不可修改)", IsShow = "Collapsed", IsSelected = true)]
        ID = 3,

        /// <summary>
        /// 标题
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "标题")]
        Subject = 4,

        /// <summary>
        /// A yes/no column declared as String, so its value is written as text. IsPackSell (41) is
        /// the only member here that uses the Boolean cell type.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "是否为淘宝代销")]
        IsTaobao = 5,

        /// <summary>
        /// Plain text column with no extra attribute settings, like most members in the 1–70 range.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "品牌")]
        Brand = 6,

        /// <summary>
        /// The category appears twice: this String column holds its name, and CategoryId (8) holds
        /// it under the Int cell type.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "类目")]
        CategoryName = 7,

        /// <summary>
        /// Int column. The other Int members among product columns are ID (3), DeliveryTime (36),
        /// BulkOrder, BulkDiscount and the three package sizes.
        /// </summary>
        [ExportColumn(ExcelColumnType.Int, Title = "产品分类")]
        CategoryId = 8,

        /// <summary>
        /// String column, so grouping identifiers are written as text even though CategoryId uses
        /// Int.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "产品分组")]
        GroupIds = 9,

        /// <summary>
        /// 产品ID
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "线上ID")]
        ProductId = 10,

        /// <summary>
        /// 零售价
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "零售价")]
        MaxPrice = 11,

        /// <summary>
        /// Yes/no column typed as String. The related wholesale settings, BulkOrder (43) and
        /// BulkDiscount (44), are Int columns.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "是否批发销售")]
        IsBulk = 12,

        /// <summary>
        /// 可售库存
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "库存")]
        IpmSkuStock = 13,

        /// <summary>
        /// Online and local status get separate String columns, OnlineState (14) and LocalState
        /// (15), adjacent in value order.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "线上状态")]
        OnlineState = 14,

        /// <summary>
        /// Local counterpart of OnlineState; the two are independent columns.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "本地状态")]
        LocalState = 15,

        /// <summary>
        /// The member name CurrentShop and its freight-template Title differ, so renaming either
        /// one does not change the other.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "运费模板")]
        CurrentShop = 16,


        /// <summary>
        /// 产品来源
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "来源")]
        SourceList = 17,

        /// <summary>
        /// DataTime, the spelling used by ExcelColumnType, marks a date-time cell. Only UpdateTime,
        /// WsOfflineDate and OnlineUpdateTime use it.
        /// </summary>
        [ExportColumn(ExcelColumnType.DataTime, Title = "修改时间")]
        UpdateTime = 18,


        /// <summary>
        /// Date-time column like UpdateTime. The publish time GmtCreate (53), by contrast, is
        /// exported as String.
        /// </summary>
        [ExportColumn(ExcelColumnType.DataTime, Title = "下架时间")]
        WsOfflineDate = 19,

        /// <summary>
        /// 商家编码
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "商家编码")]
        SkuCode = 20,

        /// <summary>
        /// 浏览量
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "30天浏览量")]
        TotalPv = 21,

        /// <summary>
        /// 销售量
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "30天销售量")]
        OrderCnt = 22,

        /// <summary>
        /// 曝光量
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "30天曝光量")]
        ExpCnt = 23,

        /// <summary>
        /// 加收藏人数
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "30天加收藏夹人数")]
        ClickScjByrCnt = 24,

        /// <summary>
        /// 加购物车人数
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "30天加购物车人数")]
        ClickGwcByrCnt = 25,


        /// <summary>
        /// 7浏览量
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "7天浏览量")]
        TotalPvSeven = 26,

        /// <summary>
        /// 7销售量
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "7天销售量")]
        OrderCntSeven = 27,

        /// <summary>
        /// 7 曝光量
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "7天曝光量")]
        ExpCntSeven = 28,

        /// <summary>
        /// 7 加收藏人数
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "7天加收藏夹人数")]
        ClickScjByrCntSeven = 29,

        /// <summary>
        /// 7 加购物车人数
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "7天加购物车人数")]
        ClickGwcByrCntSeven = 30,

        /// <summary>
        /// Text column for a diagnosis result. It opens the listing-detail columns 31–37, which
        /// follow the 7-day and 30-day Numeric statistics.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "诊断结果")]
        DiagnosisName = 31,

        /// <summary>
        /// Despite the ID suffix, this column is String-typed, so unit identifiers are written as
        /// text.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "计量单位")]
        UnitID = 32,


        /// <summary>
        /// Text column. The related take-down time is WsOfflineDate (19), a DataTime column.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "下架原因")]
        OfflineReason = 33,

        /// <summary>
        /// There are two validity columns, online (34) and local (35), and both are Numeric.
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "线上有效期")]
        EffectivityDay = 34,

        [ExportColumn(ExcelColumnType.Numeric, Title = "有效期")]
        WsValidNum = 35,

        /// <summary>
        /// Int rather than Numeric, so the delivery period is a whole number here, while weights
        /// and statistics use Numeric.
        /// </summary>
        [ExportColumn(ExcelColumnType.Int, Title = "发货期")]
        DeliveryTime = 36,

        /// <summary>
        /// Numeric weight with the kilogram unit in its header. AddWeight (46) and AddWeight1 (70)
        /// are separate weight columns, typed String and Numeric.
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "重量（kg）")]
        GrossWeight = 37,

        /// <summary>
        /// 详情页
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "详情描述(纯文本-英文)", Tooltip = "仅支持导出，不支持修改！")]
        DetailTxt = 38,

        /// <summary>
        /// 系统属性
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "系统属性")]
        PropertyList = 39,

        /// <summary>
        /// 自定义属性
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "自定义属性")]
        CustomPropertyList = 40,

        /// <summary>
        /// 自定义计重
        /// </summary>
        [ExportColumn(ExcelColumnType.Boolean, Title = "是否自定义计重")]
        IsPackSell = 41,

        /// <summary>
        /// 销售方式
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "销售方式")]
        SellingPattern = 42,

        /// <summary>
        /// 批发最小数量
        /// </summary>
        [ExportColumn(ExcelColumnType.Int, Title = "批发最小数量")]
        BulkOrder = 43,

        /// <summary>
        /// 批发优惠百分比
        /// </summary>
        [ExportColumn(ExcelColumnType.Int, Title = "批发优惠百分比")]
        BulkDiscount = 44,

        /// <summary>
        /// 服务模板
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "服务模板")]
        PromiseTemplateID = 45,

        /// <summary>
        /// 产品包装后的重量
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "产品包装后的重量")]
        AddWeight = 46,

        /// <summary>
        /// 产品包装尺寸（长）
        /// </summary>
        [ExportColumn(ExcelColumnType.Int, Title = "产品包装尺寸(长)")]
        PackageLength = 47,

        /// <summary>
        /// 产品包装尺寸（宽）
        /// </summary>
        [ExportColumn(ExcelColumnType.Int, Title = "产品包装尺寸(宽)")]
        PackageWidth = 48,

        /// <summary>
        /// 产品包装尺寸（高）
        /// </summary>
        [ExportColumn(ExcelColumnType.Int, Title = "产品包装尺寸(高)")]
        PackageHeight = 49,

        /// <summary>
        /// 区域调价规则
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "区域调价")]
        NationalQuoteConfiguration = 51,

        /// <summary>
        /// 自定义信息
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "自定义信息")]
        ProductRefrence = 52,

        /// <summary>
        /// Publish time exported as String, unlike the DataTime columns UpdateTime, WsOfflineDate
        /// and OnlineUpdateTime.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "发布时间")]
        GmtCreate = 53,

        /// <summary>
        /// Lot quantity typed as String even though it is a count.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "打包数量")]
        LotNum = 54,

        /// <summary>
        /// 产品的前台地址
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "产品前台地址")]
        FrontDeskAddress = 55,

        /// <summary>
        /// Plain text model column. The gallery columns that follow are MainFigure2–6 (57–61) as
        /// images, then LmageLinks1–6 (62–67) as text.
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "产品型号")]
        ProductModel = 56,

        /// <summary>
        /// 主图2
        /// </summary>
        [ExportColumn(ExcelColumnType.Image, Title = "主图2")]
        MainFigure2 = 57,

        /// <summary>
        /// 主图3
        /// </summary>
        [ExportColumn(ExcelColumnType.Image, Title = "主图3")]
        MainFigure3 = 58,

        /// <summary>
        /// 主图4
        /// </summary>
        [ExportColumn(ExcelColumnType.Image, Title = "主图4")]
        MainFigure4 = 59,

        /// <summary>
        /// 主图5
        /// </summary>
        [ExportColumn(ExcelColumnType.Image, Title = "主图5")]
        MainFigure5 = 60,

        /// <summary>
        /// 主图6
        /// </summary>
        [ExportColumn(ExcelColumnType.Image, Title = "主图6")]
        MainFigure6 = 61,

        /// <summary>
        /// 主图1(链接)
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "主图1(链接)")]
        LmageLinks1 = 62,

        /// <summary>
        /// 主图2(链接)
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "主图2(链接)")]
        LmageLinks2 = 63,

        /// <summary>
        /// 主图3(链接)
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "主图3(链接)")]
        LmageLinks3 = 64,

        /// <summary>
        /// 主图4(链接)
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "主图4(链接)")]
        LmageLinks4 = 65,

        /// <summary>
        /// 主图5(链接)
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "主图5(链接)")]
        LmageLinks5 = 66,

        /// <summary>
        /// 主图6(链接)
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "主图6(链接)")]
        LmageLinks6 = 67,

        /// <summary>
        /// 自定义计重购买数量
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "买家购买数量")]
        BaseUnit = 68,

        /// <summary>
        /// 自定义计重数量增加
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "每多购买数量")]
        AddUnit = 69,

        /// <summary>
        /// 自定义计重重量增加
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "增加重量")]
        AddWeight1 = 70,


        #region 产品对应的子属性 530 起开始编号

        /// <summary>
        /// 阿里的规格属性
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "规格属性", ChildObj = ChildType.Product)]
        PriceProperty = 530,

        /// <summary>
        /// 阿里的规格属性值ID
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "规格属性ID(不可修改)", ChildObj = ChildType.Product)]
        PricePropertyID = 580,


        /// <summary>
        /// 规格属性的可售库存
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "规格属性-库存", ChildObj = ChildType.Product)]
        Property_IpmSkuStock = 540,

        /// <summary>
        /// 规格属性的售价
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "规格属性-价格", ChildObj = ChildType.Product)]
        Property_Price = 550,

        /// <summary>
        /// 规格属性的SKU编码
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "规格属性-商家编码", ChildObj = ChildType.Product)]
        Property_Sku = 560,

        /// <summary>
        /// Per-specification picture: Image type with ChildObj = ChildType.Product. Its text
        /// companion is Property_Images (590).
        /// </summary>
        [ExportColumn(ExcelColumnType.Image, Title = "规格属性-图片", ChildObj = ChildType.Product)]
        Property_Image = 570,


        /// <summary>
        /// Declared after 570 but valued 590. Enum.GetValues orders members by value, so in that
        /// listing PricePropertyID (580) falls between Property_Image and this member, followed by
        /// Guid (600) and Property_CustomName (601).
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "规格属性-图片路径", ChildObj = ChildType.Product)]
        Property_Images = 590,


        /// <summary>
        /// 产品标识
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "标识(不可修改)", IsShow = "Collapsed", IsSelected = true)]
        Guid = 600,

        /// <summary>
        /// 规格属性名称
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "规格属性-自定义名称", ChildObj = ChildType.Product)]
        Property_CustomName = 601,
        #endregion


        #region 比价参考图

        /// <summary>
        /// 白底图
        /// </summary>
        [ExportColumn(ExcelColumnType.Image, Title = "白底图")]
        WhiteBaseMap = 700,

        /// <summary>
        /// 白底图(链接)
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "白底图(链接)")]
        WhiteBaseMapLink = 710,

        /// <summary>
        /// 场景图
        /// </summary>
        [ExportColumn(ExcelColumnType.Image, Title = "场景图")]
        SceneMap = 720,

        /// <summary>
        /// 场景图(链接)
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "场景图(链接)")]
        SceneMapLink = 730,

        /// <summary>
        /// 线上修改时间(北京)
        /// </summary>
        [ExportColumn(ExcelColumnType.DataTime, Title = "线上修改时间(北京)")]
        OnlineUpdateTime = 740,
        #endregion
    }
}
