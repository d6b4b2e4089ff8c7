using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 违禁项分类
    /// </summary>
    public enum ProhibitedKind
    {
        /// <summary>
        /// 标题
        /// </summary>
        [Display(Name = "标题")]
        Title,
        /// <summary>
        /// 关键字
        /// </summary>
        [Display(Name = "关键字")]
        Keywords,
        /// <summary>
        /// 类目属性-规格属性
        /// </summary>
        [Display(Name = "类目属性、规格属性")]
        ProductProperties,
        /// <summary>
        /// 描述
        /// </summary>
        [Display(Name = "描述")]
        Detail,
        // The names the Choice part uses.
        Subject = Title,
        ExtendedField = ProductProperties,
        DescriptionKeyword = Detail
    }
}
