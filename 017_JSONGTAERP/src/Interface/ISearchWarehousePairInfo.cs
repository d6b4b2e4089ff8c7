/*
 * Key set that the search contracts share: a shop, several product identifiers and a warehouse.
 */
using System;


namespace JSON.GTA.ERP.Interface
{
    public interface ISearchWarehousePairInfo
    {
        int ShopId { get; set; }

        string OnlineProductId { get; set; }

        string GlobalProductId { get; set; }

        string ProductSku { get; set; }

        /// <summary>
        /// Unlike ShopId and WarehouseId, this key can be left null.
        /// </summary>
        Guid? ProductId { get; set; }

        long WarehouseId { get; set; }
    }
}
