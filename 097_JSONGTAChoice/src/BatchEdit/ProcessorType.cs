/*
 * Byte-backed positions or actions a text processor can take, each with a Display label.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Choice.BatchEdit
{
   public enum ProcessorType : byte
    {
        [Display(Name = "前面")]
        Front=0,
        [Display(Name = "后面")]
        Behind =1,
        [Display(Name ="替换")]
        Replace=2,
        [Display(Name = "移除")]
        Remove=3
    }
}
