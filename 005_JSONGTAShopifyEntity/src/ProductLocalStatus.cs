using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Shopify.Entity
{
    /// <summary>
    /// 本地商品状态枚举
    /// </summary>
    public enum ProductLocalStatus : byte
    {
        /// <summary>
        /// 网络状态
        /// </summary>
        [Display(Name = "与网上一致")]
        None = 0,
        /// <summary>
        /// 修改过未保存
        /// </summary>
        [Display(Name = "修改过")]
        Changed = 1,
        /// <summary>
        /// 草稿
        /// </summary>
        [Display(Name = "草稿")]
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
        PublishFail = 4,
        /// <summary>
        /// 本地新增，未发布或刚发布
        /// </summary>
        [Display(Name = "本地新增")]
        AddLocal = 5,
        // The BLL, API and UI name some states otherwise; these share the values above.
        [Display(Name = "与网上一致")]
        Normal = None,
        [Display(Name = "与网上一致")]
        Released = None,
        [Display(Name = "草稿")]
        DraftBox = Draft,
        [Display(Name = "发布失败")]
        PublicFail = PublishFail,
        [Display(Name = "发布失败")]
        ErrorLocal = PublishFail,
        [Display(Name = "本地新增")]
        New = AddLocal,
    }
}
