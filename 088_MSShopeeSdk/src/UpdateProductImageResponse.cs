/*
 * Holds the product id and its image list after a product image update.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 修改商品图片
    /// </summary>
    public class UpdateProductImageResponse : Model.ErrorBase
    {
        public long ProductId { get; set; }

        public List<string> Images { get; set; }
    }
}
