/*
 * Holds a single non-nullable original price as a double.
 */
namespace MS.Shopee.Sdk2.RequestModel.GlobalProduct
{
    public class GlobalPriceInfo
    {
        public double original_price { get; set; }
    }
}
