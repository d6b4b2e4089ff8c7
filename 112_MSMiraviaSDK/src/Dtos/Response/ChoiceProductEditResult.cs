/*
 * Holds the product id returned after editing a choice product.
 */
namespace MS.Miravia.SDK.Dtos.Response
{
    public class ChoiceProductEditResult
    {
        public long product_id { get; set; }
    }
}
