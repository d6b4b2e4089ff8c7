/*
 * Numeric platform codes for shops; None is 0, the enum default.
 */
namespace JSON.GTA.IM.Model
{
    public enum PlatformType : int
    {
        None = 0,
        Ali = 1,
        Lazada = 2,
        Shopee = 3,
        momo = 4
    }
}
