/*
 * Saves, reads, updates and deletes Jumia products and categories through the DALFactory data
 * layer for a shop with a fresh id, whose SQLite database sits under the shop's folder. One test
 * covers the product list row and the full read-back, and one the category tree flattened on save.
 * One counts rows directly to show that saving a product twice leaves a single set of its rows,
 * and one looks up categories by several names. Dispose removes the shop folder and the site's
 * categories.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Jumia.DAL;
using JSON.GTA.Jumia.Entity;
using Xunit;

namespace Enterprise.Tests.JumiaDAL
{
    public class JumiaDALTests : IDisposable
    {
        private readonly OnlineShop _shop = new OnlineShop { ShopId = ShopIds.Next(), ShopType = ShopType.Jumia, ShopSite = ShopSite.Kenya, Nickname = "dal-022" };

        /// <summary>
        /// The folder is deleted only if it exists.
        /// </summary>
        public void Dispose()
        {
            if (Directory.Exists(_shop.GetShopDBPath(true)))
                Directory.Delete(_shop.GetShopDBPath(true), true);
            // The platform's Common database is shared: only this shop site's categories go.
            DALFactory.EnsureInstance.CreateProductCategoryDAL(_shop).SaveProductCategory(null);
        }

        [Fact]
        public void A_saved_product_reads_back_as_a_list_row_and_in_full_then_updates_and_deletes()
        {
            var dal = DALFactory.EnsureInstance.CreateProductDAL(_shop);
            var product = new JumiaProduct
            {
                Subject = "Kettle",
                CategoryId = 1002,
                LocalStatus = ProductLocalStatus.Changed,
                OnlineStatus = ProductOnlineStatus.active,
                Images = new[] { new JumiaProImage("http://img.example/a.jpg"), new JumiaProImage("http://img.example/b.jpg") },
                ProductAttrs = new[] { new JumiaAttribute { Name = "Colour", AttrValue = "Red" } },
                ProductVariant = new ReadOnlyCollection<JumiaProductVariant>(new[]
                {
                    new JumiaProductVariant { SellerSku = "A1", Price = 9.9, Quantity = 3, SaleStartDate = new DateTime(2026, 1, 2) },
                    new JumiaProductVariant { SellerSku = "B2", Price = 15, Quantity = 4 },
                }),
            };

            // SaveProduct assigns the new ProLocalId to the product object it is given.
            Assert.True(dal.SaveProduct(product));
            Assert.True(product.ProLocalId > 0);

            var row = dal.GetAllProductSimplys().Single();
            // The list row joins the variant SKUs with ';' into A1;B2 and turns prices 9.9 and 15
            // into the two-decimal range 9.90-15.00. It shows the first image.
            Assert.Equal((product.ProLocalId, "Kettle", "A1;B2", "9.90-15.00", "http://img.example/a.jpg"), (row.ProLocalId, row.Subject, row.Sku, row.Price, row.Image));
            Assert.Equal((ProductOnlineStatus?)ProductOnlineStatus.active, row.OnlineStatus);

            // The full read brings back the variants in saved order, the first variant's
            // SaleStartDate, the attribute and both images.
            var read = dal.GetOneProduct(product.ProLocalId);
            Assert.Equal(1002, read.CategoryId);
            Assert.Equal(ProductLocalStatus.Changed, read.LocalStatus);
            Assert.Equal(new[] { "A1", "B2" }, read.ProductVariant.Select(v => v.SellerSku));
            Assert.Equal(new DateTime(2026, 1, 2), read.ProductVariant[0].SaleStartDate);
            Assert.Equal("Red", read.ProductAttrs.Single().AttrValue);
            Assert.Equal(2, read.Images.Length);

            read.Subject = "Kettle 2";
            // An empty attribute array removes the stored attributes, while the two variants are
            // kept.
            read.ProductAttrs = new JumiaAttribute[0];
            Assert.True(dal.UpdateProduct(read));
            var updated = dal.GetAllProducts().Single();
            Assert.Equal(("Kettle 2", 0, 2), (updated.Subject, updated.ProductAttrs.Length, updated.ProductVariant.Count));

            // After DeleteProduct, the shop has no products left.
            Assert.True(dal.DeleteProduct(product.ProLocalId));
            Assert.Empty(dal.GetAllProducts());
        }

        [Fact]
        public void A_saved_category_tree_reads_back_flat_by_id_and_by_name()
        {
            var dal = DALFactory.EnsureInstance.CreateProductCategoryDAL(_shop);
            // Answers false before anything is saved for this shop site.
            Assert.False(dal.CheckIsExistCategorys());

            // Children are passed nested under the root, and the root's ParentId is left at its
            // default 0.
            dal.SaveProductCategory(new[]
            {
                new JumiaProductCategorie { CategoryId = 1, Name = "Home", CnName = "家居", Children = new[]
                {
                    new JumiaProductCategorie { CategoryId = 2, ParentId = 1, Name = "Kitchen" },
                    new JumiaProductCategorie { CategoryId = 3, ParentId = 1, Name = "Garden" },
                } },
            });

            Assert.True(dal.CheckIsExistCategorys());
            var all = dal.SelectProductCategory().OrderBy(c => c.CategoryId).ToArray();
            // The tree is stored flat: each category is one row carrying its ParentId.
            Assert.Equal(new[] { (1L, 0L, "Home"), (2L, 1L, "Kitchen"), (3L, 1L, "Garden") }, all.Select(c => (c.CategoryId, c.ParentId, c.Name)));
            Assert.Equal("家居", all[0].CnName);
            // A lookup by ids 2 and 3 returns Kitchen then Garden, and a lookup by name returns
            // the matching category.
            Assert.Equal(new[] { "Kitchen", "Garden" }, dal.SelectProductCategoryName(2L, 3L).Select(c => c.Name));
            Assert.Equal(3L, dal.SelectProductCategoryName("Garden").Single().CategoryId);
        }

        [Fact]
        public void Saving_a_stored_product_again_leaves_no_rows_of_its_old_id()
        {
            // The same object is saved twice, so the second save stores a product the store
            // already holds.
            var dal = DALFactory.EnsureInstance.CreateProductDAL(_shop);
            var product = new JumiaProduct
            {
                Subject = "Kettle",
                ProductAttrs = new[] { new JumiaAttribute { Name = "Colour", AttrValue = "Red" } },
                ProductVariant = new ReadOnlyCollection<JumiaProductVariant>(new[] { new JumiaProductVariant { SellerSku = "A1" } }),
            };
            dal.SaveProduct(product);
            dal.SaveProduct(product);

            // Counts rows in the MaterialCenter database directly through its connection string,
            // without the DAL.
            using (var conn = new System.Data.SQLite.SQLiteConnection(_shop.Databases[DatabaseType.MaterialCenter].ConnectionString))
            using (var command = new System.Data.SQLite.SQLiteCommand("select (select count(*) from ProductVariant) + (select count(*) from ProductAttribute)", conn))
            {
                conn.Open();
                // One variant plus one attribute makes 2 rows, so none of the first save's rows
                // remain.
                Assert.Equal(2L, Convert.ToInt64(command.ExecuteScalar()));
            }
        }

        [Fact]
        public void Categories_are_found_by_several_names_at_once()
        {
            var dal = DALFactory.EnsureInstance.CreateProductCategoryDAL(_shop);
            dal.SaveProductCategory(new[]
            {
                new JumiaProductCategorie { CategoryId = 2, Name = "Kitchen" },
                new JumiaProductCategorie { CategoryId = 3, Name = "Garden" },
            });

            // The two names match ids 2 and 3. Sorting makes the check independent of the order
            // returned.
            Assert.Equal(new[] { 2L, 3L }, dal.SelectProductCategoryName("Kitchen", "Garden").Select(c => c.CategoryId).OrderBy(id => id));
        }
    }
}
