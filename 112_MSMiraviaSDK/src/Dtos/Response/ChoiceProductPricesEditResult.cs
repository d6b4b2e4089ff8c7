/*
 * Holds the product id returned after editing choice product prices.
 */
namespace MS.Miravia.SDK.Dtos.Response
{
    public class ChoiceProductPricesEditResult
    {
        public long product_id { get; set; }
    }
}
