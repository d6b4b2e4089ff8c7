/*
 * An order as passed between layers: platform and status enums written by name through
 * StringEnumConverter, plus the buyer address, logistics and print state, customs lists, and
 * DisplayName labels on most fields. Several values are computed on read rather than stored. The
 * two print flags test bits of PrintStatus, Address joins the address parts with no separator, and
 * ChannelPro is rebuilt from ChannelLogisticsPro. SurplusExpiryMinutes measures the time left to
 * the shipping deadline against the current clock. The static GetProductStatus overloads classify
 * an order as Single, SingleManyQtd or Mutiple, using the merge records first and then the order
 * lines.
 */
using JSON.GTA.ERP.Enum;
using System;
using System.Collections.Generic;
using JSON.GTA.ERP.Common;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.ERP.Entity
{
    /// <summary>
    /// Most properties are nullable, so an unset value stays distinct from zero or false.
    /// ShelveMessage and Preprint instead start as empty strings, so they are null only if
    /// something sets them to null.
    /// </summary>
    public class OrderInfoDto
    {
        /// <summary>
        /// 自动ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 网店名称
        /// </summary>	
        [System.ComponentModel.DisplayName("网店名称")]
        public string ShopName { get; set; }

        /// <summary>
        /// 订单号
        /// </summary>	
        [System.ComponentModel.DisplayName("订单号")]
        public string OnlineOrderNo { get; set; }

        /// <summary>
        /// 货币类型
        /// </summary>	
        [System.ComponentModel.DisplayName("货币类型")]
        public string CurrencyType { get; set; }

        /// <summary>
        /// 平台类型
        /// </summary>	
        [System.ComponentModel.DisplayName("平台类型")]
        [JsonConverter(typeof(StringEnumConverter))]
        public PlatformType? PlatformType { get; set; }

        /// <summary>
        /// 订单来源
        /// </summary>	
        [System.ComponentModel.DisplayName("订单来源")]
        [JsonConverter(typeof(StringEnumConverter))]
        public SourceType? CreatedFrom { get; set; }

        /// <summary>
        /// 订单状态
        /// </summary>	
        [System.ComponentModel.DisplayName("订单状态")]
        [JsonConverter(typeof(StringEnumConverter))]
        public OrderStatus? OrderStatus { get; set; }

        /// <summary>
        /// 物流状态
        /// </summary>	
        [System.ComponentModel.DisplayName("物流状态")]
        [JsonConverter(typeof(StringEnumConverter))]
        public LogisticsStatus? LogisticsStatus { get; set; }

        /// <summary>
        /// 产品类型
        /// </summary>	
        [System.ComponentModel.DisplayName("产品类型")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ProductStatus? ProductStatus { get; set; }

        /// <summary>
        /// 申明发货状态
        /// </summary>	
        [System.ComponentModel.DisplayName("申明发货状态")]
        [JsonConverter(typeof(StringEnumConverter))]
        public DeliveryType? DeliveryType { get; set; }

        /// <summary>
        /// 物流单号
        /// </summary>	
        [System.ComponentModel.DisplayName("物流单号")]
        public string LogisticsNo { get; set; }

        /// <summary>
        /// 物流渠道
        /// </summary>	
        [System.ComponentModel.DisplayName("物流渠道")]
        public int? LogisticChannelId { get; set; }

        /// <summary>
        /// 提交物流时异常信息
        /// </summary>	
        [System.ComponentModel.DisplayName("提交物流时异常信息")]
        public string LogisticsError { get; set; }

        /// <summary>
        /// 提交物流时间
        /// </summary>	
        [System.ComponentModel.DisplayName("提交物流时间")]
        public DateTime? LogisticsTime { get; set; }

        /// <summary>
        /// 是否审核
        /// </summary>	
        public bool? IsAuditing { get; set; }

        /// <summary>
        /// 审核时间
        /// </summary>	
        public DateTime? AuditingTime { get; set; }

        /// <summary>
        /// 包裹号
        /// </summary>	
        [System.ComponentModel.DisplayName("包裹号")]
        public string LpsNo { get; set; }

        /// <summary>
        /// 预估运费
        /// </summary>	
        [System.ComponentModel.DisplayName("预估运费")]
        public decimal? PredicatLogisticsCost { get; set; }

        /// <summary>
        /// 实际运费
        /// </summary>	
        [System.ComponentModel.DisplayName("实际运费")]
        public decimal? ActualLogsiticsCost { get; set; }

        /// <summary>
        /// 合并拆分状态
        /// </summary>	
        [System.ComponentModel.DisplayName("合并拆分状态")]
        [JsonConverter(typeof(StringEnumConverter))]
        public MergeSplitStatus? MergeSplitStatus { get; set; }

        /// <summary>
        /// 打印状态
        /// </summary>	
        [System.ComponentModel.DisplayName("打印状态")]
        [JsonConverter(typeof(StringEnumConverter))]
        public PrintStatus? PrintStatus { get; set; }

        /// <summary>
        /// 是否配货单打印
        /// </summary>
        public bool IsLogisticsPrint
        {
            // Recomputed on every read from PrintStatus. There is no setter, so printing state can
            // only be changed through PrintStatus.
            get
            {
                // A null PrintStatus means no print has been recorded, and the getter returns
                // false instead of reaching .Value.
                if (PrintStatus.HasValue)
                {
                    // The result is true only when every bit of the combined member is present in
                    // the status; extra bits do not matter. For example, if that member's value
                    // were 6, a status of 2 gives 2 & 6 = 2, which is not 6, so the result is
                    // false. A status of 6 or 7 gives true.
                    return (PrintStatus.Value & JSON.GTA.ERP.Enum.PrintStatus.PickingUnprintAndLogisticsPrinted) == JSON.GTA.ERP.Enum.PrintStatus.PickingUnprintAndLogisticsPrinted;
                }
                return false;
            }
        }

        /// <summary>
        /// 是否已打印配货单
        /// </summary>
        public bool IsPickingPrint
        {
            // Derived and read-only like IsLogisticsPrint, and unlike the stored status fields
            // around it, it carries no DisplayName attribute.
            get
            {
                // Same null rule as IsLogisticsPrint: with no status there is no print.
                if (PrintStatus.HasValue)
                {
                    // Same all-bits test as IsLogisticsPrint, run against the other combined
                    // member. Both properties can be true at once when a status carries the bits
                    // of both members.
                    return (PrintStatus.Value & JSON.GTA.ERP.Enum.PrintStatus.PickingPrintedAndLogisticsUnprint) == JSON.GTA.ERP.Enum.PrintStatus.PickingPrintedAndLogisticsUnprint;
                }
                return false;
            }

        }

        /// <summary>
        /// 打印时间
        /// </summary>	
        [System.ComponentModel.DisplayName("打印时间")]
        public DateTime? PrintTime { get; set; }

        /// <summary>
        /// 是否搁置
        /// </summary>	
        [System.ComponentModel.DisplayName("是否搁置")]
        public bool? IsShelve { get; set; }

        /// <summary> 
        /// 搁置备注
        /// </summary>	
        [System.ComponentModel.DisplayName("搁置备注")]
        public string ShelveMessage { get; set; } = "";

        /// <summary>
        /// 预打印
        /// </summary>	
        [System.ComponentModel.DisplayName("预打印")]
        public string Preprint { get; set; } = "";

        /// <summary>
        /// 实际重量
        /// </summary>	
        [System.ComponentModel.DisplayName("实际重量")]
        public double? ActualWeight { get; set; }

        /// <summary>
        /// 预估重量
        /// </summary>	
        [System.ComponentModel.DisplayName("预估重量")]
        public double? PredicatWeight { get; set; }

        /// <summary>
        /// 备注
        /// </summary>	
        [System.ComponentModel.DisplayName("备注")]
        public string Remark { get; set; }

        /// <summary>
        /// 线上订单状态
        /// </summary>	
        [System.ComponentModel.DisplayName("线上订单状态")]
        public string OnlineOrderStatus { get; set; }

        /// <summary>
        /// 下单时间
        /// </summary>	
        [System.ComponentModel.DisplayName("下单时间")]
        public DateTime? OnlineCreateTime { get; set; }

        /// <summary>
        /// 线上修改时间
        /// </summary>	
        [System.ComponentModel.DisplayName("线上修改时间")]
        public DateTime? OnlineModifiedTime { get; set; }

        /// <summary>
        /// 付款时间
        /// </summary>	
        [System.ComponentModel.DisplayName("付款时间")]
        public DateTime? OnlinePaidTime { get; set; }

        /// <summary>
        /// 发货期限
        /// </summary>	
        [System.ComponentModel.DisplayName("发货期限")]
        public DateTime? OnlineExpiriedTime { get; set; }

        /// <summary>
        /// 线上备注
        /// </summary>	
        [System.ComponentModel.DisplayName("线上备注")]
        public string OnlineRemak { get; set; }

        /// <summary>
        /// 线上支付金额
        /// </summary>	
        [System.ComponentModel.DisplayName("线上支付金额")]
        public decimal? OnlinePayAmount { get; set; }

        /// <summary>
        /// 线上支付运费
        /// </summary>	
        [System.ComponentModel.DisplayName("线上支付运费")]
        public decimal? OnlineLogisticsAmount { get; set; }

        /// <summary>
        /// 预估毛利润
        /// </summary>	
        public decimal? EstimatedProfit { get; set; }


        /// <summary>
        /// 收货人
        /// </summary>	
        [System.ComponentModel.DisplayName("收货人")]
        public string ContactName { get; set; }

        /// <summary>
        /// 买家邮箱
        /// </summary>	
        [System.ComponentModel.DisplayName("买家邮箱")]
        public string Email { get; set; }

        /// <summary>
        /// 电话
        /// </summary>	
        [System.ComponentModel.DisplayName("电话")]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// 手机
        /// </summary>	
        [System.ComponentModel.DisplayName("手机")]
        public string Mobile { get; set; }

        /// <summary>
        /// 传真
        /// </summary>	
        [System.ComponentModel.DisplayName("传真")]
        public string Fax { get; set; }

        /// <summary>
        /// 街道
        /// </summary>	
        [System.ComponentModel.DisplayName("街道")]
        public string Street1 { get; set; }

        /// <summary>
        /// 街道2
        /// </summary>	
        [System.ComponentModel.DisplayName("街道2")]
        public string Street2 { get; set; }

        /// <summary>
        /// 城市
        /// </summary>	
        [System.ComponentModel.DisplayName("城市")]
        public string City { get; set; }

        /// <summary>
        /// 省份
        /// </summary>	
        [System.ComponentModel.DisplayName("省份")]
        public string Province { get; set; }

        /// <summary>
        /// 国家简码
        /// </summary>	
        [System.ComponentModel.DisplayName("国家简码")]
        public string Country { get; set; }

        /// <summary>
        /// 国家中文名称
        /// </summary>	
        [System.ComponentModel.DisplayName("国家中文名称")]
        public string CountryName { get; set; }

        /// <summary>
        /// 国家英文名称
        /// </summary>	
        [System.ComponentModel.DisplayName("国家英文名称")]
        public string CountryNameEn { get; set; }

        /// <summary>
        /// 物流渠道名称
        /// </summary>	
        [System.ComponentModel.DisplayName("物流渠道名称")]
        public string ChannelconfigDto_CustomsName { get; set; }

        /// <summary>
        /// 邮编
        /// </summary>	
        [System.ComponentModel.DisplayName("邮编")]
        public string Postcode { get; set; }

        /// <summary>
        /// 本地创建时间
        /// </summary>	
        [System.ComponentModel.DisplayName("本地创建时间")]
        public DateTime? CreationTime { get; set; }

        /// <summary>
        /// 店铺ID
        /// </summary>
        [System.ComponentModel.DisplayName("店铺ID")]
        public int? ShopId { get; set; }

        /// <summary>
        /// 声明发货失败信息
        /// </summary>	
        [System.ComponentModel.DisplayName("声明发货失败信息")]
        public string DeliveryError { get; set; }

        /// <summary>
        /// 纠纷状态
        /// </summary>	
        [System.ComponentModel.DisplayName("纠纷状态")]
        [JsonConverter(typeof(StringEnumConverter))]
        public IssuesStatus? IssuesStatus { get; set; }

        /// <summary>
        /// 冻结状态
        /// </summary>	
        [System.ComponentModel.DisplayName("冻结状态")]
        [JsonConverter(typeof(StringEnumConverter))]
        public FrozenStatus? FrozenStatus { get; set; }

        /// <summary>
        /// 资金状态
        /// </summary>	
        [System.ComponentModel.DisplayName("资金状态")]
        [JsonConverter(typeof(StringEnumConverter))]
        public FundStatus? FundStatus { get; set; }

        /// <summary>
        /// 付款类型
        /// </summary>	
        [System.ComponentModel.DisplayName("付款类型")]
        public string PaymentType { get; set; }

        /// <summary>
        /// 线上物流状态
        /// </summary>	
        [System.ComponentModel.DisplayName("线上物流状态")]
        [JsonConverter(typeof(StringEnumConverter))]
        public OnlineLogisticsStatus? OnlineLogisticsStatus { get; set; }

        /// <summary>
        /// 是否是黑名单
        /// </summary>	
        [System.ComponentModel.DisplayName("是否是黑名单")]
        public bool? IsBlackList { get; set; }

        /// <summary>
        /// 订单金额
        /// </summary>	
        [System.ComponentModel.DisplayName("订单金额")]
        public decimal? OnlineOrderAmount { get; set; }


        /// <summary>
        /// 地址
        /// </summary>	
        [System.ComponentModel.DisplayName("地址")]
        public string DetailAddress { get; set; }

        /// <summary>
        /// 付款币种
        /// </summary>	
        [System.ComponentModel.DisplayName("付款币种")]
        public string OnlinePayAmoutCurrency { get; set; }


        /// <summary>
        /// 地址
        /// </summary>	
        [System.ComponentModel.DisplayName("地址")]
        public string Address { get { return Country + Province + City + Street1 + Street2 + DetailAddress; } }

        /// <summary>
        /// 显示的线上订单状态(中文名称)
        /// </summary>	
        [System.ComponentModel.DisplayName("显示的线上订单状态(中文名称)")]
        public string DisplayOrderStatus { get; set; }

        #region 渠道物流信息
        /// <summary>
        /// 渠道物流值
        /// </summary>
        [System.ComponentModel.DisplayName("渠道物流值")]
        public string ChannelLogisticsValue { get; set; }

        /// <summary>
        /// 渠道物流名称
        /// </summary>
        [System.ComponentModel.DisplayName("渠道物流名称")]
        public string ChannelLogisticsName { get; set; }

        /// <summary>
        /// 渠道物流单号
        /// </summary>
        [System.ComponentModel.DisplayName("渠道物流单号")]
        public string ChannelLogisticsNo { get; set; }

        /// <summary>
        /// 渠道物流属性
        /// </summary>
        [System.ComponentModel.DisplayName("渠道物流属性")]
        public int? ChannelLogisticsPro { get; set; }
        #endregion

        #region 声明发货信息

        /// <summary>
        /// 声明发货时的线上物流商编码
        /// </summary>
        [System.ComponentModel.DisplayName("声明发货时的线上物流商编码")]
        public string OnlineLogisticsServiceCode { get; set; }

        /// <summary>
        /// 声明发货时的线上物流商名称
        /// </summary>
        [System.ComponentModel.DisplayName("声明发货时的线上物流商名称")]
        public string OnlineLogisticsServiceName { get; set; }

        /// <summary>
        /// 发货时间
        /// </summary>
        /// <returns></returns>
        [System.ComponentModel.DisplayName("发货时间")]
        public DateTime? DeliveryTime { get; set; }

        /// <summary>
        /// 买家名称
        /// </summary>
        [System.ComponentModel.DisplayName("买家名称")]
        public string BuyerLoginId { get; set; }

        /// <summary>
        /// 是否扫描
        /// </summary>
        [System.ComponentModel.DisplayName("是否扫描")]
        public bool? IsScanning { get; set; }
        #endregion


        /// <summary>
        /// 系统订单号
        /// </summary>
        [System.ComponentModel.DisplayName("系统订单号")]
        public string OrderNo { get; set; }
        /// <summary>
        /// 产品特性
        /// </summary>
        public ProductCharacterDto ChannelPro { get { return ProductCharacterDto.GetInstance(ChannelLogisticsPro); } }

        /// <summary>
        /// 获取产品类型
        /// </summary>
        /// <param name="list">订单商品列表</param>
        /// <returns></returns>
        public static ProductStatus GetProductStatus(List<OrderMergeRecordDto> list, List<OrderDetailDto> detailList)
        {
            // If the merge records span more than one OnlineOrderNo, the result is Mutiple without
            // looking at detailList. An empty list gives a group count of 0, falls through, and
            // then list[0] throws ArgumentOutOfRangeException. A null list throws at GroupBy.
            if (list.GroupBy(p => p.OnlineOrderNo).Count() > 1)
                return JSON.GTA.ERP.Enum.ProductStatus.Mutiple;
            // At this point all records share one OnlineOrderNo, so the first record's number
            // selects which lines of detailList the other overload classifies. The merge records
            // only decide whether more than one order is involved; line numbers and quantities
            // come solely from detailList.
            return GetProductStatus(detailList, list[0].OnlineOrderNo);
        }

        /// <summary>
        /// 剩余到期时间  负数则已过期； null时 为非必填字段
        /// </summary>
        public int? SurplusExpiryMinutes
        {
            // Recomputed on each read from the current clock, so two reads a minute apart can
            // differ by one.
            get
            {
                // Without a deadline the result is null, which means no expiry applies; it is not
                // treated as zero.
                if (OnlineExpiriedTime.HasValue)
                {
                    // The deadline is compared against the current time after ConvertExt
                    // conversion. The cast below truncates toward zero, so 90.7 minutes left gives
                    // 90 and 0.5 minutes overdue gives 0.
                    var timeLeft = OnlineExpiriedTime.Value - ConvertExt.CnTimeToUsTimeConverter(DateTime.Now);
                    // For Lazada and Shopee orders, the converted result is overwritten by a plain
                    // difference from local DateTime.Now, so no conversion is applied for these
                    // two platforms. For example, if the conversion moved the clock 90 minutes
                    // later and the deadline is 120 minutes after local now, other platforms get
                    // 30 while Lazada and Shopee get 120.
                    if (PlatformType == JSON.GTA.ERP.Enum.PlatformType.Lazada || PlatformType == JSON.GTA.ERP.Enum.PlatformType.Shopee)
                        timeLeft = OnlineExpiriedTime.Value - DateTime.Now;
                    // A negative value means the deadline has passed; a deadline 125.4 minutes in
                    // the past gives -125.
                    return (int)timeLeft.TotalMinutes;
                }
                // Returning null keeps an order with no deadline apart from one expiring right
                // now, which yields 0.
                return null;
            }
        }

        /// <summary>
        /// 关联单号(非必填); 保留原订单的原到期时间；（否则会因超时重新下载）
        /// </summary>
        public int? RelatedSiOrderId { get; set; }

        /// <summary>
        /// 被重新发货了几次。主要决定是不是（创建一个订单商品就一条订单商品。如果重新发货多少次就重新再复制一份出来）放在订单商品中的重发次数
        /// </summary>
        public int HasReissue { get; set; }

        /// <summary>
        /// 是否上传物流运单号
        /// </summary>
        public bool? IsUpLogisticsNo { get; set; }
        /// <summary>
        /// Plain settable string; nothing in this class computes it from Address or from any other
        /// field.
        /// </summary>
        public string AddressMd5 { get; set; }

        /// <summary>
        /// 订单是否跟踪
        /// </summary>
        public bool? IsFollow { get; set; }

        /// <summary>
        /// 订单是否人工指定智能渠道
        /// </summary>
        public bool? IsManualLogistics { get; set; }

        /// <summary>
        /// 订单物流类型
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public JSON.GTA.ERP.Enum.ShopeeeOnlineOrderType? ShopeeOnlineOrderType { get; set; }

        /// <summary>
        /// 创建用；
        /// ->按商品数量创建商品后：CustomsGroup无值；CustomsCode等报关信息都有值
        /// （选择订单后调用方法）->根据SKU查询的海关信息（CustomsGroup有值） -> 用户确认后存储到订单商品的CustomsCode等报关信息都有值
        /// </summary>
        public List<CustomsInfoDto> CustomsInfo { get; set; }

        /// <summary>
        /// 订单报关信息终版 ，如果为null,则可根据综合大于2,小于5的规则拆分报关信息
        /// </summary>
        public List<CustomsInfoDto> CustomsInfoFinal { get; set; }

        /// <summary>
        /// 商品是否齐全（下载的订单中的商品；可销售的商品；区分未知和已知，已知不齐全是因为缺货原因造成的、未知不齐全是产品中心不维护造成的；）
        /// </summary>
        public bool? IsAdequate { get; set; }

        /// <summary>
        /// 预报运单状态
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public LogisticsForecastStatus? LogisticsForecastStatus { get; set; }
        /// <summary>
        /// 预报运单失败信息
        /// </summary>
        public string LogisticsForecastErrorMessage { get; set; }
        /// <summary>
        /// 预报时间
        /// </summary>
        public DateTime? LogisticsForecastTime { get; set; }
        /// <summary>
        /// 预报单据Id (来源于逻辑库系统)
        /// </summary>
        public int? LogisticsForecastId { get; set; }
        /// <summary>
        /// Cod订单的位置id限定
        /// </summary>
        public string LocationId { get; set; }
        /// <summary>
        /// 合单的子订单中的所属的主订单标识(SIOrder中的OnlineOrderNo)
        /// </summary>
        public string MasterOnlineOrderNo { get; set; }

        /// <summary>
        /// 退款金额
        /// </summary>
        public decimal? RefundAmount { get; set; }

        /// <summary>
        /// 订单属性
        /// </summary>
        public OrderAttributesDto OrderAttributesDto { get; set; }

        /// <summary>
        /// 物流单号过期时间
        /// </summary>
        public DateTime? LogisticsNoExpiryTime { get; set; }


        /// <summary>
        /// 获取订单中商品的产品类型
        /// </summary>
        /// <param name="detailList"></param>
        /// <param name="onlineOrderNo"></param>
        /// <returns></returns>
        public static ProductStatus GetProductStatus(List<OrderDetailDto> detailList, string onlineOrderNo)
        {

            // Keeps only the lines whose OnlineOrderNo equals the given number exactly, case
            // included. Lines belonging to other orders in the same list are ignored, and a null
            // detailList throws.
            var orderLines = detailList.FindAll(p => p.OnlineOrderNo == onlineOrderNo);

            // No matching lines gives Single rather than an error, so an order with no loaded
            // lines is classified the same way as a one-piece order.
            if (orderLines.Count < 1)
                return JSON.GTA.ERP.Enum.ProductStatus.Single;
            // A single line can never be Mutiple, so distinct detail numbers are only counted when
            // there are at least two lines.
            if (orderLines.Count > 1)
            {
                // Two lines with different OnlineOrderDtlNo values mean different products. Lines
                // that all share one value fall through to the quantity sum below.
                if (orderLines.GroupBy(p => p.OnlineOrderDtlNo).Count() > 1)
                {
                    // Returned as soon as two distinct detail numbers are found, so quantities are
                    // never summed for a multi-product order.
                    return JSON.GTA.ERP.Enum.ProductStatus.Mutiple;
                }
            }
            // Adds the quantities of all matching lines. One line with quantity 3 gives
            // SingleManyQtd. Two lines sharing an OnlineOrderDtlNo with quantity 1 each sum to 2
            // and also give SingleManyQtd.
            if (orderLines.Sum(p => p.Quantity) > 1)
                return JSON.GTA.ERP.Enum.ProductStatus.SingleManyQtd;
            // Reached when the total quantity is 1 or less, so a single line with quantity 1, as
            // well as zero or negative totals, all end here as Single.
            return JSON.GTA.ERP.Enum.ProductStatus.Single;
        }
    }
}
