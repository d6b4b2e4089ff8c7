using System;
using System.Collections.Generic;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.PMS.IConvert;
using JSON.GTA.PMS.ProductConvert;
using JSON.GTA.Shopify.BLL;
using JSON.GTA.Shopify.DAL;
using JSON.GTA.Shopify.Entity;
using JSON.GTA.Shopify.Views;

namespace JSON.GTA.Shopify.ViewModel
{
    /// <summary>
    /// Shopify's import of moved products (product moving loads it by name) and of captured products.
    /// </summary>
    public class ProductImport : IProductManagerPMS
    {
        private readonly ProductBLL _productBLL;

        public ProductImport(OnlineShop currentShop)
        {
            _productBLL = ProductBLL.CreateInstance(currentShop);
        }

        /// <summary>
        /// Each product, converted to a Shopify product, goes into the draft box of every target shop (none given: this shop).
        /// </summary>
        /// <returns>The source product's id and the new product's identity.</returns>
        public Dictionary<string, string> ImportProduct(PMSProduct[] products, OnlineShop sourceShop, bool isDirectImport = false, params OnlineShop[] toShops)
        {
            var result = new Dictionary<string, string>();
            if (toShops == null || toShops.Length == 0)
                toShops = new[] { _productBLL.CurrentShop };
            try
            {
                foreach (var shop in toShops)
                {
                    IProductDAL dal = DALFactory.EnsureInstance.CreateProductDAL(shop);
                    foreach (var item in products)
                    {
                        var oldId = string.IsNullOrWhiteSpace(item.OnlineProductId) ? item.ProductIdentity : item.OnlineProductId;
                        var product = (ShopifyProduct)item.Convert(ShopType.Shopify);
                        product.ShopId = shop.ShopId;
                        if (_productBLL.SaveDraftBoxByShop(product, dal) && !string.IsNullOrWhiteSpace(oldId) && !result.ContainsKey(oldId))
                            result.Add(oldId, product.ProductIdentity);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// The captured products go through the single-capture window into this shop.
        /// </summary>
        public bool CaptureImport(CaptureProduct[] products)
        {
            bool imported = false;
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                imported = new CollectASingle(products, _productBLL.CurrentShop, null).ShowDialog() == true;
            }));
            return imported;
        }
    }
}
