using MS.Shopee.Sdk.Model;
using System.Collections.Generic;
namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 图片编辑返回参数类
    /// </summary>
    public class AddProductImageResponse:ErrorBase
    {
        /// <summary>
        /// 商品ID
        /// </summary>
        public long ProductId { get; set; }
        /// <summary>
        /// 上传失败Url
        /// </summary>
        public List<string> FailImageUrl { get; set; }
        /// <summary>
        /// 上传成功的图片列表
        /// </summary>
        public List<string> ImagesUrl { get; set; }
    }
}
