using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// 多媒体类型
    /// </summary>
    public enum ProductMediaType
    {
        /// <summary>
        /// 主图视频
        /// </summary>
        [Display(Name = "主图视频")]
        MAIN_IMAGE_VIDEO = 0
    }
}
