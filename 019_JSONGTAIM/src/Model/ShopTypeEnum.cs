/*
 * Byte-backed shop kind, where IM is the only non-default value.
 */
namespace JSON.GTA.IM.Model
{
    public enum ShopTypeEnum : byte
    {
        None = 0,
        /// <summary>
        /// 即时通讯
        /// </summary>
        IM = 1,
    }
}
