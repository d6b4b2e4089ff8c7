using System.ComponentModel.DataAnnotations;
namespace JSON.GTA.Lazada.Entity
{
    /// <summary>
    /// Editor control used to render a category attribute field. The numeric values are explicit,
    /// so do not renumber them.
    /// </summary>
    public enum InputTypeEnum
    {
        [Display(Name = "文本框")]
        text = 0,
        [Display(Name = "多行文本框")]
        richText = 1,
        [Display(Name = "多选框")]
        multiEnumInput = 2,
        [Display(Name = "单选框")]
        singleSelect = 3,
        [Display(Name = "数字")]
        numeric = 4,
        [Display(Name = "时间")]
        date = 5,
        [Display(Name = "图片")]
        img = 6,
        [Display(Name = "多选")]
        multiSelect = 7,
        [Display(Name = "可输入下拉框")]
        enumInput = 8,
        [Display(Name = "车型库")]
        carcascade = 9,
        @enum = 10,
        select = 11,
        number = 12,
        input = 13,
        multiimage = 14,
        multibox = 15,
        image = 16,
        color = 17,
        // Input kinds of the other platforms' attributes that the product import also names.
        Unit = 18,
        MultiBottonCheck = 19,
        MultiInput = 20,
        // The names the plug-in's editor and import use for the kinds above.
        [Display(Name = "车型库")]
        cascading = carcascade,
        SingleLineText = text,
        Date = date,
        Enum = @enum,
        MultiEnum = multiSelect,
        MultiEnumInput = multiEnumInput,
    }
}
