/*
 * Lists four text-edit actions, stored in a byte, each with the Chinese label shown for it.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Arise.BatchEdit
{
    public enum ProcessorType : byte
    {
        [Display(Name = "前面")]
        Front,
        [Display(Name = "后面")]
        Behind,
        [Display(Name = "替换")]
        Replace,
        [Display(Name = "移除")]
        Remove
    }
}
