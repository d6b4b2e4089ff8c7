/*
 * Sets sellable stock for one product per SKU and per warehouse: each SKU entry holds its own list
 * of warehouse stock rows.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    /// <summary>
    /// 修改商品库存
    /// </summary>
    public class ChoiceProductStocksUpdateRequest : ChoiceProduct
    {
        public ProductSkuStock[] product_sku_stock_list { get; set; }

        /// <summary>
        /// 商品ID
        /// </summary>
        public long product_id { get; set; }
    }

    public class ProductSkuStock
    {
        public SkuWarehouseStock[] sku_warehouse_stock_list { get; set; }

        /// <summary>
        /// 商品SKUid
        /// </summary>
        public long sku_id { get; set; }
    }

    /// <summary>
    /// One warehouse row, named by code, name and type, with the quantity that can be sold there.
    /// </summary>
    public class SkuWarehouseStock
    {
        public string warehouse_type { get; set; }
        public string warehouse_name { get; set; }
        public long sellable_quantity { get; set; }
        public string warehouse_code { get; set; }
    }
}
