/*
 * Enumerates six site codes as byte values 0 to 5, each labelled by a Display name. The byte base
 * keeps stored values one byte wide.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Lazada.Entity
{
    public enum LazadaSiteTypes:byte
    {
        [Display(Name = "马来西亚")]
        MY = 0,
        [Display(Name = "印度尼西亚")]
        ID = 1,
        [Display(Name = "菲律宾")]
        PH = 2,
        [Display(Name = "新加坡")]
        SG = 3,
        [Display(Name = "泰国")]
        TH = 4,
        [Display(Name = "越南")]
        VN = 5,
    }
}
