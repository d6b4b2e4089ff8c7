using System;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;

namespace JSON.GTA.Lazada.Entity
{
    /// <summary>
    /// 产品列表的一行：列表显示和筛选用到的字段
    /// </summary>
    public class LazadaProductSimply : NotifyPropertyBase
    {
        public int ProLocalId { get; set; }
        public long? ProductId { get; set; }
        public string ProductIdentity { get; set; }
        public string Subject { get; set; }
        public string ImageUrl { get; set; }
        public string Brand { get; set; }
        public long CategoryId { get; set; }
        public string CategoryName { get; set; }
        public string Sku { get; set; }
        public string Price { get; set; }
        public double MinPrice { get; set; }
        public double MaxPrice { get; set; }
        public long Stock { get; set; }
        public ProductLocalStatus LocalStatus { get; set; }
        public ProductOnlineStatus? OnlineStatus { get; set; }
        public string ErrorMessage { get; set; }
        public string VideoUrl { get; set; }
        public string ThumbnailUrl { get; set; }
        public DateTime UpdateTime { get; set; }

        private MarkCollection _marks;
        public MarkCollection Marks
        {
            get { return _marks; }
            set
            {
                if (_marks != value)
                {
                    _marks = value;
                    OnPropertyChanged("Marks");
                }
            }
        }

        /// <summary>
        /// 由完整产品生成列表行
        /// </summary>
        public static LazadaProductSimply ProductConverSimply(LazadaProduct product)
        {
            return new LazadaProductSimply
            {
                ProLocalId = product.LocalId,
                ProductId = product.ProductId,
                ProductIdentity = product.ProductIdentity,
                Subject = product.Subject,
                ImageUrl = product.Image,
                Brand = product.Brand,
                CategoryId = product.CategoryId,
                CategoryName = product.CategoryName,
                Sku = product.SkuPrices == null ? null : string.Join(",", product.SkuPrices.Select(s => s.SellerSku)),
                Price = product.Price,
                MinPrice = product.SkuPrices == null || product.SkuPrices.Count == 0 ? 0 : product.SkuPrices.Min(s => s.Price),
                MaxPrice = product.SkuPrices == null || product.SkuPrices.Count == 0 ? 0 : product.SkuPrices.Max(s => s.Price),
                Stock = product.TotalStock,
                LocalStatus = product.LocalStatus,
                OnlineStatus = product.ProductStatus,
                ErrorMessage = product.ErrorMessage,
                VideoUrl = product.VideoUrl,
                ThumbnailUrl = product.ThumbnailUrl,
                UpdateTime = product.UpdateTime,
                Marks = product.Marks
            };
        }
    }
}
