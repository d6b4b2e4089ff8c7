/*
 * One pickup order type, Warehousing (1); no member is 0.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// 订单类型（上门揽收）
    /// </summary>
    public enum PickupOrderType
    {
        [Display(Name = "入库单")]
        Warehousing = 1
    }
}
