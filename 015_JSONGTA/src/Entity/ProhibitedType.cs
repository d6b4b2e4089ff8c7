using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 违禁类型枚举
    /// </summary>
    public enum ProhibitedType : byte
    {
        /// <summary>
        /// 禁用词
        /// </summary>
        [Display(Name = "禁用")]
        FORBIDEN_TYPE = 0x01,
        /// <summary>
        /// 限定词
        /// </summary>
        [Display(Name = "限定")]
        RESTRICT_TYPE = 0x02,
        /// <summary>
        /// 品牌违禁
        /// </summary>
        [Display(Name = "品牌")]
        BRAND_TYPE = 0x04,
        /// <summary>
        /// 侵权词
        /// </summary>
        [Display(Name = "侵权")]
        TORT_TYPE = 0x08,
        /// <summary>
        /// 本地违禁词
        /// </summary>
        [Display(Name = "本地违禁词")]
        LP_WORDS = 0x10,
        /// <summary>
        /// 我的的违禁词数据库
        /// </summary>
        [Display(Name = "我的违禁词")]
        Sever_WORDS = RESTRICT_TYPE | LP_WORDS,
        /// <summary>
        /// Combined values: Sever_WORDS is 0x02|0x10 = 0x12 and None is 0x01|0x10 = 0x11. Neither
        /// equals a single flag, so they do not collide with the base members.
        /// </summary>
        [Display(Name = "未知")]
        None = FORBIDEN_TYPE | LP_WORDS
    }
}
