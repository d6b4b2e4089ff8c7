/*
 * Saves a Choice product through the product DAL into the shop's local database and reads it back.
 * The round trip must keep SKUs and their properties, product and custom properties, image order
 * and the HTML detail. Each test starts from a freshly emptied shop folder, so counts such as the
 * single summary from GetAllProducts only see that test's saves. The delete test also checks that
 * an empty id list is rejected and that a deleted product reads back as null.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Choice.DAL.Impl;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;
using Xunit;

namespace Enterprise.Tests.ChoiceDAL
{
    public class ChoiceProductDALTests
    {
        /// <summary>
        /// Both tests use shop id 910001, so the folder holding its database is deleted and
        /// recreated each time. Without that, GetAllProducts().Single() would also see products
        /// saved by earlier runs.
        /// </summary>
        private static OnlineShop NewShop()
        {
            var shop = new OnlineShop(910001, ShopType.Choice, "cn-1");
            var dir = shop.GetShopDBPath(true);
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            return shop;
        }

        [Fact]
        public void SavedProductReadsBackWithSkusPropertiesAndDetails()
        {
            var shop = NewShop();
            var dal = new ProductDAL(shop);
            // The custom value "Red" is the only part of this SKU property the test reads back.
            var red = new AliProductSkuProperty(14, 29) { CustomAttrValue = "Red" };
            var sku = new ChoiceProductSkuPrice(new[] { red }) { SkuCode = "A-1", SupplyPrice = 9.5, SkuId = 77 };
            var product = new ChoiceProductInfo
            {
                ProductId = 1005001,
                CategoryId = 200001,
                Brand = "Acme",
                GrossWeight = 1.2,
                LocaleType = Locale.Default,
                SubjectList = new System.Collections.Generic.List<ChoiceProductSubject> { new ChoiceProductSubject { Locale = Locale.Default, Subject = "Lamp" } },
                Images = AliProductImage.Create(new[] { "https://img/1.jpg", "https://img/2.jpg" }),
                SkuPriceList = new ReadOnlyCollection<ChoiceProductSkuPrice>(new[] { sku }),
                PropertyList = new ReadOnlyCollection<AliProductProperty>(new[] { new AliProductProperty(2, 201, "China") { AttrName = "Origin" } }),
                CustomPropertyList = new ReadOnlyCollection<AliProductCustomProperty>(new[] { new AliProductCustomProperty { Name = "Power", Value = "5W" } }),
                DetailSourceList = new ReadOnlyCollection<DeTailLocale>(new[] { new DeTailLocale { LocaleType = Locale.Default, WebDetail = { new ProductDetailNewForHtml { Contents = "<p>Bright</p>" } } } })
            };

            // Saving is expected to assign ProLocalId, the key used by every later read and
            // delete.
            Assert.True(dal.SaveProduct(product));
            Assert.True(product.ProLocalId > 0);

            var read = dal.GetOneProduct(product.ProLocalId, null);
            Assert.Equal(1005001, read.ProductId);
            Assert.Equal("Acme", read.Brand);
            // The single Subject is read back from the Default-locale entry of SubjectList.
            Assert.Equal("Lamp", read.Subject);
            // The images come back in the order they were saved.
            Assert.Equal(new[] { "https://img/1.jpg", "https://img/2.jpg" }, read.Images.Select(i => i.ImageUri));
            var readSku = Assert.Single(read.SkuPriceList);
            Assert.Equal("A-1", readSku.SkuCode);
            Assert.Equal(9.5, readSku.SupplyPrice);
            // GrossWeight was set only on the product, yet the same 1.2 is expected back as the
            // SKU's PackagWeight.
            Assert.Equal(1.2, readSku.PackagWeight);
            Assert.Equal("Red", Assert.Single(readSku.SkuPropertyList).CustomAttrValue);
            Assert.Equal("China", Assert.Single(read.PropertyList).AttrValue);
            Assert.Equal("5W", Assert.Single(read.CustomPropertyList).Value);
            // The detail comes back as the concrete ProductDetailNewForHtml type, so the stored
            // detail keeps its kind along with its contents.
            var html = Assert.IsType<ProductDetailNewForHtml>(Assert.Single(Assert.Single(read.DetailSourceList).WebDetail));
            Assert.Equal("<p>Bright</p>", html.Contents);

            // GetAllProducts returns a lighter summary per product. With the folder wiped there is
            // exactly one, keyed by the same ProLocalId.
            var simply = dal.GetAllProducts().Single();
            Assert.Equal(product.ProLocalId, simply.ProLocalId);
        }

        [Fact]
        public void DeleteRejectsAnEmptyIdListAndRemovesTheProduct()
        {
            var dal = new ProductDAL(NewShop());
            // Calling DeleteProduct with no ids throws ArgumentException instead of doing nothing.
            Assert.Throws<System.ArgumentException>(() => dal.DeleteProduct());
            // An empty but non-null SKU list is enough for SaveProduct to store the product and
            // assign an id.
            var product = new ChoiceProductInfo { SkuPriceList = new ReadOnlyCollection<ChoiceProductSkuPrice>(new ChoiceProductSkuPrice[0]) };
            dal.SaveProduct(product);
            Assert.True(dal.DeleteProduct(product.ProLocalId));
            // After deletion, GetOneProduct returns null rather than throwing.
            Assert.Null(dal.GetOneProduct(product.ProLocalId, null));
        }
    }
}
