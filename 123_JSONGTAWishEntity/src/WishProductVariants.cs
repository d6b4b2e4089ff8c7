/*
 * Data holder for one variant of a Wish product. The variant is tied to the product given when it
 * is built and holds its pricing, stock, customs and parcel details and any error message.
 */
using System.Collections.Generic;

namespace JSON.GTA.Wish.Entity
{
    /// <summary>
    /// A variant (SKU) of a local Wish product (table WishProductVariants).
    /// </summary>
    public class WishProductVariants
    {
        public WishProductVariants(WishProduct ownerProduct)
        {
            OwnerProduct = ownerProduct;
        }

        /// <summary>
        /// Only the constructor sets this, because the setter is private, so a variant cannot be
        /// re-pointed to another product later.
        /// </summary>
        public WishProduct OwnerProduct { get; private set; }

        public long SeqID { get; set; }

        public string VariantsID { get; set; }

        public string SKU { get; set; }

        public double QuantityValue { get; set; }

        public double Cost { get; set; }

        public double Price { get; set; }

        public string Color { get; set; }

        public string Size { get; set; }

        public bool Enabled { get; set; }

        /// <summary>
        /// Null unless assigned, because no default list is created here.
        /// </summary>
        public List<Inventories> Inventories { get; set; }

        public string GTIN { get; set; }

        public LogisticsDetails LogisticsDetails { get; set; }

        public string VariantsErrorMessage { get; set; }
    }
}
