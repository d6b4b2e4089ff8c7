/*
 * Exercises the Shopee data layer directly against per-shop SQLite files: products with their
 * attribute, logistics and wholesale child rows and member marks, the per-country category cache
 * in the platform's shared database, and attribute mappings. Each test calls NewShop with its own
 * fixed id, which wipes that shop's database folder so reruns start empty, and sets the shop as
 * current before any DAL call.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.DAL;
using JSON.GTA.Shopee.Entity;
using Xunit;

namespace Enterprise.Tests.ShopeeDAL
{
    public class ProductDALTests
    {
        /// <summary>
        /// Deleting the GetShopDBPath(true) folder first keeps a rerun independent of earlier runs;
        /// PlatformPath is created so files under it, such as Common.db in the category test, have
        /// a folder.
        /// </summary>
        private static OnlineShop NewShop(long id)
        {
            var shop = new OnlineShop { ShopId = id, ShopType = ShopType.Shopee, Nickname = "dal-" + id };
            var dir = shop.GetShopDBPath(true);
            if (System.IO.Directory.Exists(dir)) System.IO.Directory.Delete(dir, true);
            System.IO.Directory.CreateDirectory(shop.PlatformPath);
            // The program's context hands work to the thread it was made on; here that is a plain one.
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            JSON.GTA.AppContext.CurrentShop = shop;
            return shop;
        }

        [Fact]
        public void SavedProductReadsBackWithItsChildRowsAndMarks()
        {
            var dal = DALFactory.EnsureInstance.CreateProductDAL(NewShop(75001));
            var product = new ShopeeProduct
            {
                Subject = "Cotton shirt",
                Price = 12.5,
                Stock = 3,
                Sku = "S-1",
                CategoryId = 100,
                Attributes = new[] { new ShopeeAttribute { AttrId = 7, IsRequired = true, SelectValues = new ReadOnlyCollection<ShopeeAttributeValue>(new[] { new ShopeeAttributeValue { AttrValueId = 70, AttrValue = "Cotton" } }) } },
                Logistics = new[] { new ShopeeLogistics { LogisticsId = 9, LogisticsName = "Post", IsEnabled = true, ShippingFee = 1.5 } },
                Wholesales = new[] { new ShopeeWholesale { MinStock = 2, MaxStock = 5, Price = 11 } },
            };
            // Saving assigns a positive ProLocalId to the same object, which the later calls use
            // as the key.
            Assert.True(dal.SaveProduct(product));
            Assert.True(product.ProLocalId > 0);

            var marks = new[] { new MemberMark { SeqId = 1 }, new MemberMark { SeqId = 2 } };
            // Only marks[1], SeqId 2, is attached to the product; GetOneProduct is then given both
            // marks, and read.Marks holds just SeqId 2, so only marks set on the row come back.
            Assert.True(dal.SetMark(new Dictionary<long, IList<MemberMark>> { { product.ProLocalId, new[] { marks[1] } } }));

            var read = dal.GetOneProduct(product.ProLocalId, marks);
            Assert.Equal("Cotton shirt", read.Subject);
            Assert.Equal(12.5, read.Price);
            Assert.Equal("Cotton", read.Attributes.Single().SelectValues.Single().AttrValue);
            Assert.Equal("Post", read.Logistics.Single().LogisticsName);
            Assert.Equal(5, read.Wholesales.Single().MaxStock);
            Assert.Equal(2, read.Marks.Single().SeqId);

            // The simple list, given the same marks, still returns the row, matched by ProLocalId.
            var simply = dal.GetAllProductSimplys(marks).Single();
            Assert.Equal(product.ProLocalId, simply.ProLocalId);

            // Deleting removes the row from the simple list too.
            Assert.True(dal.DeleteProduct(product.ProLocalId));
            Assert.Empty(dal.GetAllProductSimplys(marks));
        }

        [Fact]
        public void ProductListKeepsTheVideoAddress()
        {
            var dal = DALFactory.EnsureInstance.CreateProductDAL(NewShop(75004));
            Assert.True(dal.SaveProduct(new ShopeeProduct { Subject = "Video shirt", Sku = "V-1", VideoUrl = "http://video/1.mp4" }));

            // An empty mark array still lists the product, and VideoUrl survives the simple-list
            // projection.
            Assert.Equal("http://video/1.mp4", dal.GetAllProductSimplys(new MemberMark[0]).Single().VideoUrl);
        }

        [Fact]
        public void CategoryCacheIsKeptPerCountryAndWalksUpToTheRoot()
        {
            var shop = NewShop(75002);
            // the category cache is the platform's shared database: start from none
            System.IO.File.Delete(System.IO.Path.Combine(shop.PlatformPath, "Common.db"));
            var dal = DALFactory.EnsureInstance.CreatePorductCategory(shop);
            // As the program does: look for the country's cached categories before downloading them.
            Assert.Empty(dal.SelectProductCategory("MY"));
            var leaf = new ProductCategory { CategoryId = 3, ParentId = 2, CountriesCode = "MY", CatetoryName = "Shirts" };
            var mid = new ProductCategory { CategoryId = 2, ParentId = 1, CountriesCode = "MY", CatetoryName = "Tops", HasChildren = true, ChildCategorys = new[] { leaf } };
            // Only the root is passed; its children nest two deep, and the count of 3 below shows
            // the save walks ChildCategorys and stores each level as its own row.
            dal.SaveProductCategory(new[] { new ProductCategory { CategoryId = 1, CountriesCode = "MY", CatetoryName = "Clothes", HasChildren = true, ChildCategorys = new[] { mid } } });

            Assert.Equal(3, dal.SelectProductCategory("MY").Length);
            // Rows are keyed by country code, so the MY rows do not count for TH.
            Assert.False(dal.CheckIsExistCategorys("TH"));
            // Asking for leaf id 3 returns the root, Clothes, with the chain down to Shirts as
            // single-child ChildCategorys.
            var root = dal.GetCategroyPaths(3, "MY");
            Assert.Equal("Clothes", root.CatetoryName);
            Assert.Equal("Shirts", root.ChildCategorys[0].ChildCategorys[0].CatetoryName);
            // An id not stored for the country has no path.
            Assert.Null(dal.GetCategroyPaths(99, "MY"));
        }

        [Fact]
        public void AttributeMappingIsSavedAndFoundBySourceValue()
        {
            var mapping = DALFactory.EnsureInstance.CreatePorducttMapping(NewShop(75003));
            // A mapping is keyed by category id, source attribute name, source value and country
            // site.
            mapping.SaveShopeeProductMapping(new ShopeeProductMapping { ProductCategoryId = 75003, SourceAttrName = "Color", SourceAttrValue = "红", TargetAttrId = 4, TargetAttrValue = "Red", CountrySite = "MY" });

            var found = mapping.SelectShopeeProductMapping(75003, "Color", "红", "MY");
            Assert.Equal("Red", found.TargetAttrValue);
            // GethopeeProductMapping lists the source values stored for the given category,
            // attribute name and country.
            Assert.Contains("红", mapping.GethopeeProductMapping(75003, "Color", "MY"));
        }
    }
}
