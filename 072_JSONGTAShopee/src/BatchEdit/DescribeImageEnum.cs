using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Shopee.BatchEdit
{
    /// <summary>
    /// 描述图片功能
    /// </summary>
    public enum DescribeImageEnum : byte
    {
        /// <summary>
        /// 添加图片在图片前面
        /// </summary>
        [Display(Name = "前面添加图片")]
        AddFrontImage = 0,
        /// <summary>
        /// 添加图片在图片后面
        /// </summary>
        [Display(Name = "后面添加图片")]
        BackAddImage = 1,
        /// <summary>
        /// 移除指定图片
        /// </summary>
        [Display(Name = "移除指定图片")]
        RemoveSpecifiedImage = 2,
        /// <summary>
        ///替换指定图片
        /// </summary>
        [Display(Name = "替换指定图片")]
        ReplaceSpecifiedImage = 3,
        /// <summary>
        /// 移除所有图片
        /// </summary>
        [Display(Name = "移除所有图片")]
        RemoveAllImage = 4,
        /// <summary>
        /// 仅移除第一张图片
        /// </summary>
        [Display(Name = "仅移除第一张图片")]
        RemoveFirstOneImage = 5,

        /// <summary>
        /// 仅移除最后一张图片
        /// </summary>
        [Display(Name = "仅移除最后一张图片")]
        RemoveLastOneImage = 6
    }
}
