using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.DetailsTemplate
{
    /// <summary>
    /// 样式对齐方式选择
    /// </summary>
    public enum AlignType
    {
        /// <summary>
        /// 请选择
        /// </summary>
        [Display(Name = "请选择")]
        None,
        /// <summary>
        /// 左
        /// </summary>
        [Display(Name = "左对齐")]
        left = 1,
        /// <summary>
        /// 中
        /// </summary>
        [Display(Name = "居中")]
        center,
        /// <summary>
        /// 右
        /// </summary>
        [Display(Name = "右对齐")]
        right
    }
}
