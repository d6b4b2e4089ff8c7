/*
 * Byte-backed registration options, each given a Chinese label by its Display attribute.
 */
namespace JSON.GTA.Logistics.ESB.Entity {
    using System.ComponentModel.DataAnnotations;

    internal enum ESBRegType:byte {
        [Display(Name = "不挂号")]
        No=0,
        [Display(Name="挂号")]
        Yes=1,
        [Display(Name="签名")]
        Signature=2
    }
}
