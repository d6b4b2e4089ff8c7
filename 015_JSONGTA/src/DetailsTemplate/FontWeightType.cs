using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.DetailsTemplate
{  
    /// <summary>
    /// 字体是否加粗选项
    /// </summary>
    public enum FontWeightType
    {
        /// <summary>
        /// 请选择
        /// </summary>
        [Display(Name = "请选择")]
        None,
        /// <summary>
        /// 加粗
        /// </summary>
        [Display(Name = "加粗")]
        bold,
        /// <summary>
        /// 常规
        /// </summary>
        [Display(Name = "常规")]
        normal,
    }
}
