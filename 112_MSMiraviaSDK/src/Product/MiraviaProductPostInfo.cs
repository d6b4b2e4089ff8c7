/*
 * Wraps base product data with the channel seller id and channel it is posted for.
 */
namespace MS.Miravia.SDK.Product
{
    public class MiraviaProductPostInfo
    {
        public MS.Miravia.SDK.Product.MiraviaProductBaseInfo product { get; set; }
        public long channel_seller_id { get; set; }
        public string channel { get; set; }
    }
}
