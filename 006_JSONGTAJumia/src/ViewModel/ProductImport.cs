using System;
using System.Collections.Generic;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Jumia.BLL;
using JSON.GTA.Jumia.DAL;
using JSON.GTA.Jumia.Entity;
using JSON.GTA.Jumia.Views;
using JSON.GTA.PMS.IConvert;
using JSON.GTA.PMS.ProductConvert;

namespace JSON.GTA.Jumia.ViewModel
{
    /// <summary>
    /// Jumia's product import: products moved from other shops (product moving loads this class by name)
    /// and captured products, saved as drafts of the target shops.
    /// </summary>
    public class ProductImport : IProductManagerPMS
    {
        private readonly ProductBLL _productBLL;

        public ProductImport(OnlineShop currentShop)
        {
            _productBLL = ProductBLL.CreateInstance(currentShop);
        }

        /// <summary>
        /// Converts each product to Jumia's and saves it as a draft of every target shop (the current shop
        /// when none is named).
        /// </summary>
        /// <returns>The source product's id and the draft's identity, for each product saved.</returns>
        public Dictionary<string, string> ImportProduct(PMSProduct[] products, OnlineShop sourceShop, bool isDirectImport = false, params OnlineShop[] toShops)
        {
            var result = new Dictionary<string, string>();
            if (toShops == null || toShops.Length == 0)
            {
                toShops = new[] { _productBLL.CurrentShop };
            }
            try
            {
                foreach (var shop in toShops)
                {
                    var dal = DALFactory.EnsureInstance.CreateProductDAL(shop);
                    foreach (var item in products)
                    {
                        var product = item.Convert(ShopType.Jumia) as JumiaProduct;
                        var oldId = string.IsNullOrWhiteSpace(item.OnlineProductId) ? item.ProductIdentity : item.OnlineProductId;
                        if (product != null && _productBLL.SaveDraftBoxByShop(product, dal)
                            && !string.IsNullOrWhiteSpace(oldId) && !result.ContainsKey(oldId))
                        {
                            result.Add(oldId, product.ProductIdentity);
                        }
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
        /// Opens the capture import window for the captured products.
        /// </summary>
        public bool CaptureImport(CaptureProduct[] products)
        {
            return new CollectASingle(products, _productBLL.CurrentShop, null).ShowDialog() == true;
        }
    }
}
