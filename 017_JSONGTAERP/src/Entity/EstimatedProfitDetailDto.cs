using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.ERP.Entity
{
    /// <summary>
    /// Amounts default to 0, while the actual freight and actual profit stay null until known, so
    /// null must not be read as a zero cost or profit.
    /// </summary>
    public class EstimatedProfitDetailDto
    {

        /// <summary>
        /// 订单金额
        /// </summary>
        public decimal PayMentAmount { get; set; } = 0;
        /// <summary>
        /// 商品成本
        /// </summary>
        public decimal Cost { get; set; } = 0;
        /// <summary>
        /// 运费
        /// </summary>
        public decimal LogisticsCost { set; get; } = 0;
        /// <summary>
        /// 实际运费
        /// </summary>
        public decimal? ActualLogsiticsCost { set; get; }
        /// <summary>
        /// 由速卖通收取的服务费,一般是以佣金+所在交易过程中的其他服务费用
        /// </summary>
        public decimal EscrowFee { set; get; } = 0;
        /// <summary>
        /// 联盟佣金
        /// </summary>
        public decimal AfflicateFee { set; get; } = 0;
        /// <summary>
        /// 预估利润
        /// </summary>
        public decimal EstimatedProfit { set; get; } = 0;

        /// <summary>
        /// 实际利润
        /// </summary>
        public decimal? ActualProfit { set; get; }

        /// <summary>
        /// 销售利润率
        /// </summary>
        public string SalesProfitRate { set; get; }

        /// <summary>
        /// 成本利润率
        /// </summary>
        public string CostProfitRate { set; get; }
    }
}
