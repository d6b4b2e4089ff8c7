/*
 * Defines the contract for storing and fetching Shopify products keyed by an integer local id,
 * with whole-list, single, batch and delete operations.
 */
using JSON.GTA.Shopify.Entity;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.Collections.Generic;
using JSON.GTA.Shopify.Entity;
namespace JSON.GTA.Shopify.DAL
{
    public interface IProductDAL
    {
        ShopifyProductSimply[] GetAllProSimplys();
        ShopifyProduct[] GetAllProducts();
        bool SaveProduct(ShopifyProduct product);
        bool UpdateProduct(ShopifyProduct product);
        ShopifyProduct GetOneProductByLocalId(int localId);
        ShopifyProduct[] GetOneProductByLocalId(int[] localId);
        /// <summary>
        /// The params array lets callers pass one id, several ids, or an existing array.
        /// </summary>
        bool DeleteProduct(params int[] localId);
        List<string> GetUsedDetailByLocalIds(int[] localId);
    }
}
