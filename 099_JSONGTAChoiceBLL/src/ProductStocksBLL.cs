/*
 * Plain data holders for stock: each ProductStocks pairs a SKU ID with that SKU's sellable
 * quantity in each warehouse.
 */
using JSON.GTA.Choice.API;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;
using System.Runtime.CompilerServices;

namespace JSON.GTA.Choice.BLL
{
    public class ProductStocks
    {
        public long SkuId { get; set; }
        public ProductSkuWarehouseStocks[] SkuWarehouseStocks { get; set; }

    }

    public class ProductSkuWarehouseStocks
    {
        public string WarehouseType { get; set; }
        public string WarehouseName { get; set; }
        public long SellableQuantity { get; set; }
        public string WarehouseCode { get; set; }
    }
}
