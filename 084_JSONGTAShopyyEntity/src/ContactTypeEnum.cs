using System.ComponentModel.DataAnnotations;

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
        [Display(Name = "单向关联")]
        OneWay = One,
        [Display(Name = "双向关联")]
        TwoWay = Two,
        /// <summary>
        /// 多商品关联（从店铺商品中选择关联）
        /// </summary>
        [Display(Name = "多商品关联")]
        MultiProduct = 3,
    }
}
