/*
 * Pickup shipping methods: T1 less-than-truckload, T2 full truckload, T3 other, valued 1 to 3.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// 运输方式
    /// </summary>
    public enum PickupShippingMethod
    {
        [Display(Name = "零担")]
        T1 = 1,
        [Display(Name = "整车")]
        T2 = 2,
        [Display(Name = "其它")]
        T3 = 3
    }
}
