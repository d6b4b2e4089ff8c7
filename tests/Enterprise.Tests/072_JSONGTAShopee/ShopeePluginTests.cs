using System;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.PMS;
using Xunit;

namespace JSON.GTA.Shopee.Tests
{
    public class ShopeePluginTests
    {
        /// <summary>
        /// Product moving loads the plug-in's import by name (its import itself shows windows, so it is not run here).
        /// </summary>
        [Fact]
        public void ProductMoving_FindsThePlugInsImport()
        {
            var shop = new OnlineShop { ShopId = Enterprise.Tests.ShopIds.Next(), ShopType = ShopType.Shopee, ShopIdentity = "72072", Nickname = "Shopee 072", AccessToken = "at-072", Authrized = true, Currency = "MYR", ShopSite = ShopSite.MY };
            JSON.GTA.AppContext.CurrentShop = shop; // as when the shop is picked in the start
            try
            {
                Assert.Equal("JSON.GTA.Shopee.ViewModel.ProductImport", ProductImportToShop.CreateProductImport(shop).GetType().FullName);
            }
            finally
            {
                JSON.GTA.AppContext.CurrentShop = null;
                // the import's product list loads in the background into the shop's folder
                var products = JSON.GTA.Shopee.BLL.ProductBLL.CreateInstance(shop);
                for (var i = 0; i < 200 && products.IsWait; i++)
                    System.Threading.Thread.Sleep(50);
                System.Data.SQLite.SQLiteConnection.ClearAllPools();
                if (System.IO.Directory.Exists(shop.GetShopDBPath(true)))
                    System.IO.Directory.Delete(shop.GetShopDBPath(true), true);
            }
        }
    }
}
