/*
 * Shop settings for Lazada, written to a string and read back from one through GenericSerializer.
 */
using JSON.GTA.Utilities;
using System;

namespace JSON.GTA.Lazada.Entity
{
    [Serializable]
    public class ShopSetting : JSON.GTA.Entity.IShopSetting
    {
        /// <summary>
        /// 序列化成字符串对象
        /// </summary>
        public string Serialization()
        {
            return GenericSerializer.Serialize(this);
        }

        /// <summary>
        /// 从字符串反序列化
        /// </summary>
        public JSON.GTA.Entity.IShopSetting DeSerialization(string settingstring)
        {
            try
            {
                var setting = GenericSerializer.Deserialize<ShopSetting>(settingstring);
                // Never returns null: a null result or any exception while reading settingstring
                // gives a new default ShopSetting, and the current instance is left unchanged.
                return setting == null ? new ShopSetting() : setting;
            }
            catch
            {
                return new ShopSetting();
            }
        }
    }
}
