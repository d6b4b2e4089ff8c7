using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.BasicLibrary
{
    /// <summary>
    /// 源类型
    /// </summary>
    public enum SourceTypeEnum
    {
        /// <summary>
        /// 文本
        /// </summary>
        [Display(Name = "文本")]
        text,
        /// <summary>
        /// Html
        /// </summary>
        [Display(Name = "Html")]
        html,
    }
}
