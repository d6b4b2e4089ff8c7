using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.TikTok.Entity
{
    /// <summary>
    /// Listing status as reported by the shop platform, numbered 1 to 8. It is a different value
    /// from TikTokLocalState, which tracks edits made locally.
    /// </summary>
    public enum TikTokOnlineStatus
    {
        /// <summary>
        /// The numbers must match the platform's codes. Json.NET reads a numeric enum by its value,
        /// so renumbering a member silently changes what a response means.
        /// </summary>
        [Description("草稿")]
        Draft = 1,
        [Description("审核中")]
        Pending = 2,
        [Description("审核失败")]
        Failed = 3,
        [Description("在线")]
        Live = 4,
        [Description("手动下架")]
        SellerDeactivated = 5,
        [Description("平台下架")]
        PlatformDeactivated = 6,
        [Description("冻结")]
        Freeze = 7,
        /// <summary>
        /// There is no member for 0. A missing or zero status deserializes to 0, which fails
        /// Enum.IsDefined and has no Description attribute.
        /// </summary>
        [Description("已删除")]
        Deleted = 8,
    }
    /// <summary>
    /// 是否有效枚举：
    ///  1：有效<br/>
    ///  2：无效<br/>
    ///  3：限制<br/>
    /// </summary>
    public enum WarehouseEffectStatusEnum
    {
        /// <summary>
        /// 有效
        /// </summary>
        [Description("有效")]
        EFFECTIVE = 1,
        /// <summary>
        /// 无效
        /// </summary>
        [Description("无效")]
        NONEFFECTIVE = 2,
        /// <summary>
        /// 限制
        /// </summary>
        [Description("限制")]
        RESTRICTED = 3,
    }
    /// <summary>
    /// 仓库类型 <br/>
    ///    1：销售仓库<br/>
    ///    2：退货仓库<br/>
    ///    3：本地退货仓库<br/>
    /// </summary>
    public enum WarehouseTypeEnum
    {
        /// <summary>
        /// 销售仓库
        /// </summary>
        [Description("销售仓库")]
        SALES_WAREHOUSE = 1,
        /// <summary>
        /// 退货仓库
        /// </summary>
        [Description("退货仓库")]
        RETURN_WAREHOUSE = 2,
        /// <summary>
        /// 本地退货仓库
        /// </summary>
        [Description("本地退货仓库")]
        LOCAL_RETURN_WAREHOUSE = 3,
    }
    /// <summary>
    /// 仓库子类型 <br/>
    ///  '1': 国内仓库 <br/>
    ///  '2': CB海外仓 <br/>
    ///  '3': CB直运仓 <br/>
    /// </summary>
    public enum WarehouseSubTypeEnum
    {
        /// <summary>
        /// 国内仓库
        /// </summary>
        [Description("国内仓库")]
        DOMESTIC_WAREHOUSE = 1,
        /// <summary>
        /// CB海外仓
        /// </summary>
        [Description("CB海外仓")]
        CB_OVERSEA_WAREHOUSE = 2,
        /// <summary>
        /// CB直运仓
        /// </summary>
        [Description("CB直运仓")]
        CB_DIRECT_SHIPPING_WAREHOUSE = 3,
    }
    /// <summary>
    /// 本地/TikTok状态
    /// </summary>
    public enum TikTokLocalState
    {
        /// <summary>
        /// 与网上一致
        /// </summary>
        [Display(Name = "与网上一致")]
        None = 0,
        /// <summary>
        /// 修改过
        /// </summary>
        [Display(Name = "修改过")]
        Changed = 1,
        /// <summary>
        /// 草稿箱
        /// </summary>
        [Display(Name = "草稿箱")]
        Draft = 2,
        /// <summary>
        /// 回收站
        /// </summary>
        [Display(Name = "回收站")]
        Delete = 3,
        /// <summary>
        /// 发布失败
        /// </summary>
        [Display(Name = "发布失败")]
        PublishFail = 4
    }
    /// <summary>
    /// Unlike the other enums here, these members have no explicit values, so PDF is 0 and IMAGE is
    /// 1. Inserting or reordering a member shifts any stored or serialized number.
    /// </summary>
    public enum CertificationFilesType
    {
        PDF,
        IMAGE
    }
}
