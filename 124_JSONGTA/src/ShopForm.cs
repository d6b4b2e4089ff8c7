using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;

namespace JSON.GTA
{
    /// <summary>
    /// What the shop form does beside its window: the page a controller's Authorize outcome opens, the shops added
    /// through its AddV2 else Add and kept on the account server, and a login without a window.
    /// </summary>
    public static class ShopForm
    {
        /// <summary>
        /// The page to open for what a controller's Authorize reported by its exception's message, null when the
        /// message is only shown: a page handed over as the message (TikTok); for Lazada, the account server's
        /// authorisation page for the site chosen, or "CB" for several; "异常", its dialog cancelled, opens none.
        /// </summary>
        public static string PageFor(ShopType shopType, string outcome)
        {
            if (Uri.IsWellFormedUriString(outcome, UriKind.Absolute))
            {
                return outcome;
            }
            return shopType == ShopType.Lazada && outcome != "异常" ? Authorization.OpenUrl((int)ShopType.Lazada, outcome) : null;
        }

        /// <summary>
        /// Adds the platform's shops (AddV2, else Add where it is not offered) and keeps them on the account server;
        /// false when none was added.
        /// </summary>
        public static bool Add(Func<List<OnlineShop>> addV2, Func<OnlineShop> add)
        {
            List<OnlineShop> shops = null;
            try
            {
                shops = addV2();
            }
            catch (NotImplementedException)
            {
            }
            catch (NotSupportedException)
            {
            }
            if (shops == null || shops.Count == 0)
            {
                var shop = add();
                shops = shop == null ? new List<OnlineShop>() : new List<OnlineShop> { shop };
            }
            foreach (var shop in shops)
            {
                var kept = ApiClient.GetShopClient().AddShop(shop);
                ShopControllers.Attach(kept);
                var known = AppContext.AssociatedShops.FirstOrDefault(s => s.ShopType == kept.ShopType && s.ShopIdentity == kept.ShopIdentity);
                if (known != null)
                {
                    AppContext.AssociatedShops.Remove(known);
                }
                AppContext.AssociatedShops.AddForThread(kept);
            }
            return shops.Count > 0;
        }

        /// <summary>
        /// The controller's login without a window; one that offers none (NotImplemented, NotSupported) did not log in.
        /// </summary>
        public static bool Login(Func<OnlineShop, bool> login, OnlineShop shop)
        {
            try
            {
                return login(shop);
            }
            catch (NotImplementedException)
            {
                return false;
            }
            catch (NotSupportedException)
            {
                return false;
            }
        }
    }
}
