/*
 * Two choices for the property edit screen, system or invalid properties, each with its display
 * label.
 */
using JSON.GTA.Arise.Entity;
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Arise.ViewModel
{
    /// <summary>
    /// 上架-属性修改界面，包括系统属性及无效属性
    /// </summary>
    public enum AttributeOptionType
    {
        [Display(Name ="系统属性")]
        System,
        [Display(Name ="无效属性")]
        Invalid
    }
}
