using System.Collections.Generic;
namespace MS.Shopee.Sdk
{
    /// <summary>
    /// Shopee更新新变种请求参数类
    /// </summary>
    public class AddVariationsRequest
    {
        /// <summary>
        /// 需要添加变体的商品ID
        /// </summary>
        public long ProdouctId { get; set; }
        /// <summary>
        /// 商品信息
        /// </summary>
        public List<VariationRequest> Variations { get; set; }
    }
}
