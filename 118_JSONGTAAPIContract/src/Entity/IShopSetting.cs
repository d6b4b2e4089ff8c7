/*
 * Round-trips shop settings through a string: Serialization out, DeSerialization back.
 */
namespace JSON.GTA.Entity
{
    /// <summary>
    /// 序列化反序列化
    /// </summary>
    public interface IShopSetting
    {
        string Serialization();

        IShopSetting DeSerialization(string settingstring);
    }
}
