/*
 * Declares the catalogue of order columns that can be picked for a spreadsheet export, as one enum
 * whose members each carry an ExportColumn attribute. That attribute gives the cell type, header
 * title, tooltip sample, and optional width, height, number format and text wrapping. The IsAli,
 * IsDH, IsWish and IsEbay flags say which of four platforms offer the column. ChildObj marks
 * columns whose values come from a child collection (order products or order packages) rather than
 * from the order itself. The code that reads these attributes is elsewhere; this file only
 * declares the data.
 */
using System;

namespace JSON.GTA.Excel
{
    /// <summary>
    /// Values are worked out at compile time from their expressions, for example BuyerLoginId =
    /// 20*7 = 140, ShopName = 40+10 = 50 and ShippingCostUSD = 40*14+30 = 590. The order-level
    /// members lie between 10 and 640, order-product members between 1010 and 1250, and
    /// order-package members between 2010 and 2100, and no two members share a value. ExpiredDate
    /// is listed in the package region but has the value 390 (40*9+30) and sets no ChildObj.
    /// ContactCountryCode sets IsDH = false explicitly, which gives the same result as leaving the
    /// flag out.
    /// </summary>
    public enum ExportOrderFields
    {
        #region 订单核心表
        /// <summary>
        /// 订单号
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单号", Tooltip = "示例：849******1594", Width = 150,
            IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        OrderId = 10,

        /// <summary>
        /// 买家Id
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "买家Id", Tooltip = "示例：ru107*****24", Width = 120, IsAli = true)]
        BuyerLoginId = 20*7,

        /// <summary>
        /// 买家昵称
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "买家昵称", Tooltip = "示例：Iv**n Pe***ov", IsAli = true)]
        BuyerName = 30,

        /// <summary>
        /// 注册国家简称
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "注册国家简称", Tooltip = "示例：RU", Width = 80, IsAli = true)]
        BuyerCountry = 70,

        /// <summary>
        /// 注册国家(中文)
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "注册国家(中文)", Tooltip = "示例：俄罗斯", IsAli = true)]
        BuyerCountryCn = 180,

        /// <summary>
        /// 注册国家(英文)
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "注册国家(英文)", Tooltip = "示例：Russian Federation", IsAli = true)]
        BuyerCountryEn = 220,

        /// <summary>
        /// 买家邮箱
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "买家邮箱", Tooltip = "示例：us******@mail.example", IsAli = true)]
        BuyerEmail = 620,


        /// <summary>
        /// 下单时间
        /// </summary>
        [ExportColumn(ExcelColumnType.DataTime, Title = "下单时间", Tooltip = "示例：2016-01-30 12:55", IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        GmtCreate = 270,

        /// <summary>
        /// 结束时间
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "结束时间", Tooltip = "示例：2016-01-30 12:55", IsAli = true)]
        GmtTradeEnd = 430,

        /// <summary>
        /// 付款时间
        /// </summary>
        [ExportColumn(ExcelColumnType.DataTime, Title = "付款时间", Tooltip = "示例：2016-01-30 12:55", IsAli = true, IsDH = true, IsEbay = true)]
        GmtPayment = 310,

        /// <summary>
        /// 发货时间
        /// </summary>
        [ExportColumn(ExcelColumnType.DataTime, Title = "发货时间", Tooltip = "示例：2017-10-01 00:00:00", IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        SendGoodsTime = 350,

        /// <summary>
        /// 店铺名
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "店铺名", Tooltip = "示例：速卖通店铺", Width = 150, IsAli = true, IsWish = true)]
        ShopName = 40+10,

        /// <summary>
        /// 订单线上状态
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单线上状态", Tooltip = "示例：等待发货", Width = 100, IsAli = true, IsDH = true, IsWish = true)]
        OrderState = 410,

        /// <summary>
        /// 订单总额
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "订单总额", Tooltip = "示例：2.22", Format = "0.00", Width = 100, IsDH = true)]
        OrderTotalAmounts = 121,

        /// <summary>
        /// 订单总额(¥)
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "订单总额(¥)", Tooltip = "示例：2.22", Format = "0.00", Width = 100, IsAli = true, IsWish = true, IsEbay = true)]
        OrderTotalAmount = 130,

        /// <summary>
        /// 订单总额($)
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "订单总额($)", Tooltip = "示例：2.22", Format = "0.00", Width = 100, IsAli = true)]
        OrderTotalAmountUSD = 40*4+10,

        /// <summary>
        /// 订单总重量
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "订单总重量", Tooltip = "示例：0.22", Format = "0.00", Width = 100, IsDH = true, IsWish = true, IsEbay = true)]
        OrderTotalWeight = 210,


        /// <summary>
        /// 运费(¥)
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "运费(¥)", Tooltip = "示例：2.22", Format = "0.00", Width = 100, IsAli = true, IsWish = true, IsEbay = true)]
        ShippingCost = 550,

        /// <summary>
        /// 运费($)
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "运费($)", Tooltip = "示例：2.22", Format = "0.00", Width = 100, IsAli = true)]
        ShippingCostUSD = 40*14+30,

        /// <summary>
        /// 产品总金额(¥)
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "产品总金额(¥)", Tooltip = "示例：10.22", Format = "0.00", Width = 100, IsAli = true, IsEbay = true)]
        ProductTotalAmount = 40*8+10,

        /// <summary>
        /// 产品总金额($)
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "产品总金额($)", Tooltip = "示例：10.22", Format = "0.00", Width = 100, IsAli = true)]
        ProductTotalAmountUSD = 40*9+10,

        /// <summary>
        /// 产品总数量
        /// </summary>
        [ExportColumn(ExcelColumnType.Int, Title = "产品总数量", Tooltip = "示例：2", Width = 100, IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        ProductTotalQuantity = 40*7+10,

        /// <summary>
        /// 报关总价
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "报关总价", Tooltip = "示例：2.00", Width = 100, IsAli = true, IsDH = true, IsEbay = true)]
        DeclaredValue = 630,

        /// <summary>
        /// 产品总重量
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "产品总重量", Tooltip = "示例：0.10", Width = 100, IsAli = true, IsDH = true, IsEbay = true)]
        DeclaredWeight = 250,

        /// <summary>
        /// 收件人名称
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "收件人名称", Tooltip = "示例：Alex", Width = 150, IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        ContactName = 20+0,

        /// <summary>
        /// 收件人地址
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "收件人地址", Tooltip = "示例：地址", Width = 200, IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        ContactAddress2 = 40*7-20,

        /// <summary>
        /// 收件人地址(城市 省 国家)
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "收件人地址(城市 省 国家)", Tooltip = "示例：地址 城市 省 国家", Width = 200, IsAli = true, IsWish = true, IsEbay = true)]
        ContactAddress = 380,

        /// <summary>
        /// 收件人国家(英文)
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "收件人国家(英文)", Tooltip = "示例：Russian Federation", Width = 200, IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        ContactCountry = 100,

        /// <summary>
        /// 收件人国家(中文)
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "收件人国家(中文)", Tooltip = "示例：Russian Federation", Width = 200, IsAli = true, IsWish = true)]
        ContactCountryCN = 40*1+20,

        /// <summary>
        /// 收件人国家简码
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "收件人国家简码", Tooltip = "示例：RU", Width = 100, IsAli = true, IsDH = false, IsWish = true)]
        ContactCountryCode = 40*7+20,

        /// <summary>
        /// 收件人省
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "收件人省", Tooltip = "示例：Altay Republic", Width = 100, IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        ContactProvince = 40*10+20,

        /// <summary>
        /// 收件人城市
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "收件人城市", Tooltip = "示例：Choysky rayon", Width = 100, IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        ContactCity = 40*8+20,

        /// <summary>
        /// 收件人邮编
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "收件人邮编", Tooltip = "示例：123456", Width = 100, IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        ContactZip = 110,

        /// <summary>
        /// 收件人电话
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "收件人电话", Tooltip = "示例：138-0000-0000", IsAli = true, IsDH = true, IsWish = true, IsEbay = true)]
        ContactTel = 40*13+20,

        /// <summary>
        /// 收件人手机
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "收件人手机", Tooltip = "示例：13800000000", IsAli = true)]
        ContactPhone = 40*11+20,

        /// <summary>
        /// 收件人手机/电话
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "收件人手机/电话", Tooltip = "示例：13800000000/138-0000-0000", IsAli = true)]
        ContactPhoneAndTel = 40*12+20,

        /// <summary>
        /// 运单号
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "运单号", Tooltip = "示例：LM152***514CN", IsAli = true, IsWish = true)]
        TrackingNumber = 40*2+10,

        /// <summary>
        /// 实际发货物流
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "实际发货物流", Tooltip = "示例：标准-中国邮政挂号小包", IsAli = true, IsWish = true)]
        RealSendLogistics = 230,

        /// <summary>
        /// 买家选择物流
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "买家选择物流", Tooltip = "示例：标准-中国邮政挂号小包", IsAli = true, IsDH = true, IsEbay = true)]
        BuyerSelectLogistics = 190,

        /// <summary>
        /// 本地备注
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "本地备注", Tooltip = "示例：Ivanova 100000000000001*1 piece", IsAli = true, IsWish = true, IsEbay = true)]
        LocalkRemark = 40*14+10,

        /// <summary>
        /// 包裹总运费
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "包裹总运费", Tooltip = "示例：2.22", Format = "0.00", Width = 100, IsAli = true)]
        PackageTotalFreight = 40*11+30,

        /// <summary>
        /// 产品成本
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "产品成本", Tooltip = "示例：1.22", Format = "0.00", Width = 100, IsAli = true)]
        UnitCost = 40*3,

        /// <summary>
        /// 后台备注
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "后台备注", Tooltip = "示例：颜色：红色", Width = 100, IsAli = true)]
        Memo = 40*13+10,

        /// <summary>
        /// 手续费(¥)
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "手续费(¥)", Tooltip = "示例：2", Width = 100, IsAli = true)]
        EscrowFee = 240,

        /// <summary>
        /// 手续费($)
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "手续费($)", Tooltip = "示例：2", Width = 100, IsAli = true)]
        EscrowFeeUSD = 280,

        /// <summary>
        /// 预估利润
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "预估利润", Tooltip = "示例：2", Width = 100, IsAli = true)]
        EstimatedProfit = 600,

        /// <summary>
        /// 实际利润
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "实际利润", Tooltip = "示例：2", Width = 100, IsAli = true)]
        ActualProfit = 40*16+0,

        /// <summary>
        /// 预估运费
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "预估运费", Tooltip = "示例：2", Width = 100, IsAli = true)]
        EstimatedFreight = 510,

        /// <summary>
        /// 实际运费(¥)
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "实际运费(¥)", Tooltip = "示例：2", Width = 100, IsAli = true)]
        ActualFreight = 40*8,

        /// <summary>
        /// 预计可得(¥)
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "预计可得(¥)", Tooltip = "示例：2", Width = 100, IsAli = true)]
        Expected = 40*4+0,

        /// <summary>
        /// 预计可得($)
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "预计可得($)", Tooltip = "示例：2", Width = 100, IsAli = true)]
        ExpectedUSD = 40*5+0,

        /// <summary>
        /// 联盟佣金(¥)
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "联盟佣金(¥)", Tooltip = "示例：2", Width = 100, IsAli = true)]
        AfflicateFeeRatePrice = 40*11+0,

        /// <summary>
        /// 联盟佣金($)
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "联盟佣金($)", Tooltip = "示例：2", Width = 100, IsAli = true)]
        AfflicateFeeRatePriceUSD = 40*12+0,

        /// <summary>
        /// 标记
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "标记", Tooltip = "示例：合并", Width = 100, IsAli = true)]
        OrderLabel = 40*11+10,

        /// <summary>
        /// 付款方式
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "付款方式", Tooltip = "WM_EBANK", IsAli = true)]
        PaymentMethod = 40+0,

        /// <summary>
        /// 订单类型
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单类型", Tooltip = "WM_EBANK", IsAli = true)]
        OrderType = 40*12+10,

        /// <summary>
        /// 税号
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "税号", Tooltip = "示例：2", IsAli = true)]
        OrderTax = 40*2,

        /// <summary>
        /// 实付金额(含税)¥
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "实付金额(含税)¥", Tooltip = "示例：2", IsAli = true)]
        OrderAmountTaxCNY = 40*13,

        /// <summary>
        /// 实付金额(含税)$
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "实付金额(含税)$", Tooltip = "示例：2", IsAli = true)]
        OrderAmountTaxUSD = 40*14,

        /// <summary>
        /// 实付金额(不含税)$
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "实付金额(不含税)$", Tooltip = "示例：2", IsAli = true)]
        OrderAmountUSD = 40*10,

        /// <summary>
        /// 实付金额(不含税)¥
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "实付金额(不含税)¥", Tooltip = "示例：2", IsAli = true)]
        OrderAmountCNY = 40*9+0,

        /// <summary>
        /// 欧盟VAT税($)
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "欧盟VAT税($)", Tooltip = "示例：2", IsAli = true)]
        EuVatUSD = 40*10+5,

        /// <summary>
        /// 欧盟VAT税(¥)
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "欧盟VAT税(¥)", Tooltip = "示例：2", IsAli = true)]
        EuVatCNY = 40*10+35,
        #endregion


        #region 订单产品
        /// <summary>
        /// 订单产品 - 子订单号
        /// </summary>
        [ExportColumn( ExcelColumnType.Int, Title = "订单产品 - 子订单号", Tooltip = "示例：849******1594", Width = 150,
            ChildObj = ChildType.OrderProduct, IsAli = true)]
        OrderProductChildId = 1000+130,

        /// <summary>
        /// 订单产品 - 产品Id
        /// </summary>
        [ExportColumn( ExcelColumnType.String, Title = "订单产品 - 产品Id", Tooltip = "示例：328*****118", Width = 120,
            ChildObj = ChildType.OrderProduct, IsAli = true, IsWish = true)]
        OrderProductId = 1000+170,

        /// <summary>
        /// 订单产品 - 图片-50
        /// </summary>
        [ExportColumn(ExcelColumnType.Image, Title = "订单产品 - 图片-50", Tooltip = "示例：产品缩略图（50*50）", Width = 50,
            Height = 50, ChildObj = ChildType.OrderProduct, IsAli = true, IsWish = true)]
        OrderProductImage_50 = 1000+140,

        /// <summary>
        /// 订单产品 - 图片-100
        /// </summary>
        [ExportColumn(ExcelColumnType.Image, Title = "订单产品 - 图片-100", Tooltip = "示例：产品缩略图（100*100）", Width = 100,
            Height = 100, ChildObj = ChildType.OrderProduct, IsAli = true)]
        OrderProductImage_100 = 1000+180,

        /// <summary>
        /// 订单产品 - 图片-200
        /// </summary>
        [ExportColumn(ExcelColumnType.Image, Title = "订单产品 - 图片-200", Tooltip = "示例：产品缩略图（200*200）", Width = 200,
            Height = 200, ChildObj = ChildType.OrderProduct, IsAli = true, IsWish = true)]
        OrderProductImage_200 = 1000+220,

        /// <summary>
        /// 订单产品 - 图片链接
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单产品 - 图片链接", Tooltip = "http://g04.a.alicdn.com/kf/UTB88vVZXpfJXKJkSamHq6zLyVXaZ.jpg_50x50.jpg",
            ChildObj = ChildType.OrderProduct, IsAli = true, IsWish = true)]
        OrderProductImageUri = 1000+100,

        /// <summary>
        /// 订单产品 - 标题
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单产品 - 标题", Tooltip = "示例：2018 New Arrival None Men Children Character Summer Arm Warmers1",
            ChildObj = ChildType.OrderProduct, IsAli = true, IsWish = true)]
        OrderProductSubject = 1000+10,

        /// <summary>
        /// 订单产品 - 单价
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "订单产品 - 单价", Tooltip = "示例：4.99", Format = "0.00", ChildObj = ChildType.OrderProduct,
            IsAli = true, IsWish = true)]
        OrderProductUnitPrice = 1000+70,

        /// <summary>
        /// 订单产品 - 数量与单位
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单产品 - 数量与单位", Tooltip = "示例：1 price/1 lot(12)", ChildObj = ChildType.OrderProduct, IsAli = true)]
        OrderProductQtdAndUnit = 1000+190,

        /// <summary>
        /// 订单产品 - 数量
        /// </summary>
        [ExportColumn(ExcelColumnType.Int, Title = "订单产品 - 数量", Tooltip = "示例：1", ChildObj = ChildType.OrderProduct, IsAli = true,
            IsWish = true)]
        OrderProductQtd = 1000+40,

        /// <summary>
        /// 订单产品 - 单位
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单产品 - 单位", Tooltip = "示例：price/lot(12)", ChildObj = ChildType.OrderProduct, IsAli = true)]
        OrderProductUnit = 1000+230,

        /// <summary>
        /// 订单产品 - 每包数量
        /// </summary>
        [ExportColumn(ExcelColumnType.Int, Title = "订单产品 - 每包数量", Tooltip = "示例：12", ChildObj = ChildType.OrderProduct, IsAli = true)]
        OrderProductLotQtd = 1000+80,

        /// <summary>
        /// 订单产品 - 商家编码
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单产品 - 商家编码", Tooltip = "示例：A***-R-S", ChildObj = ChildType.OrderProduct, IsAli = true,
            IsWish = true)]
        OrderProductSku = 1000+210,

        /// <summary>
        /// 订单产品 - 属性
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单产品 - 属性", Tooltip = "示例：\r\nColor:Red\r\nSize:S", WrapText = true, ChildObj = ChildType.OrderProduct,
            IsAli = true, IsWish = true)]
        OrderProductProperties = 1000+30,

        /// <summary>
        /// 订单产品 - 买家所选物流
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单产品 - 买家所选物流", Tooltip = "示例：标准 - 中国邮政挂号小包", ChildObj = ChildType.OrderProduct, IsAli = true)]
        OrderProductBuyerShippingWay = 1000+160,

        /// <summary>
        /// 订单产品 - 备注
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单产品 - 备注", Tooltip = "示例：Shipped as soon as possible", ChildObj = ChildType.OrderProduct, IsAli = true,
            IsWish = true)]
        OrderProductRemark = 1000+250,

        /// <summary>
        /// 订单产品 - 中文品名
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单产品 - 中文品名", Tooltip = "示例：印章", ChildObj = ChildType.OrderProduct, IsAli = true,
            IsWish = true)]
        OrderProductDeclareNameCN = 1000+50,

        /// <summary>
        /// 订单产品 - 英文品名
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单产品 - 英文品名", Tooltip = "示例：Jewelry Findings & Components", ChildObj = ChildType.OrderProduct, IsAli = true,
            IsWish = true)]
        OrderProductDeclareNameEN = 1000+90,

        /// <summary>
        /// 订单产品 - 报关重量
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "订单产品 - 报关重量", Tooltip = "示例：0.25", Format = "0.00", ChildObj = ChildType.OrderProduct,
            IsAli = true, IsWish = true)]
        OrderProductDeclaredWeight = 1000+150,

        /// <summary>
        /// 订单产品 - 报关单价
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "订单产品 - 报关单价", Tooltip = "示例：2.22", Format = "0.00", ChildObj = ChildType.OrderProduct,
            IsAli = true, IsWish = true)]
        OrderProductDeclaredValue = 1000+110,

        /// <summary>
        /// 订单产品 - 产品简要
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单产品 - 产品简要", Tooltip = "示例：衣服", ChildObj = ChildType.OrderProduct, IsAli = true,
            IsWish = true)]
        OrderProductInventoryName = 1000+20,

        /// <summary>
        /// 订单产品 - 库存产品仓位
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单产品 - 库存产品仓位", Tooltip = "示例：南方仓位", ChildObj = ChildType.OrderProduct, IsAli = true,
            IsWish = true)]
        OrderProductInventoryPositions = 1000+120,

        /// <summary>
        /// 订单产品 - 货源-来源
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单产品 - 货源-来源", Tooltip = "示例：百度", ChildObj = ChildType.OrderProduct, IsAli = true)]
        OrderProductSourceTitle = 1000+200,

        /// <summary>
        /// 订单产品 - 货源-名称
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单产品 - 货源-名称", Tooltip = "示例：www.baidu.com", ChildObj = ChildType.OrderProduct, IsAli = true)]
        OrderProductSourceUri = 1000+240,

        /// <summary>
        /// 订单产品 - 产品链接
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单产品 - 产品链接", Tooltip = "示例：www.baidu.com", ChildObj = ChildType.OrderProduct, IsAli = true)]
        OrderProductlink = 1000+60,
        #endregion

        #region 包裹

        /// <summary>
        /// 订单包裹 - 包裹号
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单包裹 - 包裹号", Tooltip = "示例：849******1594", Width = 150,
            ChildObj = ChildType.OrderPackage, IsAli = true, IsWish = true)]
        OrderPackageCode = 2000+10,

        /// <summary>
        /// 订单包裹 - 运单号
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单包裹 - 运单号", Tooltip = "示例：LM152***514CN", Width = 150,
            ChildObj = ChildType.OrderPackage, IsAli = true, IsWish = true)]
        OrderPackageTrackingNum = 2000+50,

        /// <summary>
        /// 订单包裹 - 包裹重量
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "订单包裹 - 包裹重量", Tooltip = "示例：2.22", Format = "0.000", ChildObj = ChildType.OrderPackage,
            IsAli = true, IsWish = true)]
        OrderPackageWeight = 2000+20,

        /// <summary>
        /// 订单包裹 - 报关价
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "订单包裹 - 报关价($)", Tooltip = "示例：1.22", Format = "0.00", ChildObj = ChildType.OrderPackage,
            IsAli = true)]
        OrderPackageValue = 2000+80,

        /// <summary>
        /// 订单包裹 - 实际运费
        /// </summary>
        [ExportColumn(ExcelColumnType.Numeric, Title = "订单包裹 - 实际运费(￥)", Tooltip = "示例：1.11", Format = "0.00", ChildObj = ChildType.OrderPackage,
            IsAli = true, IsWish = true)]
        OrderPackageFreight = 2000+60,

        /// <summary>
        /// 订单包裹 - 买家所选物流
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单包裹 - 买家所选物流", Tooltip = "示例：标准-中国邮政挂号小包", ChildObj = ChildType.OrderPackage, IsAli = true)]
        OrderPackageBuyerSelectLogistics = 2000+70,

        /// <summary>
        /// 订单包裹 - 包裹备注
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单包裹 - 包裹备注", Tooltip = "示例：请使用xxx快递", ChildObj = ChildType.OrderPackage, IsAli = true,
            IsWish = true)]
        OrderPackageMemo = 2000+40,

        /// <summary>
        /// 订单包裹 - 物流公司
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单包裹 - 物流公司", Tooltip = "示例：中国邮政", ChildObj = ChildType.OrderPackage, IsAli = true)]
        OrderPackageLogisticsCompany = 2000+90,

        /// <summary>
        /// 订单包裹 - 包裹状态
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单包裹 - 包裹状态", Tooltip = "示例：已妥投", ChildObj = ChildType.OrderPackage, IsAli = true)]
        OrderPackageReceiveStatus = 2000+30,

        /// <summary>
        /// 订单包裹 - 物流方式
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "订单包裹 - 物流方式", Tooltip = "示例：标准-中国邮政挂号小包", ChildObj = ChildType.OrderPackage, IsWish = true)]
        OrderPackageRealSendLogistics = 2000+100,

        /// <summary>
        /// 过期时间
        /// </summary>
        [ExportColumn(ExcelColumnType.DataTime, Title = "订单包裹 - 过期时间", Tooltip = "示例：2016-01-30 12:55", IsAli = true)]
        ExpiredDate = 40*9+30,
        #endregion
    }
}
