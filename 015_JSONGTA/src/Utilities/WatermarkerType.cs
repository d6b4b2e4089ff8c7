using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Utilities
{
    /// <summary>
    /// 水印类别
    /// </summary>
    public enum WatermarkerType : byte
    {
        /// <summary>
        /// 普通水印
        /// </summary>
        [Display(Name = "普通水印")]
        common,
        /// <summary>
        /// 普通水印
        /// </summary>
        [Display(Name = "普通水印")]
        marketing,
    }
}
