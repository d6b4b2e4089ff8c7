using MS.Shopee.Sdk.Model;
namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 删除商品返回参数
    /// </summary>
    public class DeleteProductResponse:ErrorBase
    {
        /// <summary>
        /// 删除的商品ID
        /// </summary>
        public long ProductId { get; set; }
    }
}
