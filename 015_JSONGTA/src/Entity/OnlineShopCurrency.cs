using JSON.GTA.API.Contract;
using JSON.GTA.Entity;

namespace JSON.GTA
{
    /// <summary>
    /// The currency a shop sells in.
    /// </summary>
    public static class OnlineShopCurrency
    {
        /// <summary>
        /// The shop's own currency where the account server gave one, else its site's; USD for a site not listed.
        /// </summary>
        public static string ToCurrency(this OnlineShop shop)
        {
            if (!string.IsNullOrWhiteSpace(shop.Currency))
                return shop.Currency;
            switch (shop.ShopSite)
            {
                case ShopSite.MY: return "MYR";
                case ShopSite.TH: return "THB";
                case ShopSite.SG: return "SGD";
                case ShopSite.ID: return "IDR";
                case ShopSite.PH: return "PHP";
                case ShopSite.VN: return "VND";
                case ShopSite.TW: return "TWD";
                case ShopSite.BR: return "BRL";
                case ShopSite.CN: return "CNY";
                case ShopSite.UK: return "GBP";
                default: return "USD";
            }
        }
    }
}
