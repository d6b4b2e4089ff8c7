using MS.Shopee.Sdk.Enum;
using System;

namespace MS.Shopee.Sdk.Model
{
    /// <summary>
    /// One variation of a product as the item replies list it.
    /// </summary>
    public class VariationInfo
    {
        public long VariationId { get; set; }
        public string Sku { get; set; }
        public string Name { get; set; }
        public double Price { get; set; }
        public double OriginalPrice { get; set; }
        public int Stock { get; set; }
        public ShopeeVariationStateEnum Status { get; set; }
        public DateTime CreateTime { get; set; }
        public DateTime UpdateTime { get; set; }
    }
}
