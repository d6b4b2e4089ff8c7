/*
 * Turns shop settings into a string and back. Restoring never throws: it returns a fresh default
 * ShopSetting when the text yields null or fails to deserialize.
 */
#region

using JSON.GTA.Entity;
using JSON.GTA.Utilities;

#endregion

namespace JSON.GTA.Shopee.Entity {
    [System.Serializable]
    public class ShopSetting : IShopSetting {
        public string Serialization() {
            return GenericSerializer.Serialize(this);
        }

        public IShopSetting DeSerialization(string settingstring) {
            try {
                var setting = GenericSerializer.Deserialize<ShopSetting>(settingstring);
                return setting ?? new ShopSetting();
            }
            catch {
                return new ShopSetting();
            }
        }
    }
}
