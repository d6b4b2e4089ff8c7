using System.Collections.Generic;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// Products put into a limited-time discount: the store's fan and club discounts, and for each
    /// product its purchase limit, warehouse, discounts by terminal and stock by SKU.
    /// </summary>
    public class PromotionProduct
    {
        public bool ExistStoreFansDiscount { get; set; }

        public long StoreClubDiscountRate { get; set; }

        public List<PromotionProductObject> ProductObjects { get; set; } = new List<PromotionProductObject>();
    }

    public class PromotionProductObject
    {
        public long? ProductId { get; set; }

        public long? BuyMaxNum { get; set; }

        public string UsedWarehouse { get; set; }

        public List<PromotionProductDiscount> ProductDiscountList { get; set; } = new List<PromotionProductDiscount>();

        public List<PromotionSkuInventory> SkuInventoryList { get; set; } = new List<PromotionSkuInventory>();
    }

    public class PromotionProductDiscount
    {
        public long? Discount { get; set; }

        public PromotionTerminal Terminal { get; set; }
    }

    /// <summary>
    /// Where a discount applies, sent by name.
    /// </summary>
    public enum PromotionTerminal
    {
        ALL,
        MOBILE
    }

    public class PromotionSkuInventory
    {
        public long? Quantity { get; set; }

        public string SkuAttr { get; set; }
    }
}
