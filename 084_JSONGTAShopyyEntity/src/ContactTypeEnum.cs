using System.ComponentModel.DataAnnotations;
using JSON.GTA.API.Contract.EditProduct;

namespace JSON.GTA.Shopyy.Entity
{
    /// <summary>
    /// 关联类型
    /// </summary>
    public enum ContactTypeEnum : byte {
        /// <summary>
        /// 单向关联
        /// </summary>
        [Display(Name="单向关联")]
        One=1,
        /// <summary>
        /// 双向关联
        /// </summary>
        [Display(Name = "双向关联")]
        Two=2,
    }
}
