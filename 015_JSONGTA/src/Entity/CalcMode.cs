using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 计算模式, Add, Subtract, Multiple, Divide, Replace
    /// </summary>
    public enum CalcMode
    {
        /// <summary>
        /// 加法 '+'
        /// </summary>
        [Display(Name = "加")]
        Add,
        /// <summary>
        /// 减 '-'
        /// </summary>
        [Display(Name = "减")]
        Subtract,
        /// <summary>
        /// 乘法 '*'
        /// </summary>
        [Display(Name = "乘")]
        Multiply,
        /// <summary>
        /// 除 '/'
        /// </summary>
        [Display(Name = "除")]
        Divide,
        /// <summary>
        /// 不执行运算，直接赋值
        /// </summary>
        [Display(Name = "替换")]
        Replace,
        /// <summary>
        /// 不修改
        /// </summary>
        [Display(Name = "不修改")]
        None,
        [Display(Name = "减百分比")]
        Deduction,
        [Display(Name = "加百分比")]
        Add10Per,
        // The names the Shopee price and stock editor uses.
        Override = Replace,
        ReduceItem = Subtract,
        ReducePercent = Deduction,
        Increase = Add10Per,
        // The names the Choice part uses.
        NoChange = None,
        SetValue = Replace,
        AddPercent = Add10Per,
        MultDiv = Multiply,
        Operation = Add
    }
}
