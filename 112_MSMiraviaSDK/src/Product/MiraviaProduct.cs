/*
 * Wraps a single MiraviaProductInfo under the key product.
 */
namespace MS.Miravia.SDK.Product
{
    public class MiraviaProduct
    {
        public MS.Miravia.SDK.Product.MiraviaProductInfo product { get; set; }
    }
}
