/*
 * Stores shop settings by round-tripping itself through GenericSerializer. DeSerialization never
 * returns null: a null result or any exception yields a new default ShopSetting, so unreadable
 * stored text resets the settings to their defaults.
 */
using JSON.GTA.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.Shopyy.Entity
{
    public class ShopSetting : IShopSetting
    {
        public string Serialization()
        {
            return GenericSerializer.Serialize<ShopSetting>(this);
        }

        public IShopSetting DeSerialization(string settingstring)
        {
            try
            {
                var shopSetting = GenericSerializer.Deserialize<ShopSetting>(settingstring);
                return shopSetting == null ? new ShopSetting() : shopSetting;
            }
            catch
            {
                return new ShopSetting();
            }
        }
    }
}
