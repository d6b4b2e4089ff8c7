using System.Collections.Generic;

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

            public bool DeleteProductMark(long shopId, long productId, List<int> markSeqIds)
            {
                return Post<bool>("Product", "DeleteProductMark", new { MemberId = AppContext.AccountId, ShopId = shopId, ProductId = productId, MarkSeqIds = markSeqIds });
            }
        }
    }
}
