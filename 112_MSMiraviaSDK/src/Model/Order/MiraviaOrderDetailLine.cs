/*
 * Extends an order line with shipping, shipping discount, promotion and paid amounts, each given
 * with its currency.
 */
namespace MS.Miravia.SDK.Model.Order
{
    public class MiraviaOrderDetailLine : MiraviaOrderLine
    {
        public MiraviaAmountInfo shipping_discount_amount { get; set; }
        public MiraviaAmountInfo pay_amount { get; set; }
        public MiraviaAmountInfo shipping_amount { get; set; }
        public MiraviaAmountInfo promotion_amount { get; set; }
    }
}
