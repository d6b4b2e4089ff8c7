/*
 * Tests of the Lazada data layer on SQLite files kept in each shop's own folder. NewShop makes a
 * shop with a fresh id, deletes any leftover folder and records the shop, so Dispose can release
 * pooled connections and delete every folder the test created. Products are saved, read, updated,
 * marked and deleted through the product DAL; categories are saved as a tree and read back per
 * site.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.DAL;
using JSON.GTA.Lazada.Entity;
using Xunit;

namespace Enterprise.Tests.LazadaDAL
{
    /// <summary>
    /// The DAL works on SQLite files under the test's own Data folder, made fresh for each test shop.
    /// </summary>
    public class LazadaDalTests : System.IDisposable
    {
        private readonly List<OnlineShop> _shops = new List<OnlineShop>();

        private OnlineShop NewShop(ShopSite site = ShopSite.MY)
        {
            // The tick count masked to its low 24 bits gives an id from 0 to 16,777,215, never
            // negative; a leftover folder from an earlier shop with the same id is deleted below.
            var shop = new OnlineShop(System.Environment.TickCount & 0xFFFFFF, ShopType.Lazada, "MY_1") { ShopSite = site };
            if (Directory.Exists(shop.GetShopDBPath(true)))
                Directory.Delete(shop.GetShopDBPath(true), true);
            _shops.Add(shop);
            return shop;
        }

        public void Dispose()
        {
            // Pools hold the files open; clearing them first lets the folders be deleted.
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            foreach (var shop in _shops.Where(s => Directory.Exists(s.GetShopDBPath(true))))
                Directory.Delete(shop.GetShopDBPath(true), true);
        }

        /// <summary>
        /// Every product built here has ProductId 77, category 5 and one image URL; each SKU name
        /// given becomes a SKU priced 9.9.
        /// </summary>
        private static LazadaProduct Product(string subject, params string[] skus)
        {
            return new LazadaProduct
            {
                Subject = subject,
                ProductId = 77,
                CategoryId = 5,
                Images = new[] { new LazadaProImage("https://img/a.jpg") },
                SkuPrices = new ReadOnlyCollection<LazadaSkuPrice>(skus.Select(s => new LazadaSkuPrice { SellerSku = s, Price = 9.9 }).ToList())
            };
        }

        [Fact]
        public void Product_SavedUpdatedReadAndDeleted()
        {
            var dal = DALFactory.EnsureInstance.CreateProductDAL(NewShop());
            var product = Product("Lamp", "A-1", "A-2");
            dal.SaveProduct(product);
            // Saving assigns the local id that the later reads use.
            Assert.True(product.LocalId > 0);

            var read = dal.GetOneProduct(product.LocalId, new MemberMark[0]);
            Assert.Equal("Lamp", read.Subject);
            Assert.Equal(new[] { "A-1", "A-2" }, read.SkuPrices.Select(s => s.SellerSku));
            // Image gives the first image's URL.
            Assert.Equal("https://img/a.jpg", read.Image);

            read.Subject = "Desk lamp";
            dal.UpdateProduct(read);
            Assert.Equal("Desk lamp", dal.GetAllProducts().Single().Subject);

            Assert.True(dal.DeleteProduct(new[] { product.LocalId }));
            Assert.Empty(dal.GetAllProducts());
        }

        [Fact]
        public void SellerSku_FoundOnlyOnOtherProducts()
        {
            var dal = DALFactory.EnsureInstance.CreateProductDAL(NewShop());
            var product = Product("Lamp", "A-1");
            dal.SaveProduct(product);

            // The product's own id is excluded from the check, any other id finds the SKU, and A
            // does not match A-1, so only a whole SKU counts.
            Assert.False(dal.ExistSellerSku("A-1", product.LocalId));
            Assert.True(dal.ExistSellerSku("A-1", product.LocalId + 1));
            Assert.False(dal.ExistSellerSku("A", product.LocalId + 1));
        }

        [Fact]
        public void Marks_SetAndReadBackOnListRows()
        {
            var dal = DALFactory.EnsureInstance.CreateProductDAL(NewShop());
            var product = Product("Lamp", "A-1");
            dal.SaveProduct(product);
            var marks = new[] { new MemberMark { SeqId = 1 }, new MemberMark { SeqId = 3 } };

            // Keys are local product ids; this product gets only the mark with SeqId 3.
            Assert.True(dal.SetMark(new Dictionary<long, IList<MemberMark>> { { product.LocalId, new List<MemberMark> { marks[1] } } }));

            // The rows are given the full mark list, and Same shows the row holds that list's own
            // instance for mark 3.
            var row = dal.GetAllProductSimplys(marks).Single();
            Assert.Equal(product.LocalId, row.ProLocalId);
            Assert.Equal("A-1", row.Sku);
            Assert.Same(marks[1], row.Marks.Single());
        }

        [Fact]
        public void Categories_SavedPerSiteAndWalkedToRoot()
        {
            var my = NewShop();
            // A Thai shop beside the Malaysian one, saved below with no categories.
            var th = new OnlineShop(my.ShopId + 1, ShopType.Lazada, "TH_1") { ShopSite = ShopSite.TH };
            var root = new LazadaProductCategory { CategoryId = 1, CategoryName = "Home" };
            var leaf = new LazadaProductCategory { CategoryId = 2, ParentId = 1, CategoryName = "Lamps", Leaf = true };
            root.Children = new List<LazadaProductCategory> { leaf };
            // Only the root is passed; the leaf reaches the database through its Children.
            DALFactory.EnsureInstance.CreatePorductCategory(my).SaveProductCategory(new[] { root });
            DALFactory.EnsureInstance.CreatePorductCategory(th).SaveProductCategory(new LazadaProductCategory[0]);

            var dal = DALFactory.EnsureInstance.CreatePorductCategory(my);
            Assert.True(dal.CheckIsExistCategorys());
            Assert.True(dal.SelectProductCategoryName("Lamps").Single().Leaf);
            // The path comes back as the root with the chain down to the asked leaf beneath it.
            var path = dal.GetCategroyPaths(2);
            Assert.Equal("Home", path.CategoryName);
            Assert.Equal("Lamps", path.Children.Single().CategoryName);
            // The Malaysian categories are not seen from the Thai shop, so categories are kept per
            // site.
            Assert.False(DALFactory.EnsureInstance.CreatePorductCategory(th).CheckIsExistCategorys());
        }

        [Fact]
        public void CategoryPath_OfAnIdNotStored_IsNull()
        {
            var shop = NewShop();
            DALFactory.EnsureInstance.CreatePorductCategory(shop).SaveProductCategory(new[] { new LazadaProductCategory { CategoryId = 1, CategoryName = "Home" } });

            // An id never saved yields null, not an empty path.
            Assert.Null(DALFactory.EnsureInstance.CreatePorductCategory(shop).GetCategroyPaths(987654321));
        }
    }
}
