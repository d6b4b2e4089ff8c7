/*
 * Picks the color style of a size template, numbered 0 to 4; Gray, being 0, is the default value.
 */
using System.ComponentModel.DataAnnotations;

namespace GTA.Collect.Model.SizeTempalte
{
     public  enum SizeTemplateStyle
    {
        [Display(Name = "灰色样式")]
        Gray = 0,

        [Display(Name = "浅蓝色样式")]
        Wathet = 1,

        [Display(Name = "蓝色样式")]
        Blue = 2,

        [Display(Name = "黑色样式")]
        Black = 3,

        [Display(Name = "紫色样式")]
        Purple = 4
    }
}
