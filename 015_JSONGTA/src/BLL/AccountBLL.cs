using System;
using System.Linq;
using JSON.GTA.Entity;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// The member's shops as the shop options change them: a shop's display name, kept on the account server.
    /// </summary>
    public class AccountBLL
    {
        /// <summary>
        /// Gives the shop its new display name and keeps it on the account server; false when the server keeps none.
        /// The remark is not kept.
        /// </summary>
        public bool UpdateShopForName(OnlineShop shop, string nickname, string remark)
        {
            var old = shop.Nickname;
            shop.Nickname = nickname;
            if (ApiClient.GetShopClient().AddShop(shop) != null)
                return true;
            shop.Nickname = old;
            return false;
        }

        /// <summary>
        /// Whether another of the member's shops already has the display name.
        /// </summary>
        public bool ExistForShopNickname(OnlineShop shop, string nickname)
        {
            return AppContext.AssociatedShops.Any(s => s.ShopId != shop.ShopId
                && string.Equals(s.Nickname, nickname, StringComparison.OrdinalIgnoreCase));
        }
    }
}
