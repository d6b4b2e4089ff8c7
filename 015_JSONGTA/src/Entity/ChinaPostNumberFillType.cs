using System.ComponentModel.DataAnnotations;
namespace JSON.GTA.Entity
{
    /// <summary>
    /// 中邮小包填写方式
    /// </summary>
    public enum ChinaPostNumberFillType
    {
        /// <summary>
        /// 仅填写选中未填写的中邮小包
        /// </summary>
        [Display(Name = "仅填写选择未填写中邮小包的订单")]
        CPAMUnfill,
        /// <summary>
        /// 填写所有选择未填写的单号
        /// </summary>
        [Display(Name = "填写所有选择未填写的订单")]
        Unfill,
        /// <summary>
        /// 将所勾选的中邮小包订单重新覆盖
        /// </summary>
        [Display(Name = "重新填写所有选中的中邮订单")]
        CPAMAll,
        /// <summary>
        /// 将所勾选的订单重新覆盖
        /// </summary>
        [Display(Name = "重新填写所有选中的订单")]
        All
    }
}
