/*
 * Wraps the queried per-SKU stock list and reuses the request-side ProductSkuStock type.
 */
using MS.Miravia.SDK.Dtos.Request;

namespace MS.Miravia.SDK.Dtos.Response
{
    public class ChoiceProductStocksQueryResult
    {
        public ProductSkuStock[] product_sku_stock_list { get; set; }
    }
}
