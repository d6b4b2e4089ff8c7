/*
 * Serializable shop settings that round-trip through GenericSerializer. Deserializing never
 * returns null: a null result or any exception falls back to a new default ShopSetting.
 */
using System;
using JSON.GTA.Utilities;

namespace JSON.GTA.Jumia.Entity
{
    [Serializable]
    public class ShopSetting : JSON.GTA.Entity.IShopSetting
    {
        public string Serialization()
        {
            return GenericSerializer.Serialize(this);
        }
        
        public JSON.GTA.Entity.IShopSetting DeSerialization(string settingstring)
        {
            try
            {
                var setting = GenericSerializer.Deserialize<ShopSetting>(settingstring);
                if (setting == null)
                    return new ShopSetting();
                return setting;
            }
            catch { return new ShopSetting(); }
        }
    }
}
