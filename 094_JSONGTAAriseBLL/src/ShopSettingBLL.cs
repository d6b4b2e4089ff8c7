/*
 * Holds application-wide shop settings as one lazily loaded instance, saved by binary
 * serialization to a settings file named from Key. The first read of Current tries to load that
 * file. If loading fails or yields nothing, a new instance with AllShopForProduct set to true is
 * used instead. Save writes the current values back to the same file.
 */
using System;
using System.Windows.Controls;
using JSON.GTA.Utilities;
using JSON.GTA.Entity;

namespace JSON.GTA.Arise.BLL
{
    /// <summary>
    /// Needed so the binary serializer can write and read this type.
    /// </summary>
    [Serializable]
    public class ShopSettingBLL
    {
        public const string Key = "MiraviaSetting";

        #region 静态成员
        private static ShopSettingBLL _current;

        public static ShopSettingBLL Current
        {
            get
            {
                if (_current == null)
                {
                    // Any exception while reading is swallowed, so a missing or unreadable file
                    // falls back to defaults.
                    try
                    {
                        _current = SerializeHelper.Deserialize<ShopSettingBLL>(AppUtility.GetSettingFileName(Key), SerializeType.Binary);
                    }
                    catch { }
                    if (_current == null)
                        _current = new ShopSettingBLL();
                }
                return _current;
            }
        }

        #endregion

        /// <summary>
        /// Private, so instances come only from Current or from deserialization.
        /// </summary>
        private ShopSettingBLL()
        {
            AllShopForProduct = true;
        }

        public void Save()
        {
            SerializeHelper.Serialize(this, AppUtility.GetSettingFileName(Key), SerializeType.Binary);
        }


        #region
        public bool AllShopForProduct { get; set; }

        #endregion
    }
}
