/*
 * Holds the product id returned after updating choice product stocks.
 */
namespace MS.Miravia.SDK.Dtos.Response
{
    public class ChoiceProductStocksUpdateResult
    {
        public long product_id { get; set; }
    }
}
