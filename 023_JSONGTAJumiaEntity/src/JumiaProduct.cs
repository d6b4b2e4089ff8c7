using System;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Jumia.Entity
{
    /// <summary>
    /// Jumia 商品（本地与线上）
    /// </summary>
    public class JumiaProduct : IPlatformProduct
    {
        public ShopType FromShopType
        {
            get { return ShopType.Jumia; }
        }

        public long ShopId { get; set; }

        /// <summary>
        /// 本地Id
        /// </summary>
        public int ProLocalId { get; set; }

        /// <summary>
        /// 本地标识（图片文件夹名）
        /// </summary>
        public string ProductIdentity { get; set; }

        /// <summary>How often the product was moved to other shops, and whether it was.</summary>
        public int? MutualCount { get; set; }

        public bool IsImport { get; set; }

        /// <summary>
        /// 线上 ParentSku
        /// </summary>
        public string ProductId { get; set; }

        public string Subject { get; set; }

        public string ProductLine { get; set; }

        public string Brand { get; set; }

        public string Model { get; set; }

        public JumiaProImage[] Images { get; set; }

        /// <summary>
        /// 类目名称
        /// </summary>
        public string PrimaryCategory { get; set; }

        public long CategoryId { get; set; }

        public string Categories { get; set; }

        public int TotalQuantity { get; set; }

        public ProductOnlineStatus? OnlineStatus { get; set; }

        public ProductLocalStatus LocalStatus { get; set; }

        public string Description { get; set; }

        public string ShortDescription { get; set; }

        public string Certifications { get; set; }

        public string ErrorMessage { get; set; }

        public string Source { get; set; }

        public DateTime UpdateTime { get; set; }

        /// <summary>
        /// 发布返回的 Feed Id
        /// </summary>
        public string RequestId { get; set; }

        public ReadOnlyCollection<JumiaProductVariant> ProductVariant { get; set; }

        public JumiaAttribute[] ProductAttrs { get; set; }

        /// <summary>
        /// The attributes' validation messages, one a line; empty when all pass.
        /// </summary>
        public string Error
        {
            get
            {
                return ProductAttrs == null ? string.Empty
                    : string.Join(Environment.NewLine, ProductAttrs.Where(t => !string.IsNullOrEmpty(t.Error)).Select(t => t.Error));
            }
        }
    }
}
