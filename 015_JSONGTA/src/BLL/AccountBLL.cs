using System;
using System.IO;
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
        public bool UpdateShopForName(OnlineShop shop, string nickname, string remark = null)
        {
            var old = shop.Nickname;
            shop.Nickname = nickname;
            if (ApiClient.GetShopClient().AddShop(shop) != null)
                return true;
            shop.Nickname = old;
            return false;
        }

        /// <summary>
        /// Keeps the shop's options (its platform's settings) in ShopSetting.txt in the shop's data folder.
        /// </summary>
        public bool UpdateShopForSetting(OnlineShop shop, IShopSetting setting)
        {
            var file = SettingFile(shop);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, setting.Serialization());
            return true;
        }

        /// <summary>
        /// The shop's kept options read into its platform's default settings; the defaults when none are kept.
        /// </summary>
        public static IShopSetting ReadShopSetting(OnlineShop shop, IShopSetting defaults)
        {
            var file = SettingFile(shop);
            return defaults != null && File.Exists(file) ? defaults.DeSerialization(File.ReadAllText(file)) ?? defaults : defaults;
        }

        private static string SettingFile(OnlineShop shop)
        {
            return Path.Combine(shop.GetShopDBPath(true), "ShopSetting.txt");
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
