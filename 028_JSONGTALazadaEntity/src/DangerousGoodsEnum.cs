/*
 * Lists dangerous-goods flags valued 0 to 3, each with a Display name. None carries an empty
 * Display name.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Lazada.Entity
{
    public enum DangerousGoodsEnum
    {
        [Display(Name = "")]
        None = 0,
        [Display(Name = "是否是液体")]
        Liquid = 1,
        [Display(Name = "是否是易燃物品")]
        Flammable = 2,
        [Display(Name = "是否是电池")]
        Battery = 3,
    }
}
