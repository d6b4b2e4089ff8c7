/*
 * Moves PMS products into Shopyy in one of two ways and returns which source ID became which new
 * product ID. Direct import converts each product itself, maps its category online and saves
 * drafts through a DAL for each target shop. The other path converts through the shop's
 * ProductBLL, shows the CollectASingle dialog on the UI thread, and reads the new IDs from rows
 * the dialog leaves in Datas. CaptureImport uses the same dialog for captured products, targeting
 * only the current shop.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.PMS;
using JSON.GTA.PMS.IConvert;
using JSON.GTA.PMS.ProductConvert;
using JSON.GTA.Shopyy.BLL;
using JSON.GTA.Shopyy.DAL;
using JSON.GTA.Shopyy.Entity;
using JSON.GTA.Shopyy.Views;
using JSON.GTA.Utilities;

namespace JSON.GTA.Shopyy.ViewModel
{
    /// <summary>
    /// Shopyy产品导入
    /// </summary>
    public class ProductImport : IProductManagerPMS
    {
        /// <summary>
        /// Built from the constructor's shop; its CurrentShop is the target site for category
        /// mapping and the only target of CaptureImport.
        /// </summary>
        private ProductBLL _productBLL;

        public ProductImport(OnlineShop currentShop)
        {
            _productBLL = ProductBLL.CreateInstance(currentShop);
        }
        /// <summary>
        /// 导入产品
        /// </summary>
        /// <returns>原产品ID与新产品ID的对应关系</returns>
        public Dictionary<string, string> ImportProduct(PMSProduct[] products, OnlineShop shop, bool isDirectImport, params OnlineShop[] toShops)
        {
            CaptureProduct[] product;
            // Converted products keyed by source ID; a repeated ID makes Add throw, which the
            // catch turns into a message and an empty result.
            Dictionary<string, ShopyyProduct> inseredPro = new Dictionary<string, ShopyyProduct>();
            Dictionary<string, string> rdic = new Dictionary<string, string>();

            try
            {
                #region 产品转换
                if (isDirectImport)
                {
                    foreach (var item in products)
                    {
                        // The source ID falls back from OnlineProductId to ProductIdentity, then
                        // to a new GUID with hyphens stripped (32 hex digits), so every product
                        // gets a key.
                        var newId = String.IsNullOrWhiteSpace(item.OnlineProductId) ? item.ProductIdentity : item.OnlineProductId;
                        if (String.IsNullOrWhiteSpace(newId))
                        {
                            newId = Guid.NewGuid().ToString().Replace("-", "").Trim();
                        }

                        //转换时，类目转换需要在线，防止类目转换错误请求类目转换API!应该使用转换好的Model
                        var cateMap = ApiClient.GetPmsProductClient().SelectCategoryMap(new CategoryMap()
                        {
                            SourceShopType = item.ImportSoure,
                            TargetShopType = ShopType.Shopyy,
                            SourceCategory = item.CategoryNameEn,
                            SourceCategoryID = item.CategoryId,
                            SourceOnlineShopSite = shop.ShopType == ShopType.ShopEx ? ShopSite.shopex : shop.ShopSite,
                            TargetOnlineShopSite = _productBLL.CurrentShop.ShopSite
                        });
                        var pro = ProductConvert.Convert(item, ShopType.Shopyy) as ShopyyProduct;
                        long categoryId;
                        // Only a numeric TargetCategoryID replaces the converted category; a null
                        // map or an ID such as "abc" keeps what ProductConvert set.
                        if (long.TryParse(cateMap?.TargetCategoryID, out categoryId))
                        {
                            pro.CategoryId = categoryId;
                            pro.Category = cateMap.TargetCategory;
                        }
                        inseredPro.Add(newId, pro);
                    }
                }
                else
                {
                    product = _productBLL.ProductConvers(products, shop);
                    // Datas is counted before and after the modal dialog; Dispatcher.Invoke blocks
                    // until it closes, so the second count includes rows added meanwhile.
                    var countBefore = _productBLL.Datas.Count;
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        new CollectASingle(product, toShops, null).ShowDialog();
                    }));
                    var count = _productBLL.Datas.Count;
                    for (int i = 0; i < products.Length; i++)
                    {
                        String newProId = String.Empty;
                        // Pairs input i with the i-th of the last products.Length rows: 10 rows
                        // before, 3 inputs and 13 after give indices 10, 11 and 12.
                        var source_index = count - products.Length + i;
                        // Pairs are made only when the dialog added exactly one row per input.
                        if (count - countBefore == products.Length)
                        {
                            newProId = _productBLL.Datas[source_index].ProductIdentity;
                        }
                        var oldProId = String.IsNullOrWhiteSpace(products[i].OnlineProductId) ? products[i].ProductIdentity : products[i].OnlineProductId;
                        if (!String.IsNullOrWhiteSpace(oldProId) && !String.IsNullOrWhiteSpace(newProId))
                        {
                            rdic.Add(oldProId, newProId);
                        }
                    }
                    return rdic;
                }
                #endregion

                int successNum = 0, failNum = 0;
                var importTotal = inseredPro.Count;
                // Each product is saved once per target shop; its first successful save records
                // the mapping, and later shops only change the counts. An empty toShops saves
                // nothing and returns an empty map.
                foreach (var item in toShops)
                {
                    IProductDAL dal = DALFactory.EnsureInstance.CreateProductDAL(item);
                    foreach (var keyValue in inseredPro)
                    {
                        if (_productBLL.SaveDraftBoxByShop(keyValue.Value, dal))
                        {
                            successNum++;
                            if (!rdic.ContainsKey(keyValue.Key))
                            {
                                // The new ID is read from the product after SaveDraftBoxByShop
                                // returns.
                                rdic.Add(keyValue.Key, keyValue.Value.ProductIdentity);
                            }
                        }
                        else
                        {
                            failNum++;
                        }
                    }
                }
            }
            catch (Exception el)
            {
                // A failure shows its message and falls through, so the caller gets the pairs
                // added before it.
                MessageBoxHelper.ShowMessage(el.Message);
            }
            return rdic;
        }

        /// <summary>
        /// The captured products go through the single-capture window into this shop.
        /// </summary>
        public bool CaptureImport(CaptureProduct[] products)
        {
            bool imported = false;
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // ShowDialog returns bool?; comparing with true turns a cancelled or null result
                // into false. The flag is set inside the UI-thread delegate and read after Invoke
                // returns.
                imported = new CollectASingle(products, new[] { _productBLL.CurrentShop }, null).ShowDialog() == true;
            }));
            return imported;
        }
    }
}
