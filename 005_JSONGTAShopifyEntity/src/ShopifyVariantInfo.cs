/*
 * Holds one variant of a Shopify product: its local and online ids, option values, inventory,
 * prices, weight, SKU, barcode and an optional image. It has no behaviour; each member is a plain
 * settable property.
 */
using System;

namespace JSON.GTA.Shopify.Entity
{
    /// <summary>
    /// 商品变体
    /// </summary>
    public class ShopifyVariantInfo
    {
        public int VariantLocalId { get; set; }
        public long VariantId { get; set; }
        /// <summary>
        /// 选项值组合，每行一个
        /// </summary>
        public string VariantName { get; set; }
        /// <summary>
        /// option1..option3
        /// </summary>
        public string[] VariantOption { get; set; }
        public int InventoryQuantity { get; set; }
        public int OldInventoryQuantity { get; set; }
        public ShopifyInventoryPolicy InventoryPolicy { get; set; }
        public string InventoryManagement { get; set; }
        public DateTime? OnlineCreateTime { get; set; }
        public DateTime? OnlineUpdateTime { get; set; }
        public bool RequiresShipping { get; set; }
        public string PresentmentPrices { get; set; }
        public bool Taxable { get; set; }
        /// <summary>
        /// Grams is an int while Weight is a double read with WeightUnit; nothing here keeps the
        /// two in step.
        /// </summary>
        public int Grams { get; set; }
        public string FulfillmentService { get; set; }
        public string AdminGraphqlApiId { get; set; }
        public double Price { get; set; }
        public double ComparePrice { get; set; }
        public double Weight { get; set; }
        public ShopifyWeightUnit WeightUnit { get; set; }
        public string Sku { get; set; }
        public string Barcode { get; set; }
        public long InventoryItemId { get; set; }
        public int Position { get; set; }
        /// <summary>
        /// No default is set, so Image may be null.
        /// </summary>
        public ShopifyImage Image { get; set; }
    }
}
