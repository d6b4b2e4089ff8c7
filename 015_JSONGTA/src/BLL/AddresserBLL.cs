using System.IO;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// The shops' sender addresses: one JSON file a shop, Data\Addresser\&lt;ShopId&gt;.json.
    /// </summary>
    public class AddresserBLL
    {
        private static AddresserBLL instance;

        public static AddresserBLL EnsureInstance()
        {
            return instance ?? (instance = new AddresserBLL());
        }

        /// <summary>
        /// The shop's sender address, or null when the shop has none saved.
        /// </summary>
        public Addresser GetShopDefaultAddress(OnlineShop shop)
        {
            if (shop == null)
                return null;
            var file = GetFile(shop);
            return File.Exists(file) ? SerializeHelper.Deserialize<Addresser>(file, SerializeType.Json) : null;
        }

        public void SaveShopDefaultAddress(OnlineShop shop, Addresser addresser)
        {
            SerializeHelper.Serialize(addresser, GetFile(shop), SerializeType.Json);
        }

        private static string GetFile(OnlineShop shop)
        {
            var dir = Path.Combine(AppUtility.DataPath, "Addresser");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, shop.ShopId + ".json");
        }
    }
}
