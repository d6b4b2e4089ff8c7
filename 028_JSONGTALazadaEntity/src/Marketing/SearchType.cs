using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Lazada.Entity.Marketing
{
    /// <summary>
    /// Field used to match products when searching. The values are explicit.
    /// </summary>
    public enum SearchType
    {
        [Display(Name = "模糊搜索")]
        vague = 0,
        [Display(Name = "产品ID")]
        ProductId = 1,
        [Display(Name = "标题")]
        Title = 2,
        [Display(Name = "商家编码")]
        ProductSku = 3
    }
}
