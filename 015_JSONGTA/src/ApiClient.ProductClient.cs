using System.Collections.Generic;
using JSON.GTA.Entity;

namespace JSON.GTA
{
    public static partial class ApiClient
    {
        public static ProductClient GetProductClient() { return new ProductClient(); }

        /// <summary>
        /// The marks the account keeps on its shops' products on the account server.
        /// </summary>
        public class ProductClient
        {
            public bool AddOrUpdateProductMark(long shopId, long productId, List<int> markSeqIds)
            {
                return Post<bool>("Product", "AddOrUpdateProductMark", new { MemberId = AppContext.AccountId, ShopId = shopId, ProductId = productId, MarkSeqIds = markSeqIds });
            }

            /// <summary>
            /// The mark numbers kept for one product of a shop.
            /// </summary>
            public ProductMark SelectProductMark(long shopId, long productId)
            {
                return Post<ProductMark>("Product", "SelectProductMark", new { MemberId = AppContext.AccountId, ShopId = shopId, ProductId = productId });
            }

            public bool DeleteProductMark(long shopId, long productId, List<int> markSeqIds)
            {
                return Post<bool>("Product", "DeleteProductMark", new { MemberId = AppContext.AccountId, ShopId = shopId, ProductId = productId, MarkSeqIds = markSeqIds });
            }

            /// <summary>
            /// Keeps a Shopee product's supply sources on the account server.
            /// </summary>
            public bool UploadShopeeCustom(long shopId, Entity.ShopeeProductCustom custom)
            {
                return Post<bool>("Product", "UploadShopeeCustom", new { MemberId = AppContext.AccountId, ShopId = shopId, custom.ProductId, custom.SourceList });
            }

            public Entity.ShopeeProductCustom GetShopeeCustom(long shopId, long productId)
            {
                return Post<Entity.ShopeeProductCustom>("Product", "GetShopeeCustom", new { MemberId = AppContext.AccountId, ShopId = shopId, ProductId = productId });
            }
        }
    }
}
