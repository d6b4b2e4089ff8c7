using System;
using System.Collections.Generic;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;

namespace JSON.GTA
{
    /// <summary>
    /// The platform controllers of the platform UI parts in the build.
    /// </summary>
    public static class ShopControllers
    {
        /// <summary>
        /// One line a platform: its ShopType and its controller's Current. A platform part joins the
        /// start with its project reference in JSON.GTA.csproj and its line here.
        /// </summary>
        public static readonly Dictionary<ShopType, Func<IShopContrller>> Table = new Dictionary<ShopType, Func<IShopContrller>>
        {
            { ShopType.Shopify, () => Shopify.ShopifyShopContrller.Current },
            { ShopType.Shopyy, () => Shopyy.ShopyyShopContrller.Current },
            { ShopType.Jumia, () => Jumia.JumiaShopContrller.Current },
            { ShopType.Lazada, () => Lazada.LazadaShopContrller.Current },
            { ShopType.TikTok, () => TikTok.TikTokShopContrller.Current },
            { ShopType.Arise, () => Arise.AriseShopContrller.Current },
            { ShopType.Shopee, () => Shopee.ShopeeShopContrller.Current },
            { ShopType.Choice, () => Choice.ChoiceShopContrller.Current },
        };

        /// <summary>
        /// The platform's controller; null for a platform that is not in the build.
        /// </summary>
        public static IShopContrller For(ShopType shopType)
        {
            Func<IShopContrller> current;
            return Table.TryGetValue(shopType, out current) ? current() : null;
        }

        /// <summary>
        /// Gives the shop its platform's controller, and where it has no settings the ones kept for it, else the
        /// platform's defaults (a platform without settings says NotSupported).
        /// </summary>
        public static void Attach(OnlineShop shop)
        {
            shop.Contrller = For(shop.ShopType);
            if (shop.Setting == null && shop.Contrller != null)
            {
                try
                {
                    shop.Setting = JSON.GTA.BLL.AccountBLL.ReadShopSetting(shop, shop.Contrller.CreateDefaultShopSetting());
                }
                catch (NotSupportedException)
                {
                }
            }
        }
    }
}
