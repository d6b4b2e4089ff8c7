/*
 * Checks that Wish products, product declarations and invoices saved through the DAL objects
 * DALFactory creates read back intact. Each test uses its own fixed shop id, and NewShop deletes
 * that shop's database directory first, so a test starts empty even after an earlier run.
 */
using System;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Wish.DAL;
using JSON.GTA.Wish.Entity;
using Xunit;

namespace Enterprise.Tests.WishDAL
{
    public class WishDALTests
    {
        private static OnlineShop NewShop(long id)
        {
            var shop = new OnlineShop { ShopId = id, ShopType = ShopType.Wish };
            var dir = shop.GetShopDBPath(true);
            if (System.IO.Directory.Exists(dir)) System.IO.Directory.Delete(dir, true);
            return shop;
        }

        [Fact]
        public void SavedProductReadsBackWithItsVariants()
        {
            var dal = DALFactory.CreateProductDAL(NewShop(85001));
            var shop = new WishShop { ShopSeqID = 3, ShopName = "w" };
            var product = new WishProduct { Shop = shop, Name = "Mug", ParentSku = "M-1", MainImage = WishProductImage.Create("http://img/1.jpg"), LocaUpdateTime = DateTime.Now };
            product.Variants = new[] { new WishProductVariants(product) { SKU = "M-1-red", Price = 4.5, Color = "red", Inventories = new(), LogisticsDetails = new LogisticsDetails() } };
            Assert.True(dal.SaveProduct(product));

            var read = dal.GetAllProduct(new[] { shop }).Single();
            Assert.Equal("Mug", read.Name);
            // The reader attaches the WishShop instance passed in, not a copy.
            Assert.Same(shop, read.Shop);
            Assert.Equal("http://img/1.jpg", read.MainImage.ImageUri);
            Assert.Equal(4.5, read.Variants.Single().Price);
            // With one product saved, the largest local id is that product's ProductSeqID.
            Assert.Equal(product.ProductSeqID, dal.GetMaxProductLocalId());
        }

        [Fact]
        public void LoadProductDeclareReturnsOnlyTheRequestedSkus()
        {
            var dal = DALFactory.CreateProductDAL(NewShop(85003));
            dal.SaveProductDeclare(new[] { new ProductDeclare { SKU = "D-85003-a", DeclarePrice = 2 }, new ProductDeclare { SKU = "D-85003-b", DeclarePrice = 3 } });

            // Only the requested SKU comes back, though two were saved.
            var read = dal.LoadProductDeclare(new System.Collections.Generic.List<string> { "D-85003-a" });
            Assert.Equal("D-85003-a", read.Single().SKU);
        }

        [Fact]
        public void SavedInvoiceReadsBackByShopAndMark()
        {
            var dal = DALFactory.CreateOrderDAL(NewShop(85002));
            var shop = new WishShop { ShopSeqID = 4 };
            var invoice = new WishInvoice { Shop = shop, OrderTime = DateTime.Today, Orders = new[] { new WishOrder { OrderID = "o1", SKU = "M-1", Quantity = 2 } } };
            dal.SaveInvoice(invoice);
            // A second invoice for the same shop with no orders and no marks, so the mark filter
            // below has something to exclude.
            dal.SaveInvoice(new WishInvoice { Shop = shop, OrderTime = DateTime.Today });
            dal.UpdateMarks(invoice.InvoiceSeqID, new MarkCollection(new[] { new MemberMark { SeqId = 7 } }));
            dal.UpdatePackage(invoice.InvoiceSeqID, AddressIsConsistentEunm.Consistent, "post", "TN1", null, 0.3, null, null, null, null, null, null);

            // Filtering by mark 7 from yesterday onward returns only the first invoice, carrying
            // the tracking number that UpdatePackage set.
            var read = dal.GetAllInvoice(new[] { shop }, new[] { new MemberMark { SeqId = 7 } }, DateTime.Today.AddDays(-1)).Single();
            Assert.Equal("TN1", read.TrackingNumber);
            Assert.Equal(7, read.Marks.Single().SeqId);
            Assert.Equal("o1", read.Orders.Single().OrderID);
            // A null mark filter excludes nothing, so both invoices come back.
            Assert.Equal(2, dal.GetAllInvoice(new[] { shop }, null, DateTime.Today.AddDays(-1)).Length);
        }
    }
}
