using System.ComponentModel.DataAnnotations;
using JSON.GTA.Entity;
namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// 属性值输入类型
    /// </summary>
    public enum InputTypeEnum
    {
        /// <summary>
        /// 文本
        /// </summary>
        [Display(Name = "文本框")]
        text = 1,
        /// <summary>
        /// 富文本
        /// </summary>
        [Display(Name = "富文本框")]
        richText = 2,
        /// <summary>
        /// 单选
        /// </summary>
        [Display(Name = "单选")]
        singleSelect = 3,
        /// <summary>
        /// 多选
        /// </summary>
        [Display(Name = "多选框")]
        multiEnum = 4,

        /// <summary>
        /// 日期
        /// </summary>
        [Display(Name = "时间")]
        date = 5,
        /// <summary>
        /// 数字
        /// </summary>
        [Display(Name = "数字")]
        numeric = 6,

        /// <summary>
        /// 枚举单选输入
        /// </summary>
        [Display(Name = "枚举单选可输入")]
        enumInput = 7,

        /// <summary>
        /// 枚举多选输入
        /// </summary>
        [Display(Name = "枚举多选可输入")]
        multiSelectInput = 8,

        /// <summary>
        /// 图片类型
        /// </summary>
        [Display(Name = "图片")]
        img = 9,

        // The names the plug-in's pages give these kinds.
        Text = text,
        SingleText = text,
        SingleLineTextBox = text,
        RichText = richText,
        MultiText = richText,
        MultiLineTextBox = richText,
        SingleSelect = singleSelect,
        Enum = singleSelect,
        MultiSelect = multiEnum,
        CheckBox = multiEnum,
        MultiCheckbox = multiEnum,
        Date = date,
        Numeric = numeric,
        EnumInput = enumInput,
        SingleRadio = enumInput,
        SinglePullDown = enumInput,
        MultiSelectInput = multiSelectInput,
        MultiRadio = multiSelectInput,
        MultiPullDown = multiSelectInput,

        // Kinds the pages handle that the platform does not send.
        Switch = 10,
        AutoChage = 11,
        CheckBoxGroup = 12
    }
}
