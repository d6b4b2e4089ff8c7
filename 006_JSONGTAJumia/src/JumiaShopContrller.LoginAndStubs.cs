using System;
using System.Collections.Generic;
using System.Windows.Controls;
using JSON.GTA.Entity;

namespace JSON.GTA.Jumia
{
    /// <summary>
    /// The rest of the platform controller: the start's silent login, and the members Jumia has no use for.
    /// </summary>
    public partial class JumiaShopContrller
    {
        /// <summary>
        /// Logs the shop in again without a window: its stored account, site and API key are verified anew.
        /// </summary>
        public bool Login(OnlineShop shop)
        {
            if (string.IsNullOrEmpty(shop.AccessToken) || !_loginBLL.Verify(shop.ShopAccount, shop.AccessToken, shop.ShopSite))
            {
                return false;
            }
            shop.Authrized = true;
            return true;
        }

        /// <summary>
        /// Jumia adds one shop at a time through Add.
        /// </summary>
        public List<OnlineShop> AddV2()
        {
            throw new NotSupportedException();
        }

        public ICrossPlatform GetProductInfoBy(string productId, OnlineShop currentShop)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Jumia products are not picked from another page (CanSelectProduct is false).
        /// </summary>
        public Page CreateSelectProduct(OnlineShop currentShop, int[] productIds = null, bool IsSingle = false)
        {
            return null;
        }
    }
}
