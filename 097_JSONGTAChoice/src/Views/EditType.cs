/*
 * Three edit modes, ALL, Batch and Attr, each with a Display label.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Choice.Views
{
    enum EditType
    {
        [Display(Name = "全量修改")]
        ALL=0,
        [Display(Name = "按条件修改")]
        Batch=1,
        [Display(Name = "按属性修改")]
        Attr=2
    }
}
