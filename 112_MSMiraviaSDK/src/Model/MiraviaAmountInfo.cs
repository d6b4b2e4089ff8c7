/*
 * Pairs a decimal amount with its currency code for the money values on order lines.
 */
namespace MS.Miravia.SDK.Model
{
    public class MiraviaAmountInfo
    {
        public decimal amount { get; set; }
        public string currency_code { get; set; }
    }
}
