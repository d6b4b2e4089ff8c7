/*
 * Pickup methods spaced by ten from a None (0) placeholder; SelfSend is a second name for
 * SELF_SEND (30).
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity.Warehouse
{
    public enum PickupType : byte
    {
        [Display(Name = "请选择")]
        None = 0,
        [Display(Name = "上门揽收")]
        DOOR_PICKUP = 10,
        [Display(Name = "自寄")]
        SELF_POST = 20,
        [Display(Name = "自送")]
        SELF_SEND = 30,
        SelfSend = SELF_SEND,
    }
}
