using System;
using System.IO;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// A shop's databases by kind (a DatabaseType): "&lt;kind&gt;.db" in the shop's folder. The shop's
    /// listings (ShopListing) live in its product database, the one ProductConnectionString opens.
    /// </summary>
    public class ShopDatabases
    {
        private readonly OnlineShop _shop;

        public ShopDatabases(OnlineShop shop)
        {
            _shop = shop;
        }

        public ShopDatabase this[Enum type]
        {
            get
            {
                var name = type.ToString() == "ShopListing" ? "Product" : type.ToString();
                return new ShopDatabase(Path.Combine(_shop.GetShopDBPath(true), name + ".db"));
            }
        }
    }
}
