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
        }
    }
}
