using MS.Shopee.Sdk.Model;
namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 添加变种的返回参数
    /// </summary>
    public class AddTierVariationResponse:ErrorBase
    {
        /// <summary>
        /// 商品ID
        /// </summary>
        public long ProductId { get; set; }
    }
}
