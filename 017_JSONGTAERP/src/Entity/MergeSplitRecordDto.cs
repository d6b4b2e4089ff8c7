namespace JSON.GTA.ERP.Entity
{
    using System;
    using Interface = JSON.GTA.ERP.Interface;
    using JSON.GTA.ERP.Enum;

    /// <summary>
    /// 合并订单批次记录
    /// </summary>
    public class MergeSplitRecordDto : Interface.IOrderStatusInfoDto, Interface.IOrderStatusRecordInfoDto
    {
        /// <summary>
        /// 临时Id,存储到Elasticsearch中,用于前端ES查询数据的标识
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 出库订单号
        /// </summary>
        public int OrderId { get; set; }

        /// <summary>
        /// 线上订单号
        /// </summary>
        public string OnlineOrderNo { get; set; }

        /// <summary>
        /// 订单状态
        /// </summary>
        public OrderStatusEnum OrderStatus { get; set; }

        /// <summary>
        /// 店铺Id
        /// </summary>
        public int ShopId { get; set; }

        /// <summary>
        /// 合并拆分状态（0未合并，1合并）
        /// </summary>
        public MergeSplitStatus MergeSplitStatus { get; set; }

        /// <summary>
        /// 平台类型
        /// </summary>
        public PlatformType PlatformType { get; set; }

        /// <summary>
        /// 页面提交线上订单号
        /// </summary>
        public string SubmitOnlineOrderNo { get; set; }

        /// <summary>
        /// 线上订单状态
        /// </summary>
        public OnlineOrderStatus OnlineOrderStatus { get; set; }

        /// <summary>
        /// 线上订单创建时间
        /// </summary>
        public DateTime OnlineCreateTime { get; set; }

        /// <summary>
        /// 线上付款时间
        /// </summary>
        public DateTime PaymentTime { get; set; }

        /// <summary>
        /// 到期限
        /// </summary>
        public DateTime ExpiredTime { get; set; }

        /// <summary>
        /// 上次修改时间
        /// </summary>
        public DateTime OnlineModifiedTime { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreationTime { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime ModifiedTime { get; set; }

        /// <summary>
        /// 线上订单金额
        /// </summary>
        public Decimal Amount { get; set; }

        /// <summary>
        /// 付款金额
        /// </summary>
        public Decimal PaymentAmount { get; set; }

        /// <summary>
        /// 下家运费金额
        /// </summary>
        public Decimal BuyerFreightAmount { get; set; }

        /// <summary>
        /// 下单币种
        /// </summary>
        public string Currency { get; set; }

        /// <summary>
        /// 在线备注
        /// </summary>
        public string OnlineRemark { get; set; }

        /// <summary>
        /// 买家ID
        /// </summary>
        public string BuyerLoginId { get; set; }

        /// <summary>
        /// 支付出库
        /// </summary>
        public string PaymentMethod { get; set; }

        /// <summary>
        /// 货到付款
        /// </summary>
        public bool IsCod { get; set; }

        /// <summary>
        /// 订单类型-Wish FBW
        /// For Fbw Type = 1 Wish FBW全球中心仓订单
        /// 其它 订单类型
        /// </summary>
        public int OrderType { get; set; }

        /// <summary>
        /// WiSH高级物流
        /// </summary>
        public bool IsWishAdvancedLogistics { get; set; }

        /// <summary>
        /// 公司Id
        /// </summary>
        public int EnterpriseId { get; set; }

        /// <summary>
        /// 合并拆分状态操作记录
        /// </summary>
        public OrderStatusRecordDto OrderStatusRecord { get; set; }

        /// <summary>
        /// [下单金额_原始][amount='0.00', 搜索用]
        /// </summary>
        public Decimal? OriginalAmount { get; set; }

        /// <summary>
        /// [付款金额_原始][paymentamount='0.00', 搜索用]
        /// </summary>
        public Decimal? OriginalPaymentamount { get; set; }

        /// <summary>
        /// [下家运费_原始][buyerfreightamount='0.00', 搜索用]
        /// </summary>
        public Decimal? OriginalBuyerfreightamount { get; set; }

        /// <summary>
        /// [下单币种_原始][currency='USD', 搜索用]
        /// </summary>
        public string OriginalCurrency { get; set; }

        /// <summary>
        /// [含税现付款金额][paymentamount='0.00'] Aliexpress免税政策
        /// </summary>
        public Decimal? TaxedPaymentamount { get; set; }

        /// <summary>
        /// [含税现付款金额_原始][paymentamount='0.00'] Aliexpress免税政策
        /// </summary>
        public Decimal? OriginalTaxedPaymentamount { get; set; }

        /// <summary>
        /// [毛利润][paymentamount='0.00'] Aliexpress免税政策
        /// </summary>
        public Decimal? PreTaxPaymentamount { get; set; }

        /// <summary>
        /// [毛利润_原始][paymentamount='0.00'] Aliexpress免税政策
        /// </summary>
        public Decimal? OriginalPreTaxPaymentamount { get; set; }
    }
}
