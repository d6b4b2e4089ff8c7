using System;
using System.Linq;

namespace JSON.GTA.Jumia.Entity
{
    /// <summary>
    /// 商品列表行（简略信息）
    /// </summary>
    public class JumiaProductSimply
    {
        public int ProLocalId { get; set; }

        public string ProductIdentity { get; set; }

        public string ProductId { get; set; }

        public string Subject { get; set; }

        public long CategoryId { get; set; }

        public string PrimaryCategory { get; set; }

        public string Brand { get; set; }

        public string Model { get; set; }

        public string ProductLine { get; set; }

        public ProductOnlineStatus? OnlineStatus { get; set; }

        public ProductLocalStatus LocalStatus { get; set; }

        public string ErrorMessage { get; set; }

        public DateTime UpdateTime { get; set; }

        /// <summary>
        /// 首图
        /// </summary>
        public string Image { get; set; }

        /// <summary>
        /// 各规格 SellerSku，以分号连接
        /// </summary>
        public string Sku { get; set; }

        /// <summary>
        /// 价格或价格区间，如 "9.90-15.00"
        /// </summary>
        public string Price { get; set; }

        /// <summary>
        /// The list row of a product, built as the product store builds its rows.
        /// </summary>
        public static JumiaProductSimply ProductConverSimply(JumiaProduct product)
        {
            var s = new JumiaProductSimply
            {
                ProLocalId = product.ProLocalId,
                ProductIdentity = product.ProductIdentity,
                ProductId = product.ProductId,
                Subject = product.Subject,
                CategoryId = product.CategoryId,
                PrimaryCategory = product.PrimaryCategory,
                Brand = product.Brand,
                Model = product.Model,
                ProductLine = product.ProductLine,
                OnlineStatus = product.OnlineStatus,
                LocalStatus = product.LocalStatus,
                ErrorMessage = product.ErrorMessage,
                UpdateTime = product.UpdateTime,
                Image = product.Images?.FirstOrDefault()?.ImageUri
            };
            if (product.ProductVariant != null && product.ProductVariant.Count != 0)
            {
                s.Sku = string.Join(";", product.ProductVariant.Select(t => t.SellerSku));
                double minPrice = product.ProductVariant.Min(t => t.Price);
                double maxPrice = product.ProductVariant.Max(t => t.Price);
                s.Price = minPrice == maxPrice ? minPrice.ToString("0.00") : minPrice.ToString("0.00") + "-" + maxPrice.ToString("0.00");
            }
            return s;
        }
    }
}
