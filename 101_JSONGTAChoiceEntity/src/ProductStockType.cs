using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// 备货方式
    /// </summary>
    public enum ProductStockType
    {
        /// <summary>
        /// 国内备仓
        /// </summary>
        [Display(Name = "国内备仓")]
        warehouse = 0,
        /// <summary>
        /// 即时补货模式（JIT）
        /// </summary>
        [Display(Name = "即时补货模式（JIT）")]
        JIT = 1,
        /// <summary>
        /// 海外备仓
        /// </summary>
        [Display(Name = "海外备仓")]
        OverseasWarehouse = 2,
        BLOCK_STOCK = 3,
        // The names the Choice part uses.
        NONE = 4,
        ONE,
        FIVE,
        Single,
        Regular,
        Nonstandard,
        BuyerInventory,
        ShelvesSold,
        预售
    }
}
