using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Wish.Entity
{
    /// <summary>
    /// Where a local product stands.
    /// </summary>
    public enum WSProductLocalStatus : byte
    {
        [Display(Name = "草稿")]
        Draft,
        [Display(Name = "待发布")]
        WaitPublish,
        [Display(Name = "已发布")]
        Published,
        [Display(Name = "发布失败")]
        PublishFailed
    }

    /// <summary>
    /// Wish's review of a product; NotSubmit for one never sent.
    /// </summary>
    public enum ReviewStatusEnum
    {
        [Display(Name = "未提交")]
        NotSubmit,
        [Display(Name = "待审核")]
        pending,
        [Display(Name = "批准")]
        approved,
        [Display(Name = "未通过")]
        rejected
    }

    public enum ProductConditionEnum
    {
        New,
        Used,
        Refurbished
    }

    /// <summary>
    /// Goods a parcel declares it holds.
    /// </summary>
    public enum RestrictedFlagsEnum
    {
        None,
        Liquid,
        Powder,
        Battery,
        Magnetic
    }
}
