/*
 * Holds the short form of a Shopify product used in product lists. It has the same property names
 * as ShopifyProduct but no variants, options, images list or shop id. ProductConverSimply builds
 * it field by field from a full product.
 */
using System;

namespace JSON.GTA.Shopify.Entity
{
    /// <summary>
    /// 商品列表里的简要信息
    /// </summary>
    public class ShopifyProductSimply
    {
        /// <summary>
        /// These fields match ShopifyProduct's, so a field added there is left out here unless it
        /// is added to both this class and the converter.
        /// </summary>
        public int LocalId { get; set; }
        public long? ProductId { get; set; }
        public string ProductIdentity { get; set; }
        public string Subject { get; set; }
        public string ProductType { get; set; }
        public ProductLocalStatus LocalStatus { get; set; }
        public ShopifyProOnlineStatu OnlineStatus { get; set; }
        public double MinPrice { get; set; }
        public double MaxPrice { get; set; }
        public int Stock { get; set; }
        public DateTime? OnlineCreateTime { get; set; }
        public DateTime? OnlineUpdateTime { get; set; }
        public DateTime? ReleaseTime { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string Vendor { get; set; }
        public string ErrorMessage { get; set; }
        /// <summary>
        /// 首图地址
        /// </summary>
        public string Image { get; set; }

        /// <summary>
        /// Copies each listed value by assignment. Image takes the full product's computed
        /// first-image address, so it is null when that product has no images. A null product
        /// throws on the first read.
        /// </summary>
        public static ShopifyProductSimply ProductConverSimply(ShopifyProduct product)
        {
            return new ShopifyProductSimply
            {
                LocalId = product.LocalId,
                ProductId = product.ProductId,
                ProductIdentity = product.ProductIdentity,
                Subject = product.Subject,
                ProductType = product.ProductType,
                LocalStatus = product.LocalStatus,
                OnlineStatus = product.OnlineStatus,
                MinPrice = product.MinPrice,
                MaxPrice = product.MaxPrice,
                Stock = product.Stock,
                OnlineCreateTime = product.OnlineCreateTime,
                OnlineUpdateTime = product.OnlineUpdateTime,
                ReleaseTime = product.ReleaseTime,
                UpdateTime = product.UpdateTime,
                Vendor = product.Vendor,
                ErrorMessage = product.ErrorMessage,
                Image = product.Image
            };
        }
    }
}
