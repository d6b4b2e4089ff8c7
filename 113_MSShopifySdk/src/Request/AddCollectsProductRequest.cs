/*
 * Request body that wraps one collect, linking a product id to a collection id, under a top-level
 * collect key.
 */
using Newtonsoft.Json;

namespace MS.Shopify.Sdk.Request
{
    public class AddCollectsProductRequest
    {
        public CollectInfo collect { get; set; }
    }

    public class CollectInfo
    {
        /// <summary>
        /// 产品id
        /// </summary>
        public long product_id { get; set; }
        /// <summary>
        /// 产品集合id
        /// </summary>
        public long collection_id { get; set; }
    }
}
