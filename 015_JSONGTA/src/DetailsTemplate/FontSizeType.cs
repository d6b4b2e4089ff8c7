using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.DetailsTemplate
{
    /// <summary>
    /// 字体大小选项
    /// </summary>
    public enum FontSizeType
    {
        /// <summary>
        /// 请选择
        /// </summary>
        [Display(Name = "请选择")]
        None = 11,
        /// <summary>
        /// 12px
        /// </summary>
        [Display(Name = "12px")]
        px12 = 12,
        /// <summary>
        /// 13px
        /// </summary>
        [Display(Name = "13px")]
        px13 = 13,
        /// <summary>
        /// 16px
        /// </summary>
        [Display(Name = "16px")]
        px16 = 16,
        /// <summary>
        /// 20px
        /// </summary>
        [Display(Name = "20px")]
        px20 = 20,
        /// <summary>
        /// 24px
        /// </summary>
        [Display(Name = "24px")]
        px24 = 24,
        /// <summary>
        ///28px
        /// </summary>
        [Display(Name = "28px")]
        px28 = 28,
        /// <summary>
        ///32px
        /// </summary>
        [Display(Name = "32px")]
        px32 = 32,
    }
}
