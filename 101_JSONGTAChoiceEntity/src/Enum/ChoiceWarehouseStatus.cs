/*
 * Warehouse states as a byte; only the first two have Display names, and ToBeImproved (0) is the
 * default.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Choice.Entity.Enum
{
    public enum ChoiceWarehouseStatus : byte
    {
        [Display(Name = "待完善")]
        ToBeImproved =0,
        [Display(Name = "正常")]
        Normal =1,
        Unfinished = 2,
        Finished = 3,
        货品已导入 = 4,
        货品已绑定 = 5
    }
}
