/*
 * Exercises the shop data layer against SQLite files on disk. Each test builds orders, products,
 * buyer groups or categories for its own shop, saves them through the shared data-layer objects
 * (the `Current` instances of MSOrderDAL and ArchiveDAL, BuyerGroupDAL, and the DALs from
 * DALFactory), then reads them back and checks what was stored. NewOrder builds a complete
 * one-package order, and Read fetches it again, so most tests are a save followed by a Read.
 * Because the DAL instances outlive each test, Dispose must let go of their connections before the
 * shop's folders and the year's archive files can be deleted.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using JSON.GTA.Ali.DAL;
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using Xunit;

namespace Enterprise.Tests.AliDal
{
    // The test's own AliExpress shop, whose folder and databases the data layer makes; the folder is removed after.
    public class AliDalTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so each test gets a separate
        /// ShopIds.Next() id and therefore separate folders and databases.
        /// </summary>
        private readonly OnlineShop _shop = new OnlineShop { ShopId = ShopIds.Next(), ShopType = ShopType.ALiExpress, Nickname = "test shop" };

        /// <summary>
        /// The order of steps matters. Pooled SQLite connections and the connection cached by
        /// MSOrderDAL keep the database files open. While they are open, Directory.Delete can fail,
        /// so both are released before any folder is removed.
        /// </summary>
        public void Dispose()
        {
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            MSOrderDAL.Current.DisposeConnection();
            if (Directory.Exists(_shop.GetShopDBPath(true)))
                Directory.Delete(_shop.GetShopDBPath(true), true);
            if (Directory.Exists(_shop.PlatformPath))
                Directory.Delete(_shop.PlatformPath, true);
            // This removes every archive file registered for the year the tests archive into, not
            // only this shop's, because the archive tests write there.
            foreach (var archive in ArchiveDAL.Current.GetAllArchiveTable().Where(t => t.Year == 2019))
                File.Delete(archive.FilePath);
        }

        /// <summary>
        /// Builds an order with fixed dates, amount and country, and a buyer whose LoginId is
        /// "buyer" plus the order id. Every product id becomes one AliOrderProduct, and all of
        /// those products go into a single package coded "P" plus the order id. With no product
        /// ids, the order has no products and an empty package, which is how the merge test uses
        /// NewOrder(0).
        /// </summary>
        private AliOrder NewOrder(long orderId, params long[] productIds)
        {
            var order = new AliOrder(_shop)
            {
                OrderID = orderId, OrderBeginDate = new DateTime(2019, 3, 5), OrderPayTime = new DateTime(2019, 3, 6), PayAmount = 20, CurrencyCode = "USD", CountryCode = "US",
                BuyerInfo = new BuyerPersonInfo(_shop) { LoginId = "buyer" + orderId, FirstName = "Ann", LastName = "Lee" }
            };
            // ToArray fixes the products once, so the package below refers to these same product
            // objects and not to a fresh projection.
            order.OrderProducts = productIds.Select(p => new AliOrderProduct(_shop, order, 5, 10, 2, "http://img/" + p + ".jpg", false)
            {
                OrderID = orderId, ProductID = p, StoreCode = "S" + p, ProductName = "Mug " + p, SKU = "[]"
            }).ToArray();
            var packet = new OrderPacketInfo(order) { PackageCode = "P" + orderId };
            packet.PacketOrderProductList = order.OrderProducts.Select(p => new PacketOrderProduct(_shop, packet, p, 2)).ToArray();
            order.OrderPacketInfoList = new[] { packet };
            return order;
        }

        private AliOrder Read(long orderId)
        {
            // Empty member-mark and logistics-way arrays make the read return the plain stored
            // order.
            return MSOrderDAL.Current.GetOrder(_shop, new MemberMark[0], new MemberAliLogisticsWay[0], orderId);
        }

        [Fact]
        public void An_order_saved_reads_back_with_its_products_package_and_buyer()
        {
            // Order 8001 with products 11 and 12 should come back with both products, one package
            // "P8001" holding two lines, the buyer's first name and a pay amount of 20.
            Assert.True(MSOrderDAL.Current.AddOrder(_shop, NewOrder(8001, 11, 12)));

            var read = Read(8001);
            Assert.Equal(new long[] { 11, 12 }, read.OrderProducts.Select(p => p.ProductID).OrderBy(p => p));
            Assert.Equal("P8001", read.OrderPacketInfoList.Single().PackageCode);
            Assert.Equal(2, read.OrderPacketInfoList.Single().PacketOrderProductList.Length);
            Assert.Equal("Ann", read.BuyerInfo.FirstName);
            Assert.Equal(20, read.PayAmount);
            Assert.True(MSOrderDAL.Current.Exist(_shop, 8001));
        }

        [Fact]
        public void Two_threads_asking_at_once_for_a_shops_connection_get_the_same_one()
        {
            // Saving an order first puts the shop's data in place before the race begins.
            MSOrderDAL.Current.AddOrder(_shop, NewOrder(8007, 71));
            // A race may not show itself in a single attempt, so the check is repeated 20 times.
            // Each round drops the cached connection first, so both tasks find none and must
            // create or share one.
            for (int round = 0; round < 20; round++)
            {
                MSOrderDAL.Current.DisposeConnection();
                // The barrier releases both tasks together, which makes their CreateConnection
                // calls overlap.
                var start = new System.Threading.Barrier(2);
                var asks = Enumerable.Range(0, 2).Select(i => System.Threading.Tasks.Task.Run(() => { start.SignalAndWait(); return MSOrderDAL.Current.CreateConnection(_shop); })).ToArray();

                System.Threading.Tasks.Task.WaitAll(asks);
                // Assert.Same compares references: both callers must receive the very same
                // connection object, not two equal ones.
                Assert.Same(asks[0].Result, asks[1].Result);
            }
        }

        [Fact]
        public void A_package_split_moves_its_product_to_a_new_package()
        {
            MSOrderDAL.Current.AddOrder(_shop, NewOrder(8002, 21, 22));
            var order = Read(8002);
            var from = order.OrderPacketInfoList.Single();
            // The product is removed from the old package by reference and then placed alone in
            // the new package, so after the split each product sits in exactly one package.
            var moved = from.PacketOrderProductList.Single(p => p.ProductID == 22);
            var to = new OrderPacketInfo(order) { PackageCode = "P8002-2", ShipOrder = order };
            to.PacketOrderProductList = new[] { moved };
            from.PacketOrderProductList = from.PacketOrderProductList.Where(p => p != moved).ToArray();

            Assert.True(MSOrderDAL.Current.SplitPacket(_shop, from, to));

            // Ordering by code puts "P8002" before "P8002-2", so index 0 is the original package,
            // left with product 21, and index 1 is the new one, holding 22.
            var packets = Read(8002).OrderPacketInfoList.OrderBy(p => p.PackageCode).ToArray();
            Assert.Equal(new[] { "P8002", "P8002-2" }, packets.Select(p => p.PackageCode));
            Assert.Equal(new long[] { 21 }, packets[0].PacketOrderProductList.Select(p => p.ProductID));
            Assert.Equal(new long[] { 22 }, packets[1].PacketOrderProductList.Select(p => p.ProductID));
        }

        [Fact]
        public void Orders_merged_read_back_as_one_order_holding_both()
        {
            MSOrderDAL.Current.AddOrder(_shop, NewOrder(8003, 31));
            MSOrderDAL.Current.AddOrder(_shop, NewOrder(8004, 41));
            var children = new[] { Read(8003), Read(8004) };
            // The merged order starts from NewOrder(0), an order with id 0 and no products of its
            // own. Its single package "M1" is filled with the children's products (31 from 8003,
            // 41 from 8004).
            var merged = NewOrder(0);
            merged.MergeFlag = true;
            merged.ChildOrders = children;
            merged.ChildOrderIds = children.Select(c => c.OrderID).ToArray();
            var packet = new OrderPacketInfo(merged) { PackageCode = "M1" };
            packet.PacketOrderProductList = children.SelectMany(c => c.OrderProducts).Select(p => new PacketOrderProduct(_shop, packet, p, 2)).ToArray();
            merged.OrderPacketInfoList = new[] { packet };

            Assert.True(MSOrderDAL.Current.UpdateOrderForMerger(_shop, merged, children));

            // Reading a child order (8004) and following OwnOrder must reach the stored merged
            // order, with both children, both products and the "M1" package.
            var read = Read(8004).OwnOrder;
            Assert.True(read.MergeFlag);
            Assert.Equal(new long[] { 8003, 8004 }, read.ChildOrders.Select(c => c.OrderID).OrderBy(i => i));
            Assert.Equal(new long[] { 31, 41 }, read.OrderProducts.Select(p => p.ProductID).OrderBy(i => i));
            Assert.Equal("M1", read.OrderPacketInfoList.Single().PackageCode);
        }

        [Fact]
        public void An_order_archived_is_found_in_its_year()
        {
            var order = NewOrder(8005, 51);
            // Archiving takes an AliOrderTemp, so the order's fields, buyer and packages are
            // copied over together with the shop id.
            var temp = new AliOrderTemp
            {
                OrderID = order.OrderID, OrderBeginDate = order.OrderBeginDate, OrderPayTime = order.OrderPayTime, PayAmount = order.PayAmount, CurrencyCode = "USD", CountryCode = "US",
                BuyerInfo = order.BuyerInfo, OrderPackage = order.OrderPacketInfoList, ShopId = _shop.ShopId
            };
            Assert.True(ArchiveDAL.Current.SaveOrder(temp, _shop));

            int total;
            var found = ArchiveDAL.Current.QueryArchiveOrders(new AliOrderArchiveSeach { Year = 2019, ShopIds = new[] { _shop.ShopId } }, 0, 10, out total);
            Assert.Equal(8005, found.Single().OrderId);
            // BuyerName is expected to be the buyer's first and last names joined by a space.
            Assert.Equal("Ann Lee", found.Single().BuyerName);
            Assert.Equal(8005, ArchiveDAL.Current.GetOrderById(2019, (int)_shop.ShopId, 8005).OrderID);
            // Archiving one order should register exactly two archive tables for the year, Order
            // and OrderArchiveRecord, compared after sorting by enum value.
            Assert.Equal(new[] { ArchiveDbType.Order, ArchiveDbType.OrderArchiveRecord },
                ArchiveDAL.Current.GetAllArchiveTable().Where(t => t.Year == 2019).Select(t => t.DbType).OrderBy(t => t).ToArray());
        }

        [Fact]
        public void A_new_package_keeps_its_receipt_flag_and_tracking_expiry()
        {
            var order = NewOrder(8007, 71);
            // Both fields are set on a package that has not been saved yet, so AddOrder's insert
            // must write them; an update path is not involved.
            order.OrderPacketInfoList[0].IsReceipt = true;
            order.OrderPacketInfoList[0].TrackingExpirationTime = new DateTime(2019, 4, 1);
            Assert.True(MSOrderDAL.Current.AddOrder(_shop, order));

            var packet = Read(8007).OrderPacketInfoList.Single();
            Assert.True(packet.IsReceipt);
            Assert.Equal(new DateTime(2019, 4, 1), packet.TrackingExpirationTime);
        }

        [Fact]
        public void An_archive_search_by_order_id_keeps_the_other_filters()
        {
            var order = NewOrder(8008, 81);
            var temp = new AliOrderTemp
            {
                OrderID = order.OrderID, OrderBeginDate = order.OrderBeginDate, OrderPayTime = order.OrderPayTime, PayAmount = order.PayAmount, CurrencyCode = "USD", CountryCode = "US",
                BuyerInfo = order.BuyerInfo, OrderPackage = order.OrderPacketInfoList, ShopId = _shop.ShopId
            };
            Assert.True(ArchiveDAL.Current.SaveOrder(temp, _shop));

            int total;
            // Both searches carry the same order id and differ only in country. US must match and
            // GB must find nothing, so the id filter narrows the search without replacing the
            // country filter.
            Assert.Single(ArchiveDAL.Current.QueryArchiveOrders(new AliOrderArchiveSeach { Year = 2019, OrderIds = new long[] { 8008 }, CountryCode = "US" }, 0, 10, out total));
            Assert.Empty(ArchiveDAL.Current.QueryArchiveOrders(new AliOrderArchiveSeach { Year = 2019, OrderIds = new long[] { 8008 }, CountryCode = "GB" }, 0, 10, out total));
        }

        [Fact]
        public void Only_products_in_the_loaded_state_are_listed_as_loaded()
        {
            var dal = DALFactory.EnsureInstance.CreateProductDAL(_shop);
            // Ids start after GetMaxProductLocalId so that they do not collide with products
            // already stored for the shop. The second product is in the 新建 state, and only the 载入
            // one may be listed.
            var loaded = new AliProduct { ID = dal.GetMaxProductLocalId() + 1, Subject = "Loaded mug", CategoryId = 66, LocalState = LocalState.载入 };
            Assert.True(dal.Save(loaded));
            Assert.True(dal.Save(new AliProduct { ID = loaded.ID + 1, Subject = "New mug", CategoryId = 66, LocalState = LocalState.新建 }));

            Assert.Equal(new[] { "Loaded mug" }, dal.SelectLoadStateProduct(new MemberMark[0]).Select(p => p.Subject));
        }

        [Fact]
        public void A_buyer_group_holding_buyers_is_kept_with_the_code_message()
        {
            MSOrderDAL.Current.AddOrder(_shop, NewOrder(8006, 61));
            var groups = BuyerGroupDAL.CreateInstance(_shop);
            var group = new AliBuyerGroup();
            // Save assigns the group's GroupId, which SetBuyerGroup then uses to link the buyer
            // whose LoginId is "buyer8006" from NewOrder.
            groups.Save(group, "VIP", null);
            Assert.True(MSOrderDAL.Current.SetBuyerGroup(_shop, "buyer8006", group.GroupId));

            // Deleting a group that still holds a buyer must throw this exact message and leave
            // the group in place, so the buyer still reads back as "VIP".
            var error = Assert.Throws<Exception>(() => groups.Delete(group));
            Assert.Equal("当前有分组数据时，请手动将分组数据删除后操作类目！！", error.Message);
            Assert.Equal("VIP", Read(8006).BuyerInfo.Group.GroupName);
        }

        [Fact]
        public void A_product_saved_reads_back_with_its_skus_and_properties()
        {
            var dal = DALFactory.EnsureInstance.CreateProductDAL(_shop);
            // Each SKU price refers to one of these two property objects, so the read must keep
            // each price linked to its own property value.
            var color = new AliProductSkuProperty(Guid.NewGuid(), 14, 29) { CustomAttrValue = "Red" };
            var size = new AliProductSkuProperty(Guid.NewGuid(), 5, 100) { CustomAttrValue = "L" };
            var product = new AliProduct
            {
                ID = dal.GetMaxProductLocalId() + 1, Subject = "Glass mug", CategoryId = 66, LocalState = LocalState.新建,
                PropertyList = new ReadOnlyCollection<AliProductProperty>(new[] { new AliProductProperty(2, "Glass") }),
                SkuPropertyList = new ReadOnlyCollection<AliProductSkuProperty>(new[] { color, size }),
                SkuPriceList = new ReadOnlyCollection<AliProductSkuPrice>(new[]
                {
                    new AliProductSkuPrice(new[] { color }) { SkuPrice = 12.5, SkuCode = "R", IpmSkuStock = 3 },
                    new AliProductSkuPrice(new[] { size }) { SkuPrice = 8, SkuCode = "L", IpmSkuStock = 4 },
                })
            };

            Assert.True(dal.Save(product));

            var read = dal.GetProductList(false, new[] { product.ID }, null, new MemberMark[0]).Single();
            Assert.Equal("Glass mug", read.Subject);
            Assert.Equal("Glass", read.PropertyList.Single().AttrValue);
            Assert.Equal(new[] { "L", "R" }, read.SkuPriceList.Select(s => s.SkuCode).OrderBy(c => c));
            Assert.Equal(12.5, read.SkuPriceList.Single(s => s.SkuCode == "R").SkuPrice);
            Assert.Equal("Red", read.SkuPriceList.Single(s => s.SkuCode == "R").SkuPropertyList.Single().CustomAttrValue);
            // The product-level SkuCode is expected to be the SKU codes joined by ";" in the order
            // they were saved: "R" then "L".
            Assert.Equal("R;L", read.SkuCode);
        }

        [Fact]
        public void A_category_tree_saved_is_searched_by_its_leaves_and_paths()
        {
            var dal = DALFactory.EnsureInstance.CreateProductCategoryDAL(_shop);
            var leaf = new AliProductCategory { ID = 3, ParentCategoryId = 2, Level = 3, Isleaf = true, Names = new Dictionary<string, string> { { "en", "Mugs" }, { "zh", "杯子" } } };
            var middle = new AliProductCategory { ID = 2, ParentCategoryId = 1, Level = 2, Names = new Dictionary<string, string> { { "en", "Kitchen" } }, ChildCategories = new[] { leaf } };
            var root = new AliProductCategory { ID = 1, Level = 1, Names = new Dictionary<string, string> { { "en", "Home" } }, ChildCategories = new[] { middle } };

            // Only the root is passed in, so the nested ChildCategories must be saved too for the
            // count to be 3.
            dal.SaveCategoryList(new[] { root });

            Assert.Equal(3, dal.GetCategoryCount());
            Assert.Equal("Mugs", dal.GetLeafCategoryListByIds(3).Single().EnName);
            // Id 2 has Isleaf unset, so a search for leaves by that id finds nothing.
            // GetInitialCategoryID(3) walks up from the leaf through 2 to the root, 1.
            Assert.Empty(dal.GetLeafCategoryListByIds(2));
            Assert.Equal(1, dal.GetInitialCategoryID(3));
        }
    }
}
