using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 翻译文本类型
    /// </summary>
    public enum TranslatePropertyType : byte
    {
        /// <summary>
        /// 标题
        /// </summary>
        [Display(Name = "产品标题")]
        Title = 1,

        /// <summary>
        /// 描述
        /// </summary>
        [Display(Name = "产品描述")]
        Description,

        /// <summary>
        /// 属性
        /// </summary>
        [Display(Name = "产品属性")]
        Property,
        // The names the Shopee capture import uses.
        Attribute = Property,
        Describe = Description
    }
}
