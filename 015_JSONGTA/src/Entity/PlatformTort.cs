using System;
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 侵权检测方式
    /// </summary>
    public enum TortActionType
    {
        /// <summary>
        /// 存在则拦截
        /// </summary>
        [Display(Name = "拦截产品")]
        Intercept = 0,

        /// <summary>
        /// 存在则过滤
        /// </summary>
        [Display(Name = "自动过滤")]
        Filtration = 1,

        /// <summary>
        /// 存在则弹出提示
        /// </summary>
        [Display(Name = "弹窗提醒")]
        Remind = 2,

        /// <summary>
        /// 不检测侵权
        /// </summary>
        [Display(Name = "不检测")]
        NoCheck = 3
    }

    /// <summary>
    /// 侵权检测范围
    /// </summary>
    [Flags]
    public enum TortField
    {
        /// <summary>
        /// This is a Flags enum, so scopes combine bitwise; Subject | Description gives 9. None is
        /// 0, so no bit is set and nothing is checked. All is its own bit, 16, and is not the union
        /// of the others, which is 15. A value of 16 therefore fails a test such as (value &amp;
        /// Subject) != 0, so code must treat All explicitly. New scopes need the next free power of
        /// two, 32, to keep the bits from overlapping.
        /// </summary>
        [Display(Name = "空")]
        None = 0,

        /// <summary>
        /// 产品标题
        /// </summary>
        [Display(Name = "标题")]
        Subject = 1,

        /// <summary>
        /// 非规格属性
        /// </summary>
        [Display(Name = "自定义属性")]
        Property = 2,

        /// <summary>
        /// 规格属性
        /// </summary>
        [Display(Name = "规格属性名称")]
        SkuProperty = 4,

        /// <summary>
        /// 产品描述
        /// </summary>
        [Display(Name = "描述")]
        Description = 8,

        /// <summary>
        /// 全部
        /// </summary>
        [Display(Name = "全部")]
        All = 16,

        [Display(Name = "本地标题")]
        LocalTitle = 32,

        [Display(Name = "属性")]
        PropertyIs = 64,

        [Display(Name = "SPU描述")]
        SpuDescription = 128,

        [Display(Name = "其他平台图片")]
        OtherPlatformImage = 256,

        [Display(Name = "关键词")]
        Keyword = 512,

        [Display(Name = "图片")]
        Image = 1024,

        [Display(Name = "视频")]
        Videourl = 2048
    }
}
