/*
 * SKU state as a byte; active (0) is the default.
 */
namespace JSON.GTA.Choice.Entity.Enum
{
    /// <summary>
    /// 商品SKU状态
    /// </summary>
    public enum ProductSkuStatus : byte
    {
        active = 0,

        inactive = 1
    }
}
