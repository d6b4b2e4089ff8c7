/*
 * Covers product moving through PMSProduct: conversion to LazadaProduct and back, and refusal for
 * a platform without a convert provider. It also covers creating each platform's import plug-in,
 * filtering and recording moves in PmsSelectProductsViewModel, and the purchase check in
 * VerifyHelper. Captured builds a new product on each call, so no test sees another's changes.
 * Tests that reach the account server call WebUtility.OptimalRoute before answering on port 18015
 * through a LocalServer.
 */
using System;
using System.IO;
using System.Linq;
using JSON.GTA;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.PMS;
using JSON.GTA.PMS.ProductConvert;
using JSON.GTA.PMS.ViewModel;
using JSON.GTA.Utilities;
using Xunit;

namespace Enterprise.Tests.PMS
{
    /// <summary>Product moving (071): conversion through the library's form, the target platform's import, the purchase check.</summary>
    public class ProductMovingTests
    {
        /// <summary>
        /// The Lazada test relies on these values: ten image URLs, one SKU whose Price 9.5 is above
        /// its MarketPrice 7.5, and an SKU Image holding two URLs joined by a semicolon.
        /// </summary>
        private static PMSProduct Captured()
        {
            return new PMSProduct("cap-1", "Steel water bottle")
            {
                ImportSoure = ShopType.Lazada,
                ShopId = 5,
                Images = Enumerable.Range(1, 10).Select(i => "http://img/" + i + ".jpg").ToArray(),
                CategoryId = "1001",
                Expand3 = "1",
                CagegoryProperty = new[] { new PMSProperty { PropertyName = "brand", PropertyValueName = "Acme" } },
                PriceSkuList = new[]
                {
                    new PMSSkuPriceProperty
                    {
                        // On the Lazada side, MarketPrice becomes SpecialPrice and Image is split
                        // at the semicolon into two URLs. Converting back restores Price 9.5.
                        StoreCode = "B-RED", Price = 9.5, MarketPrice = 7.5, Stock = 12, Image = "http://img/r1.jpg;http://img/r2.jpg",
                        SkuPropertyList = new[] { new PMSProperty { PropertyName = "color_family", PropertyValueName = "Red" } }
                    }
                }
            };
        }

        [Fact]
        public void CapturedProduct_BecomesALazadaProductAndComesBack()
        {
            var lazada = (LazadaProduct)Captured().Convert(ShopType.Lazada);

            // Ten images go in and eight are expected out.
            Assert.Equal(8, lazada.Images.Length);
            // CategoryId is the string "1001" on PMSProduct and is expected as the number 1001 on
            // LazadaProduct.
            Assert.Equal(1001, lazada.CategoryId);
            Assert.True(lazada.AutoAllocateStock);
            Assert.Equal("Acme", lazada.LazadaAttributes.Single(a => a.AttrName == "brand").AttrValue);
            var sku = lazada.SkuPrices.Single();
            Assert.Equal("B-RED", sku.SellerSku);
            Assert.Equal(12, sku.Quantity);
            Assert.Equal(7.5, sku.SpecialPrice);
            Assert.Equal(2, sku.ImageUrls.Length);
            Assert.Equal("Red", sku.SkuAttributes.Single().AttrValue);

            // Converting back, ImportSoure becomes ShopType.Lazada, and the single SKU's
            // SellerSku, Quantity and Price fill the product-level Sku, Stock and Price.
            var back = lazada.ConvertToPMS();
            Assert.Equal(ShopType.Lazada, back.ImportSoure);
            Assert.Equal("B-RED", back.Sku);
            Assert.Equal(12, back.Stock);
            Assert.Equal(9.5, back.Price);
        }

        [Fact]
        public void LazadaProductWithoutVariationInfo_CanBeExportedAgain()
        {
            var back = ((LazadaProduct)Captured().Convert(ShopType.Lazada)).ConvertToPMS();

            // The product has passed through Lazada and back once already, and it must still
            // convert and keep its seller SKU.
            var again = (LazadaProduct)back.Convert(ShopType.Lazada);
            Assert.Equal("B-RED", again.SkuPrices.Single().SellerSku);
        }

        [Fact]
        public void Conversion_RefusesPlatformsWithoutAProvider()
        {
            // The exception is matched by type name through ThrowsAny, without referring to its
            // type directly.
            var error = Assert.ThrowsAny<Exception>(() => Captured().Convert(ShopType.TikTok));
            Assert.Equal("NotSupportConvertProviderException", error.GetType().Name);
        }

        [Fact]
        public void ProductImportToShop_ReportsAMissingPlatformPlugIn()
        {
            // JSON.GTA.Ali.dll holds only the AliExpress surface the Choice part calls, not the plug-in's product import.
            var error = Assert.ThrowsAny<Exception>(() => ProductImportToShop.CreateProductImport(new OnlineShop(1, ShopType.AliExpress, "ali_1")));
            Assert.Contains("JSON.GTA.Ali.dll", error.Message);
            Assert.IsType<ArgumentOutOfRangeException>(error.InnerException);
            var lazada = new OnlineShop(3, ShopType.Lazada, "my_3");
            try
            {
                // Creating the Lazada import leaves a shop database folder behind. The finally
                // block deletes it after ClearAllPools closes pooled SQLite connections that could
                // still hold its files open.
                Assert.Equal("JSON.GTA.Lazada.ViewModel.ProductImport", ProductImportToShop.CreateProductImport(lazada).GetType().FullName);
            }
            finally
            {
                System.Data.SQLite.SQLiteConnection.ClearAllPools();
                if (Directory.Exists(lazada.GetShopDBPath(true)))
                    Directory.Delete(lazada.GetShopDBPath(true), true);
            }
            // A platform with no import plug-in gives null rather than an exception.
            Assert.Null(ProductImportToShop.CreateProductImport(new OnlineShop(2, ShopType.TikTok, "t_1")));
        }

        [Fact]
        public void ImportFromAnotherShop_FindsTheProductsAndRecordsEachMove()
        {
            WebUtility.OptimalRoute();
            var source = new OnlineShop(7, ShopType.Shopee, "s7");
            var model = new PmsSelectProductsViewModel(source, new OnlineShop(8, ShopType.Lazada, "l8"), null, null);
            var moved = new PMSProduct("p-1", "Red mug") { Sku = "MUG-R", OnlineProductId = "501" };
            var other = new PMSProduct("p-2", "Blue cup") { Sku = "CUP-B", OnlineProductId = "502" };

            // SelectedIndex is set before Search. With index 2, "mug-r" matches the Sku MUG-R
            // despite the different case, and does not match CUP-B.
            model.SelectedIndex = 2;
            model.Search("mug-r");
            Assert.True(model.Filter(moved));
            Assert.False(model.Filter(other));

            using (var server = new LocalServer(18015, "true"))
            {
                // The dictionary maps a source OnlineProductId to the new target id. Only 501 is
                // in it, so only moved gets MutualCount 1 and IsImport, while other keeps a null
                // MutualCount.
                model.RecordRelationCount(new System.Collections.Generic.Dictionary<string, string> { { "501", "lz-9" } }, new[] { moved, other });

                Assert.Equal(1, moved.MutualCount);
                Assert.True(moved.IsImport);
                Assert.Null(other.MutualCount);
                // Single also shows that the whole batch is posted in one request, carrying the
                // target id lz-9 and the product id p-1.
                var request = server.Requests.Single();
                Assert.EndsWith("/api/PmsProduct/InsertPmsProductData", request.Path);
                Assert.Contains("\"lz-9\"", request.Body);
                Assert.Contains("\"p-1\"", request.Body);
            }
        }

        [Fact]
        public void VerifyHelper_PassesOnlyWhatTheAccountServerSaysIsBought()
        {
            WebUtility.OptimalRoute();
            // A purchased answer whose ExpireTime has already passed.
            const string expired = "{\"IsPurchase\":true,\"ExpireTime\":\"2001-01-01T00:00:00\"}";
            // InTurn answers successive requests with these four replies in order: not bought,
            // expired, bought, expired.
            using (var server = LocalServer.InTurn(18015, "{\"IsPurchase\":false}", expired, "{\"IsPurchase\":true}", expired))
            {
                // LastMessage is read from the type, so each check overwrites the message left by
                // the one before.
                Assert.False(VerifyHelper.VerifyAli(Modules.CommodityDataPacket, false, true));
                Assert.Equal(VerifyHelper.NotPurchasedMessage, VerifyHelper.LastMessage);
                Assert.False(VerifyHelper.Verify(Modules.CommodityDataPacket, false, true));
                Assert.Equal(VerifyHelper.ExpiredMessage, VerifyHelper.LastMessage);
                // The third reply, IsPurchase true with no ExpireTime, is the only one that
                // passes.
                Assert.True(VerifyHelper.Verify(Modules.CommodityDataPacket, false, true));
                Assert.EndsWith("/api/Member/VerifyModule", server.Requests[0].Path);
                Assert.Contains("CommodityDataPacket", server.Requests[0].Body);
                // An expired answer drops the kept grant, so none is left for the rest of the run.
                Assert.False(VerifyHelper.Verify(Modules.CommodityDataPacket, false, false));
            }
            // The server is disposed here, so neither module can be confirmed, and both checks
            // fail.
            Assert.False(VerifyHelper.Verify(Modules.ImportProduct, false, true));
            Assert.False(VerifyHelper.Verify(Modules.CommodityDataPacket, false, true));
        }
    }
}
