/*
 * Holds the product id returned after posting a new choice product.
 */
namespace MS.Miravia.SDK.Dtos.Response
{
    public class ChoiceProductPostResult
    {
        public long product_id { get; set; }
    }
}
