/*
 * Product audit kinds the platform reports, each named member carrying a Chinese Display name for
 * showing in the UI.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Choice.Entity.Enum
{
    /// <summary>
    /// Values run 1 to 10, with 0 kept for Unknown, so an unset field reads as Unknown. Unknown has
    /// no Display attribute, so a display-name lookup finds nothing for it.
    /// </summary>
    public enum ChoiceAuditFailureType
    {
        /// <summary>
        /// 未知: a failure type the platform names that no member holds
        /// </summary>
        Unknown = 0,
        [Display(Name = "商品基础信息审核")]
        audit_sub_status_basic = 1,

        [Display(Name = "商品供应价格审核")]
        audit_sub_status_supply_price = 2,

        [Display(Name = "商品CRO审核")]
        audit_sub_status_cro = 3,

        [Display(Name = "商品资质审核")]
        audit_sub_status_qf = 4,

        [Display(Name = "商品零售价审核")]
        audit_sub_status_sale_price = 5,

        [Display(Name = "商品上架审核")]
        up_shelf_product = 6,

        [Display(Name = "商品下架审核")]
        down_shelf_product = 7,

        [Display(Name = "商品删除审核")]
        delete_product = 8,

        [Display(Name = "商品审核通过")]
        audit_approve = 9,

        [Display(Name = "商品审核拒绝")]
        audit_reject = 10
    }
}
