/*
 * Tests the TikTok product and category DALs on a shop's local SQLite database. The product tests
 * cover saving a product with its SKUs, attributes and stock, reading it back in full or as a list
 * summary, updating, soft then hard deletion, marks and seller-SKU lookups; the last test covers
 * replacing the category tree. The class is its own fixture: xUnit creates a new instance for each
 * test, so each test gets a fresh shop id, and Dispose removes that shop's folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.TikTok.DAL.Impl;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.TikTok.Entity.Enum;
using Xunit;

namespace Enterprise.Tests.TikTokDal
{
    // Each test works on its own shop, whose folder and Product.db the DAL makes; the folder is removed after.
    public class TikTokDalTests : IDisposable
    {
        /// <summary>
        /// Ticks give each instance a distinct shop id and hence its own folder and database file.
        /// </summary>
        private readonly OnlineShop _shop = new OnlineShop { ShopId = DateTime.Now.Ticks, ShopType = ShopType.Shopee };

        public void Dispose()
        {
            // Pooled connections hold the database file open, so they are cleared before the
            // folder is deleted.
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            Directory.Delete(_shop.GetShopDBPath(true), true);
        }

        /// <summary>
        /// Builds a product with two USD SKUs that share Color attribute id 100: Red at 12.5 with
        /// stock 3 and a SKU image, and Blue at 8 with stock 4 and no image. Only the seller SKU
        /// codes vary between calls.
        /// </summary>
        private static TikTokProductInfo Product(string sku1, string sku2)
        {
            var red = new TikTokSaleAttribute { Id = "100", Name = "Color", ValueId = "1", ValueName = "Red", SkuImg = new TikTokImageInfo { Id = "img-r", ImgUrl = "http://img/r.jpg" } };
            return new TikTokProductInfo
            {
                Subject = "Mug",
                Categoryid = "601",
                Images = new[] { new TikTokImageInfo { Id = "img-1", ImgUrl = "http://img/1.jpg" } },
                Attributes = new[] { new TikTokAttribute { Id = "a1", Name = "Material", Values = new[] { new TikTokAttributesValue { Id = "-1", Name = "Glass" } } } },
                Warrantyperiod = TikTokWarrantyPeriodEnum.FourWeeks,
                Packageweight = 1.5m,
                SkuInfo = new[]
                {
                    new TikTokProductSku { SellerSku = sku1, OriginalPrice = 12.5m, Currency = "USD", SalesAttributes = new[] { red }, StockInfo = new[] { new TikTokStockInfo { WarehouseId = "w1", AvailableStock = 3 } } },
                    new TikTokProductSku { SellerSku = sku2, OriginalPrice = 8m, Currency = "USD", SalesAttributes = new[] { new TikTokSaleAttribute { Id = "100", Name = "Color", ValueId = "2", ValueName = "Blue" } }, StockInfo = new[] { new TikTokStockInfo { WarehouseId = "w1", AvailableStock = 4 } } },
                },
            };
        }

        [Fact]
        public void A_saved_product_reads_back_with_its_skus_variants_and_list_summary()
        {
            var dal = new TikTokProductDal(_shop);
            var product = Product("A1", "B2");
            Assert.True(dal.Save(product));
            // Save assigns the product's Id, which every later call uses.
            Assert.True(product.Id > 0);

            // An empty mark array is passed here and null further down; both are accepted.
            var read = dal.GetById(product.Id, new MemberMark[0]);
            Assert.Equal("Mug", read.Subject);
            Assert.Equal("601", read.Categoryid);
            Assert.Equal(TikTokWarrantyPeriodEnum.FourWeeks, read.Warrantyperiod);
            Assert.Equal("Glass", read.Attributes.Single().Values.Single().Name);
            // SKUs come back in saved order, each with its own stock.
            Assert.Equal(new[] { "A1", "B2" }, read.SkuInfo.Select(s => s.SellerSku));
            Assert.Equal(new[] { 3, 4 }, read.SkuInfo.Select(s => s.StockInfo.Single().AvailableStock));
            var color = read.SkuVariantInfo.Single();
            Assert.Equal(new[] { "Red", "Blue" }, color.Values.Select(v => v.ValueName));
            // Only Red has an image, and that is enough for the merged Color variant to report
            // HasImg.
            Assert.True(color.HasImg);

            // The summary is derived from the SKUs: min 8 and max 12.5 from the prices, "A1,B2"
            // from the seller SKUs joined by commas in order, and 7 from 3 plus 4. The image is
            // the first product image.
            var simply = dal.GetList(null).Single();
            Assert.Equal("http://img/1.jpg", simply.Image);
            Assert.Equal(8m, simply.MinPrice);
            Assert.Equal(12.5m, simply.MaxPrice);
            Assert.Equal("A1,B2", simply.SkuCode);
            Assert.Equal(7, simply.TotalStock);

            read.Subject = "Cup";
            read.SkuInfo = read.SkuInfo.Take(1).ToArray();
            // The update replaces the SKU set, so the dropped B2 SKU is gone on the next read.
            Assert.True(dal.UpdateProduct(read));
            var updated = dal.GetAll(null).Single();
            Assert.Equal("Cup", updated.Subject);
            Assert.Single(updated.SkuInfo);

            Assert.True(dal.SetDeleteProduct(product.Id));
            // SetDeleteProduct only marks the row: it stays readable, with LocalState Delete.
            Assert.Equal(TikTokLocalState.Delete, dal.GetById(product.Id, null).LocalState);
            Assert.True(dal.DeleteProduct(product.Id));
            // DeleteProduct removes the row, after which GetById returns null.
            Assert.Null(dal.GetById(product.Id, null));
        }

        [Fact]
        public void A_product_without_skus_is_saved_with_an_empty_sku_code()
        {
            var dal = new TikTokProductDal(_shop);
            var product = Product("A1", "B2");
            product.SkuInfo = null;
            Assert.True(dal.Save(product));
            // With null SkuInfo, the summary's SkuCode is an empty string, not null.
            Assert.Equal("", dal.GetList(null).Single().SkuCode);
        }

        [Fact]
        public void Marks_are_stored_by_number_and_a_seller_sku_is_unique_across_products()
        {
            var dal = new TikTokProductDal(_shop);
            var first = Product("A1", "B2");
            var second = Product("C3", "D4");
            dal.Save(first);
            dal.Save(second);
            var marks = new[] { new MemberMark { SeqId = 1 }, new MemberMark { SeqId = 2 }, new MemberMark { SeqId = 3 } };

            // Marks are assigned per product id, and here the first product gets marks 1 and 3.
            Assert.True(dal.SetMark(new Dictionary<long, IList<MemberMark>> { { first.Id, new[] { marks[0], marks[2] } } }));
            // Reading with the full mark list returns the product's marks matched by SeqId, in
            // order.
            Assert.Equal(new[] { 1, 3 }, dal.GetById(first.Id, marks).Marks.Select(m => m.SeqId));
            // A product with no marks gets an empty list, not null.
            Assert.Empty(dal.GetById(second.Id, marks).Marks);

            // C3 belongs to the second product, so it counts as existing when the first product is
            // excluded.
            Assert.True(dal.ExistSellerSku("C3", first.Id));
            // A1 belongs only to the excluded product itself, so it does not count.
            Assert.False(dal.ExistSellerSku("A1", first.Id));
            // Deleting with no ids throws ArgumentException.
            Assert.Throws<ArgumentException>(() => dal.DeleteProduct());
        }

        [Fact]
        public void The_category_tree_is_replaced_and_found_by_id_and_name()
        {
            var dal = new TikTokCategroyDal(_shop);
            // A fresh database has no categories.
            Assert.False(dal.CheckIsExistCagetory());
            dal.SaveProductCategory(new[] { new TikTokCategoryInfo { Id = "1", DisplayName = "Home" }, new TikTokCategoryInfo { Id = "2", ParentId = "1", DisplayName = "Mugs", IsLeaf = true } });
            // The second save replaces the first tree entirely, so only Toys remains.
            dal.SaveProductCategory(new[] { new TikTokCategoryInfo { Id = "3", DisplayName = "Toys", IsLeaf = true } });

            Assert.True(dal.CheckIsExistCagetory());
            Assert.Equal("3", dal.SelectProductCategory().Single().Id);
            // A lookup by id keeps the IsLeaf flag.
            Assert.True(dal.SelectProductCategoryId("3").Single().IsLeaf);
            Assert.Equal("3", dal.SelectProductCategoryName("Toys").Single().Id);
            // An empty but non-null array still throws ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => dal.SaveProductCategory(new TikTokCategoryInfo[0]));
        }
    }
}
