/*
 * Round-trips Arise products through ProductDAL and the shop's SQLite store. SaveProduct assigns
 * ProLocalId, GetOneProduct rebuilds images, properties and SKUs, and GetAllProductSimplys derives
 * the list summary. Deletion goes from a row marked Delete to the row's removal. Each test's shop
 * id comes from DateTime.Now.Ticks.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Arise.DAL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Entity;
using Xunit;

namespace Enterprise.Tests.AriseDal
{
    // The test's own shop, whose folder and Product.db the DAL makes; the folder is removed after.
    public class AriseProductDalTests : IDisposable
    {
        /// <summary>
        /// Ticks advance every 100 ns, so instances made at different moments get different shop
        /// ids.
        /// </summary>
        private readonly OnlineShop _shop = new OnlineShop { ShopId = DateTime.Now.Ticks, ShopType = ShopType.Arise };

        public void Dispose()
        {
            // Pools are cleared first so no pooled connection holds the database files when the
            // folder is deleted.
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            Directory.Delete(_shop.GetShopDBPath(true), true);
        }

        [Fact]
        public void A_saved_product_reads_back_with_its_skus_attributes_and_list_summary()
        {
            var product = new AriseProduct
            {
                ProductId = 501,
                CategoryId = 66,
                LocaleType = LocaleType.en_US,
                Subject = "Mug",
                Images = AriseProductImage.Create(new[] { "http://img/1.jpg", "http://img/2.jpg" }),
                ProductPropertys = new ReadOnlyCollection<AriseProductProperty>(new[] { new AriseProductProperty { AttrNameId = 7, AttrName = "Material", AttrValue = "Glass" } }),
                ProductSkuInfos = new ReadOnlyCollection<AriseProductSkuInfo>(new[]
                {
                    new AriseProductSkuInfo { SkuCode = "A1", SkuPrice = 12.5, SkuStock = 3 },
                    new AriseProductSkuInfo { SkuCode = "B2", SkuPrice = 8, SkuStock = 4 },
                }),
            };
            var dal = new ProductDAL(_shop);
            // The new product has no local id; saving must give it one above 0.
            Assert.True(dal.SaveProduct(product));
            Assert.True(product.ProLocalId > 0);

            // An empty MemberMark array here and null in the later reads are both accepted as the
            // second argument.
            var read = dal.GetOneProduct(product.ProLocalId, new MemberMark[0]);
            Assert.Equal(501, read.ProductId);
            Assert.Equal("Mug", read.Subject);
            Assert.Equal(new[] { "http://img/1.jpg", "http://img/2.jpg" }, read.Images.Select(i => i.ImageUri));
            Assert.Equal("Glass", read.ProductPropertys.Single().AttrValue);
            Assert.Equal(new[] { "A1", "B2" }, read.ProductSkuInfos.Select(s => s.SkuCode));
            // Looking the product up by its online id 501 gives the same local row.
            Assert.Equal(read.ProLocalId, dal.GetProductByOnlineIDForDAL(501, null).ProLocalId);

            // The summary row takes the first image, the lowest and highest SKU prices, 8 and
            // 12.5, and the stock sum 3 + 4 = 7.
            var simply = dal.GetAllProductSimplys(null).Single();
            Assert.Equal("http://img/1.jpg", simply.Image);
            Assert.Equal(8, simply.MinPrice);
            Assert.Equal(12.5, simply.MaxPrice);
            Assert.Equal(7, simply.SkuTotalStock);

            // SetDeleteProduct only marks the row: it still reads back, with LocalState Delete.
            Assert.True(dal.SetDeleteProduct(product.ProLocalId));
            Assert.Equal(ProductLocalStatus.Delete, dal.GetOneProduct(product.ProLocalId, null).LocalState);
            // DeleteProduct removes the row, after which GetOneProduct returns null.
            Assert.True(dal.DeleteProduct(product.ProLocalId));
            Assert.Null(dal.GetOneProduct(product.ProLocalId, null));
        }

        [Fact]
        public void A_sku_with_an_unnamed_attribute_before_its_colour_reads_back_with_the_colour_first()
        {
            // The SKU's first attribute, id 5, has no name; the named Color attribute, id 14,
            // comes second.
            var product = new AriseProduct
            {
                Subject = "Cup",
                ProductSkuInfos = new ReadOnlyCollection<AriseProductSkuInfo>(new[]
                {
                    new AriseProductSkuInfo { SkuCode = "C1", ProductPropertys = new ReadOnlyCollection<AriseProductProperty>(new[]
                    {
                        new AriseProductProperty { AttrNameId = 5, AttrValue = "Large" },
                        new AriseProductProperty { AttrNameId = 14, AttrName = "Color", AttrValue = "Red" },
                    }) },
                }),
            };
            var dal = new ProductDAL(_shop);
            Assert.True(dal.SaveProduct(product));

            var read = dal.GetOneProduct(product.ProLocalId, null);

            // Read back, the Color value Red comes before Large, the reverse of the saved order.
            Assert.Equal(new[] { "Red", "Large" }, read.ProductSkuInfos.Single().ProductPropertys.Select(p => p.AttrValue));
        }
    }
}
