using MS.Shopee.Sdk.Model;
namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 图片删除返回参数
    /// </summary>
    public class DeleteProductImageResponse:ErrorBase
    {
        /// <summary>
        /// 删除图片的商品ID
        /// </summary>
        public long ProductId { get; set; }
    }
}
