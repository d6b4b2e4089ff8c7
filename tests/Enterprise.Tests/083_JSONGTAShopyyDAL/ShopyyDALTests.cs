/*
 * Round-trips Shopyy products, categories and common properties through the DAL objects that
 * DALFactory creates for one shop, checking that what is saved reads back field by field. Each
 * test instance gets a fresh shop id, and Dispose deletes the shop's platform directory
 * recursively. The product test walks the full cycle of save, list, read, update and delete. The
 * others cover single-spec SKUs, 64-bit linked ids, and category and property storage keyed by the
 * shop identity.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Shopyy.DAL;
using JSON.GTA.Shopyy.Entity;
using Xunit;

namespace Enterprise.Tests.ShopyyDAL
{
    public class ShopyyDALTests : IDisposable
    {
        /// <summary>
        /// ShopIdentity is the key the category calls below take, so this shop's categories are
        /// looked up by it.
        /// </summary>
        private readonly OnlineShop _shop = new OnlineShop { ShopId = ShopIds.Next(), ShopType = ShopType.Shopyy, Nickname = "dal-083", ShopIdentity = "mug.example" };

        public void Dispose()
        {
            Directory.Delete(_shop.PlatformPath, true);
        }

        [Fact]
        public void A_saved_product_reads_back_with_its_skus_links_and_options_and_is_deleted()
        {
            var dal = DALFactory.EnsureInstance.CreateProductDAL(_shop);
            var product = new ShopyyProduct
            {
                Subject = "Mug",
                Detail = "<p>cup</p>",
                SpecType = ProductSpecStatus.Multiple,
                LocalStatus = ProductLocalStatus.Draft,
                RackStatus = ProductOnlineStatus.Online,
                Price = 9.5,
                IsBookable = true,
                OtherImages = new[] { new ShopyyProImage("http://img.example/a.jpg"), new ShopyyProImage("http://img.example/b.jpg") },
                MutiSpecImages = new[] { new ShopyyMutiSpecImages { MutiSpecValue = "Red", Images = new[] { new ShopyyProImage("http://img.example/red.jpg") } } },
                SkuOptions = new ReadOnlyCollection<ShopyySkuOption>(new[] { new ShopyySkuOption { SonName = "Color", SonValue = "Red,Blue" } }),
                SkuPropertys = new ReadOnlyCollection<ShopyySkuProperty>(new[]
                {
                    new ShopyySkuProperty { SkuName = "Red", SkuValue = "Color:Red", SkuStock = 3, SkuPrice = 9.5, IsInstock = true, SkuStatus = ProductSkuStatus.Used, SkuImages = new ShopyyProImage("http://img.example/red.jpg") },
                    new ShopyySkuProperty { SkuName = "Blue", SkuValue = "Color:Blue", SkuStock = 4, SkuPrice = 12 },
                }),
                ContactProducts = new ReadOnlyCollection<ShopyyContactProduct>(new[] { new ShopyyContactProduct { ContactType = ContactTypeEnum.TwoWay, StoreSku = "CUP-2", ProductId = 88, ProductName = "Saucer" } }),
            };

            // Every later lookup in this test uses the ProLocalId carried by the saved product
            // object.
            Assert.True(dal.SaveProduct(product));

            var simply = dal.GetAllProSimplys().Single();
            Assert.Equal(product.ProLocalId, simply.ProLocalId);
            Assert.Equal("Mug", simply.Subject);
            // The summary's image is the first of OtherImages, not the spec image.
            Assert.Equal("http://img.example/a.jpg", simply.Image);
            Assert.Equal(ProductLocalStatus.Draft, simply.LocalStatus);
            Assert.True(simply.IsBookable);

            var read = dal.GetOneProductByLocalId(product.ProLocalId);
            Assert.Equal(ProductOnlineStatus.Online, read.RackStatus);
            // SKUs come back in the order they were saved.
            Assert.Equal(new[] { "Red", "Blue" }, read.SkuPropertys.Select(s => s.SkuName));
            Assert.Equal(ProductSkuStatus.Used, read.SkuPropertys[0].SkuStatus);
            Assert.True(read.SkuPropertys[0].IsInstock);
            Assert.Equal("http://img.example/red.jpg", read.SkuPropertys[0].SkuImages.ImageUri);
            Assert.Equal(ContactTypeEnum.TwoWay, read.ContactProducts.Single().ContactType);
            Assert.Equal("Red,Blue", read.SkuOptions.Single().SonValue);
            Assert.Equal("http://img.example/red.jpg", read.MutiSpecImages.Single().Images.Single().ImageUri);

            read.Subject = "Big mug";
            Assert.True(dal.UpdateProduct(read));
            // Both SKUs survive the subject update, so updating a product keeps its child rows.
            var all = dal.GetAllProducts().Single();
            Assert.Equal("Big mug", all.Subject);
            Assert.Equal(2, all.SkuPropertys.Count);
            // Looks up detail HTML by local id, and one id gives one detail string.
            Assert.Equal(new[] { "<p>cup</p>" }, dal.GetUsedDetailByLocalIds(new[] { read.ProLocalId }));

            Assert.True(dal.DeleteProduct(read.ProLocalId));
            Assert.Empty(dal.GetAllProducts());
            // Called with no ids, delete returns false.
            Assert.False(dal.DeleteProduct());
        }

        [Fact]
        public void A_single_spec_product_keeps_its_sku_in_the_single_fields()
        {
            var dal = DALFactory.EnsureInstance.CreateProductDAL(_shop);
            var product = new ShopyyProduct { Subject = "Cup", SpecType = ProductSpecStatus.Single, SingleSkuName = "Cup", SingleSkuStock = 5, SingleSkuCode = "C-1" };

            Assert.True(dal.SaveProduct(product));

            var read = dal.GetOneProductByLocalId(product.ProLocalId);
            // A single-spec product keeps its SKU in the Single fields, and reading it back gives
            // a null SKU property list rather than an empty one.
            Assert.Null(read.SkuPropertys);
            Assert.Equal(5, read.SingleSkuStock);
            Assert.Equal("C-1", read.SingleSkuCode);
        }

        [Fact]
        public void A_linked_product_keeps_a_product_id_beyond_the_Int32_range()
        {
            var dal = DALFactory.EnsureInstance.CreateProductDAL(_shop);
            var product = new ShopyyProduct
            {
                Subject = "Cup", SpecType = ProductSpecStatus.Single, SingleSkuName = "Cup", SingleSkuCode = "C-1",
                ContactProducts = new ReadOnlyCollection<ShopyyContactProduct>(new[] { new ShopyyContactProduct { ContactType = ContactTypeEnum.OneWay, StoreSku = "C-9", ProductId = 5000000001 } }),
            };

            Assert.True(dal.SaveProduct(product));

            // 5000000001 is above Int32.MaxValue (2147483647), so the linked id must be stored and
            // read as 64-bit to come back unchanged.
            Assert.Equal(5000000001, dal.GetOneProductByLocalId(product.ProLocalId).ContactProducts.Single().ProductId);
        }

        [Fact]
        public void Categories_and_common_properties_are_kept_per_shop()
        {
            var dal = DALFactory.EnsureInstance.CreateProductCategoryDAL(_shop);
            Assert.False(dal.CheckIsExistCategorys(_shop.ShopIdentity));

            // One root, Kitchen, holding one child, Cups, whose parent id is 1.
            dal.SaveProductCategory(new[]
            {
                new ProductCategory { CategoryId = 1, CatetoryName = "Kitchen", ListOrder = 2, ChildCategorys = new[] { new ProductCategory { CategoryId = 2, ParentId = 1, CatetoryName = "Cups", CatetoryCnName = "杯子" } } },
            });

            Assert.True(dal.CheckIsExistCategorys(_shop.ShopIdentity));
            var categories = dal.SelectProductCategory(_shop.ShopIdentity);
            // The tree reads back as a flat list, parent before child.
            Assert.Equal(new[] { "Kitchen", "Cups" }, categories.Select(c => c.CatetoryName));
            Assert.Equal("杯子", categories[1].CatetoryCnName);
            Assert.Equal(1, categories[1].ParentId);
            Assert.Equal("Cups", dal.SelectProductCategoryName(_shop.ShopIdentity, 2).Single().CatetoryName);
            // The path for category 2 joins the names from the root down, separated by commas.
            Assert.Equal("Kitchen,Cups", dal.SelectProductPath(2));

            var property = new CommonSkuProperty { PropertyName = "Color", PropertyValues = new[] { new CommonSkuPropertyValue { PropertyValue = "Red", IsSelect = true }, new CommonSkuPropertyValue { PropertyValue = "Blue" } } };
            dal.SaveCommonProperty(property);
            var saved = dal.SelectCommonProperty().Single();
            // The property keeps the PropertyId it had when saved, and its values keep their order
            // and their IsSelect flag.
            Assert.Equal(property.PropertyId, saved.PropertyId);
            Assert.Equal(new[] { "Red", "Blue" }, saved.PropertyValues.Select(v => v.PropertyValue));
            Assert.True(saved.PropertyValues[0].IsSelect);

            Assert.True(dal.DeleteCommonProperty(property.PropertyId));
            Assert.Empty(dal.SelectCommonProperty());
        }
    }
}
