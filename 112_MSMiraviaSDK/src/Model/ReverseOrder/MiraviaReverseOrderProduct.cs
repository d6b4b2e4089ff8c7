/*
 * Product id and SKU text for a reverse order line.
 */
namespace MS.Miravia.SDK.Model.ReverseOrder
{
    public class MiraviaReverseOrderProduct
    {
        public long id { get; set; }
        public string sku { get; set; }
    }
}
