using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 图片比例枚举
    /// </summary>
    public enum ImageProportionType
    {
        /// <summary>
        /// 自由裁剪
        /// </summary>
        [Display(Name = "自由裁剪")]
        freedom = 0,
        /// <summary>
        /// 1:1正方形
        /// </summary>
        [Display(Name = "1:1")]
        square = 1,
        /// <summary>
        /// 3:4长方形
        /// </summary>
        [Display(Name = "3:4")]
        rectangle = 2,
    }
}
