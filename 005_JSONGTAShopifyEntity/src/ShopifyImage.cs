/*
 * Describes one product or variant image: its address, position, size, timestamps and the variants
 * it belongs to. Two Create overloads build images from addresses, and the array form numbers them
 * in order. VariantIds starts as an empty array rather than null.
 */
using System;

namespace JSON.GTA.Shopify.Entity
{
    /// <summary>
    /// 商品或变体图片
    /// </summary>
    public class ShopifyImage
    {
        public ShopifyImage() { }

        public ShopifyImage(string imageUrl)
        {
            ImageUrl = imageUrl;
        }

        public static ShopifyImage Create(string imageUrl)
        {
            return new ShopifyImage(imageUrl);
        }

        /// <summary>
        /// The product's images from their addresses, positioned in that order.
        /// </summary>
        public static ShopifyImage[] Create(string[] imageUrls)
        {
            // A null list gives an empty array rather than throwing. Positions start at 1, so
            // three addresses get positions 1, 2 and 3.
            var images = new ShopifyImage[imageUrls?.Length ?? 0];
            for (int i = 0; i < images.Length; i++)
                images[i] = new ShopifyImage(imageUrls[i]) { Position = i + 1 };
            return images;
        }

        public long ImageId { get; set; }
        public string ImageUrl { get; set; }
        public int Position { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public DateTime? CreateTime { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string Alt { get; set; }
        public string AdminGraphqlApiId { get; set; }
        /// <summary>
        /// 线上图片所属的变体
        /// </summary>
        public long[] VariantIds { get; set; } = new long[0];
        /// <summary>
        /// 下载图片时是否加水印
        /// </summary>
        public bool IsWatermark { get; set; }
    }
}
