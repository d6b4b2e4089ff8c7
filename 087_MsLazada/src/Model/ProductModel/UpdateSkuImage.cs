using System.Collections.Generic;

namespace Ms.Lazada.Model.ProductModel
{
    /// <summary>
    /// Replaces the images of one seller SKU with the given URLs.
    /// </summary>
    public class UpdateSkuImage
    {
        /// <summary>
        /// 本地商家SKU ID
        /// </summary>
        public string SellerSku { set; get; }
        /// <summary>
        /// 图片URL
        /// </summary>
        public List<string> Images { get; set; }
    }
}
