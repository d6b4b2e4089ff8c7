using JSON.GTA.Entity;

namespace JSON.GTA
{
    public static class OnlineShopExt
    {
        /// <summary>
        /// The currency the shop's prices are in: the one kept with the shop, else US dollars.
        /// </summary>
        public static string ToCurrency(this OnlineShop shop)
        {
            return string.IsNullOrWhiteSpace(shop.Currency) ? "USD" : shop.Currency;
        }
    }
}
