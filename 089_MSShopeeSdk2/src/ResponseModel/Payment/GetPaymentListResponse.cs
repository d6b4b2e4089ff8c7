/*
 * Models an order's escrow detail. The order number, buyer name and related return order numbers
 * sit beside an OrderIncome breakdown. That breakdown lists every fee, discount and payout figure
 * as decimal, so sums such as 0.1 + 0.2 give exactly 0.3 instead of a binary rounding error. The
 * _pri fields, the two currency codes and the exchange rate are nullable or strings. A reply
 * without them therefore reads as null rather than zero. Nothing here recomputes escrow_amount
 * from the other figures.
 */
namespace MS.Shopee.Sdk2.ResponseModel.Payment
{
	public class GetEscrowDetailResponse {
		public string order_sn { get; set; } // 订单ID
		public string buyer_user_name { get; set; } // 买家昵称
		/// <summary>
		/// May be null or empty when no return is linked; the order numbers are kept as raw
		/// strings.
		/// </summary>
		public string[] return_order_sn_list { get; set; } // 相关退款单号列表
		/// <summary>
		/// Holds the whole money breakdown; it may be null, so readers should check before reading
		/// any amount.
		/// </summary>
		public OrderIncome order_income { get; set; } // 订单收入详情
	}

	public class OrderIncome {
		/// <summary>
		/// A non-nullable decimal, so an absent amount reads as 0 and cannot be told apart from a
		/// real zero.
		/// </summary>
		public decimal escrow_amount { get; set; } // 预计转账金额
		public decimal buyer_total_amount { get; set; } // 买家应付总额
		public decimal original_price { get; set; } // 原价
		public decimal seller_discount { get; set; } // 卖家折扣
		public decimal shopee_discount { get; set; } // Shopee折扣
		public decimal voucher_from_seller { get; set; } // 卖家返还的折扣券金额
		public decimal voucher_from_shopee { get; set; }  // Shopee返还的折扣券金额
		public decimal coins { get; set; }  // Shopee币折扣
		public decimal buyer_paid_shipping_fee { get; set; }  // 运费
		public decimal buyer_transaction_fee { get; set; }  // 买家交易费用
		public decimal cross_border_tax { get; set; }  // 跨境关税
		public decimal payment_promotion { get; set; }  // 支付优惠
		public decimal commission_fee { get; set; }  // Shopee佣金
		public decimal service_fee { get; set; }  // 服务费用
		public decimal seller_transaction_fee { get; set; }  // 卖家交易费用
		public decimal seller_lost_compensation { get; set; }  // 丢件赔偿
		public decimal seller_coin_cash_back { get; set; }  // Shopee币回馈
		public decimal escrow_tax { get; set; }  // 代收税种
		public decimal final_shipping_fee { get; set; }  // 最终运费
		public decimal actual_shipping_fee { get; set; }  // 实际运费
		public decimal shopee_shipping_rebate { get; set; }  // 订单实付运费
		public decimal shipping_fee_discount_from_3pl { get; set; }  // 3pl补贴
		public decimal seller_shipping_discount { get; set; }  // 卖家运费折扣
		public decimal estimated_shipping_fee { get; set; }  // 预估物流费
		/// <summary>
		/// The voucher codes are raw strings; the array may be null.
		/// </summary>
		public string[] seller_voucher_code { get; set; } // 优惠券列表
		public decimal drc_adjustable_refund { get; set; }  // 部分退款金额调整
		public decimal cost_of_goods_sold { get; set; }  // 降价商品销售费
		public decimal original_cost_of_goods_sold { get; set; }  // 原价
		public decimal original_shopee_discount { get; set; }
		public decimal seller_return_refund { get; set; }  // 退款金额
		public decimal reverse_shipping_fee { get; set; }
		public decimal final_product_protection { get; set; }
		/// <summary>
		/// The _pri amounts are nullable, so null marks "not supplied", distinct from 0. They sit
		/// beside pri_currency, aff_currency and exchange_rate; nothing here converts between the
		/// two currencies.
		/// </summary>
		public decimal? escrow_amount_pri { get; set; }  // 预计转账金额
		public decimal? buyer_total_amount_pri { get; set; }  // 买家应付总额
		public decimal? original_price_pri { get; set; }  // 原价
		public decimal? seller_return_refund_pri { get; set; }  // 退款金额
		public decimal? commission_fee_pri { get; set; }  // Shopee佣金
		public decimal? service_fee_pri { get; set; }  // 服务费用
		public decimal? drc_adjustable_refund_pri { get; set; }  // 部分退款金额调整
		public string pri_currency { get; set; }  // 以原币计价的币种
		public string aff_currency { get; set; }  // 对应本土站点的币种
		/// <summary>
		/// Nullable, so a missing rate is null rather than 0; a caller multiplying by it must
		/// handle null first.
		/// </summary>
		public decimal? exchange_rate { get; set; }  // 换算汇率
		/// <summary>
		/// Per-product income lines; the array may be null or empty.
		/// </summary>
		public OrderIncomeItem[] items { get; set; } // 商品列表
	}
}
