using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.BasicLibrary
{
    /// <summary>
    /// 任务类型枚举
    /// </summary>
    public enum TaskTypeEnum
    {
        /// <summary>
        /// 标题文本
        /// </summary>
        [Display(Name = "标题")]
        title,
        /// <summary>
        /// 图片
        /// </summary>
        [Display(Name = "图片")]
        image,
        /// <summary>
        /// 详描
        /// </summary>
        [Display(Name = "详描")]
        description
    }
}
