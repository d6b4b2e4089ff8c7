/*
 * Names the SKUs to remove from one product by item id and seller SKUs, with up to four variation
 * names in RemoveSkuVariation.
 */
namespace Ms.Lazada.Model.ProductModel
{
    public class RemoveSku
    {
        public long ItemId { set; get; }
        public string[] SellerSkus { set; get; }
        public RemoveSkuVariation Variation { set; get; }
    }

    public class RemoveSkuVariation
    {
        public string Variation1Name { set; get; }
        public string Variation2Name { set; get; }
        public string Variation3Name { set; get; }
        public string Variation4Name { set; get; }
    }
}
