/*
 * Declares storage for Wish products and their variants: saving, loading by shop, updating,
 * deleting and enabling or disabling, in single and batch form. It also covers SKU-keyed product
 * declaration records and a lookup of the highest local product id.
 */
#region Using Directives

using JSON.GTA.Wish.Entity;
using System.Collections.Generic;

#endregion

namespace JSON.GTA.Wish.DAL
{
    public interface IProductDAL
    {
        bool SaveProduct(WishProduct product);
        WishProduct[] GetAllProduct(WishShop[] wishShops,bool isAll=true);
        WishProduct GetOneProduct(WishProduct product);
        bool UpdateProduct(WishProduct product);
        void UpdateProducts(WishProduct[] products);
        void DeleteProduct(WishProduct[] product);
        void DeleteVariants(WishProductVariants variants);
        void ProductEnableOrDisable(WishProduct product, bool isEnable);
        void VariantsEnableOrDisable(WishProductVariants variants, bool isEnable);
        void SaveProducts(WishProduct[] products);
        /// <summary>
        /// Takes the products to delete and the products to save together in a single call.
        /// </summary>
        void BatchDeleteAndSave(WishProduct[] delProducts, WishProduct[] saveProducts);
        List<ProductDeclare> LoadProductDeclare(List<string> listSku);
        void SaveProductDeclare(ProductDeclare[] products);
        ProductDeclare GetProductDeclareBySku(string sku) ;
        void SaveDeclareOrderInfo(ProductDeclare[] DeclareList);

        #region 基础版
        /// <summary>
        /// 获取本地最大Id
        /// </summary>
        /// <returns></returns>
        int GetMaxProductLocalId();
        #endregion
    }
}
