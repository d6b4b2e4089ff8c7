/*
 * Tests the Shopify data layer against one shop's SQLite database: a product saved with its
 * images, variants and variant options reads back through the simple list, the full read and the
 * all-products list, updates in place and is deleted. Each test gets a new instance and so a new
 * shop from ShopIds.Next(), and Dispose removes that shop's database folder afterwards.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Shopify.DAL;
using JSON.GTA.Shopify.Entity;
using Xunit;

namespace Enterprise.Tests.ShopifyDAL
{
    public class ShopifyProductDALTests : IDisposable
    {
        /// <summary>
        /// Built anew for each test, as xUnit creates a new instance for each.
        /// </summary>
        private readonly OnlineShop _shop = new OnlineShop { ShopId = ShopIds.Next(), ShopType = ShopType.Shopify, Nickname = "dal-080" };

        public void Dispose()
        {
            Directory.Delete(_shop.GetShopDBPath(true), true);
        }

        [Fact]
        public void A_saved_product_reads_back_with_its_variants_images_and_options_and_is_deleted()
        {
            var dal = DALFactory.EnsureInstance.CreateProductDAL(_shop);
            var product = new ShopifyProduct
            {
                Subject = "Mug",
                Detail = "<p>cup</p>",
                ProudctSpec = ProductSpecStatus.Multiple,
                LocalStatus = ProductLocalStatus.AddLocal,
                MinPrice = 9.5,
                MaxPrice = 12,
                CollectId = 77,
                Images = new[] { new ShopifyImage("http://img.example/a.jpg") { Position = 1 } },
                VariantOptions = new ReadOnlyCollection<ShopifyVariantOption>(new[] { new ShopifyVariantOption { OptionName = "Color", OptionValue = "Red,Blue" } }),
                Variants = new ReadOnlyCollection<ShopifyVariantInfo>(new[]
                {
                    new ShopifyVariantInfo { VariantName = "Red", Price = 9.5, InventoryQuantity = 3, RequiresShipping = true, InventoryPolicy = ShopifyInventoryPolicy.Continue, Image = new ShopifyImage("http://img.example/red.jpg") },
                    new ShopifyVariantInfo { VariantName = "Blue", Price = 12, InventoryQuantity = 4, WeightUnit = ShopifyWeightUnit.g },
                }),
            };

            // Saving a local-only product assigns LocalId but leaves ProductId null.
            Assert.True(dal.SaveProduct(product));
            Assert.Null(product.ProductId);

            // The simple row takes its image from the first product image and keeps the min and
            // max prices as given.
            var simply = dal.GetAllProSimplys().Single();
            Assert.Equal(product.LocalId, simply.LocalId);
            Assert.Equal("Mug", simply.Subject);
            Assert.Equal(9.5, simply.MinPrice);
            Assert.Equal(12, simply.MaxPrice);
            Assert.Equal("http://img.example/a.jpg", simply.Image);

            var read = dal.GetOneProductByLocalId(product.LocalId);
            Assert.Equal(ProductLocalStatus.AddLocal, read.LocalStatus);
            Assert.Equal(77, read.CollectId);
            Assert.Equal(new[] { "http://img.example/a.jpg" }, read.Images.Select(i => i.ImageUrl));
            Assert.Equal(new[] { "Red", "Blue" }, read.Variants.Select(v => v.VariantName));
            // Variant flags, inventory policy and image round-trip; Blue had no image and reads
            // back as null.
            Assert.True(read.Variants[0].RequiresShipping);
            Assert.Equal(ShopifyInventoryPolicy.Continue, read.Variants[0].InventoryPolicy);
            Assert.Equal("http://img.example/red.jpg", read.Variants[0].Image.ImageUrl);
            Assert.Null(read.Variants[1].Image);
            Assert.Equal("Red,Blue", read.VariantOptions.Single().OptionValue);

            read.Subject = "Big mug";
            // Updating rewrites the row without duplicating variants, which still number 2.
            Assert.True(dal.UpdateProduct(read));
            var all = dal.GetAllProducts().Single();
            Assert.Equal("Big mug", all.Subject);
            // Stock 7 is the sum of the variant quantities, 3 + 4.
            Assert.Equal(7, all.Stock);
            Assert.Equal(2, all.Variants.Count);
            // GetUsedDetailByLocalIds returns the detail text of each given row.
            Assert.Equal(new[] { "<p>cup</p>" }, dal.GetUsedDetailByLocalIds(new[] { read.LocalId }));

            Assert.True(dal.DeleteProduct(read.LocalId));
            Assert.Empty(dal.GetAllProducts());
            // With no ids and an empty table, DeleteProduct returns false.
            Assert.False(dal.DeleteProduct());
        }

        [Fact]
        public void Variant_images_are_kept_when_the_product_has_no_images_of_its_own()
        {
            var dal = DALFactory.EnsureInstance.CreateProductDAL(_shop);
            var product = new ShopifyProduct
            {
                Subject = "Mug",
                Variants = new ReadOnlyCollection<ShopifyVariantInfo>(new[] { new ShopifyVariantInfo { VariantName = "Red", Price = 9.5, Image = new ShopifyImage("http://img.example/red.jpg") } }),
            };

            Assert.True(dal.SaveProduct(product));

            // A variant image is saved even though the product's own Images is empty.
            Assert.Equal("http://img.example/red.jpg", dal.GetOneProductByLocalId(product.LocalId).Variants.Single().Image.ImageUrl);
        }

        [Fact]
        public void A_variant_keeps_an_inventory_item_id_beyond_the_Int32_range()
        {
            var dal = DALFactory.EnsureInstance.CreateProductDAL(_shop);
            var product = new ShopifyProduct
            {
                Subject = "Mug",
                Variants = new ReadOnlyCollection<ShopifyVariantInfo>(new[] { new ShopifyVariantInfo { VariantName = "Red", Price = 9.5, InventoryItemId = 45000000000001L } }),
            };

            Assert.True(dal.SaveProduct(product));

            // 45000000000001 is above Int32.MaxValue (2147483647), so it only round-trips if the
            // id is stored and read back as 64 bits.
            Assert.Equal(45000000000001L, dal.GetOneProductByLocalId(product.LocalId).Variants.Single().InventoryItemId);
        }
    }
}
