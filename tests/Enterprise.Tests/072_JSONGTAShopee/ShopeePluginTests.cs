/*
 * Tests two parts of the Shopee plug-in. First, ProductImportToShop must resolve the plug-in's
 * ProductImport for a Shopee shop; the folder it creates is cleaned up afterwards. Second, the
 * data packet's variant cell must survive a round trip through DataPacketHelper when an attribute
 * name holds an apostrophe. The helper and its non-public Analysis method are reached by
 * reflection: GenreatePriceValue writes the cell, and Analysis reads it into an empty
 * ShopeeProduct.
 */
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
            // The shop is marked authorized, with a token, currency and site.
            var shop = new OnlineShop { ShopId = Enterprise.Tests.ShopIds.Next(), ShopType = ShopType.Shopee, ShopIdentity = "72072", Nickname = "Shopee 072", AccessToken = "at-072", Authrized = true, Currency = "MYR", ShopSite = ShopSite.MY };
            JSON.GTA.AppContext.CurrentShop = shop; // as when the shop is picked in the start
            try
            {
                Assert.Equal("JSON.GTA.Shopee.ViewModel.ProductImport", ProductImportToShop.CreateProductImport(shop).GetType().FullName);
            }
            finally
            {
                // CurrentShop is cleared first, so no later test finds this shop selected.
                JSON.GTA.AppContext.CurrentShop = null;
                // the import's product list loads in the background into the shop's folder
                var products = JSON.GTA.Shopee.BLL.ProductBLL.CreateInstance(shop);
                // Waits while IsWait is true, up to 200 × 50 ms, which is ten seconds, so the
                // folder is not deleted while the background load may still be writing to it.
                for (var i = 0; i < 200 && products.IsWait; i++)
                    System.Threading.Thread.Sleep(50);
                // Closes pooled SQLite connections, so the database files in the shop folder can
                // be deleted.
                System.Data.SQLite.SQLiteConnection.ClearAllPools();
                if (System.IO.Directory.Exists(shop.GetShopDBPath(true)))
                    System.IO.Directory.Delete(shop.GetShopDBPath(true), true);
            }
        }

        /// <summary>
        /// The data packet's variant cell is read back into the same variants when an attribute name holds an apostrophe.
        /// </summary>
        [Fact]
        public void DataPacket_VariantCellWithApostropheInAttributeName_ReadsBackItsVariants()
        {
            // The helper type is looked up by name in the assembly holding ProductImport and
            // created through its parameterless constructor.
            var helperType = typeof(JSON.GTA.Shopee.ViewModel.ProductImport).Assembly.GetType("JSON.GTA.Shopee.DataPacketHelper");
            var helper = Activator.CreateInstance(helperType);
            var product = new JSON.GTA.Shopee.Entity.ShopeeProduct
            {
                VariationAttr = new System.Collections.ObjectModel.ReadOnlyCollection<JSON.GTA.Shopee.Entity.ShopeeVariationAttr>(new[]
                {
                    new JSON.GTA.Shopee.Entity.ShopeeVariationAttr { Name = "Men's Color", Values = new System.Collections.ObjectModel.ReadOnlyCollection<JSON.GTA.Shopee.Entity.VariationValue>(new[] { new JSON.GTA.Shopee.Entity.VariationValue { Value = "Red" } }) },
                    new JSON.GTA.Shopee.Entity.ShopeeVariationAttr { Name = "Size", Values = new System.Collections.ObjectModel.ReadOnlyCollection<JSON.GTA.Shopee.Entity.VariationValue>(new[] { new JSON.GTA.Shopee.Entity.VariationValue { Value = "M" } }) },
                }),
                Variations = new System.Collections.ObjectModel.ReadOnlyCollection<JSON.GTA.Shopee.Entity.ShopeeVariation>(new[]
                {
                    new JSON.GTA.Shopee.Entity.ShopeeVariation { VariationValue1 = "Red", VariationValue2 = "M", Price = 12.5, Stock = 3, Sku = "R-M" },
                }),
            };
            // The same temp folder is passed as the path argument both here and to Analysis.
            var cell = (string)helperType.GetMethod("GenreatePriceValue").Invoke(helper, new object[] { product, System.IO.Path.GetTempPath() });

            // Analysis fills the variants of this empty product from the cell alone.
            var imported = new JSON.GTA.Shopee.Entity.ShopeeProduct();
            helperType.GetMethod("Analysis", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(helper, new object[] { imported, cell, System.IO.Path.GetTempPath() });

            // Single fails if the apostrophe split the cell into extra variants. Both values and
            // the first attribute's name must come back unchanged.
            var variation = Assert.Single(imported.Variations);
            Assert.Equal("Red", variation.VariationValue1);
            Assert.Equal("M", variation.VariationValue2);
            Assert.Equal("Men's Color", imported.VariationAttr[0].Name);
        }
    }
}
