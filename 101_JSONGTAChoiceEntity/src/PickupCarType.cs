/*
 * Vehicle sizes for a door-to-door pickup; each Display name gives rated load, volume and
 * dimensions.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// 货品类型（上门揽收）
    /// </summary>
    public enum PickupCarType
    {
        /// <summary>
        /// Values are 2, 3, 4 and 7, with gaps and no 0 member.
        /// </summary>
        [Display(Name = "额定载重2T，核载体积15方，长宽高4.2*1.9*1.9")]
        T1 = 2,
        [Display(Name = "额定载重12T，核载体积45方，长宽高7.6*2.4*2.7")]
        T12 = 3,
        [Display(Name = "额定载重15T，核载体积55方，长宽高9.6*2.4*2.7")]
        T15 = 4,
        [Display(Name = "其它")]
        Other = 7
    }
}
