/*
 * Checks ShopOrders.AwaitingShipment against orders stored through OrderDAL. Only the given shop's
 * PackDelivery orders should come back, mapped onto carrier order objects that then convert into a
 * carrier's models. Order builds a ChoiceOrder with two products; only the first has a SKU, and
 * its Variation holds two lines. The tests add shops to the shared AppContext.AssociatedShops and
 * delete the orders they stored, because the order store outlives a single test.
 */
using System.Linq;
using JSON.GTA;
using JSON.GTA.API.Contract;
using JSON.GTA.Choice.DAL.Impl;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.SyveDor;
using Xunit;
using AppContext = JSON.GTA.AppContext;

namespace Enterprise.Tests.Start
{
    public class ShopOrdersTests
    {
        static ChoiceOrder Order(OnlineShop shop, string number, OrderLocalState state)
        {
            // StoreName, TotalQuantity and TotalAmount are what the mapping is checked against, as
            // Receiver.Name, Quantity and DeclareValue.
            var order = new ChoiceOrder { CurrentShop = shop, PurchaseOrderNo = number, LocalState = state, StoreName = "Warehouse 7", TotalQuantity = 3, TotalAmount = 7.5 };
            order.OrderProducts = new[]
            {
                new ChoiceOrderProduct(shop, order) { ProductId = 11, ProductName = "Cup", Quantity = 2, PurchasePriceDec = 2.5, Barcode = "B-11",
                    ChoiceSkuProducts = new[] { new ChoiceSkuProduct { SkuCode = "K-11", Variation = "颜色:红\r\n尺码:L" } } },
                new ChoiceOrderProduct(shop, order) { ProductId = 12, ProductName = "Lid", Quantity = 1, PurchasePriceDec = 2.5, Barcode = "B-12" },
            };
            return order;
        }

        [Fact]
        public void AwaitingShipment_MapsTheShopsOrdersToPackOntoCarrierOrders()
        {
            var shop = new OnlineShop { ShopId = 124901, ShopType = ShopType.Choice };
            var other = new OnlineShop { ShopId = 124902, ShopType = ShopType.Choice };
            AppContext.AssociatedShops.Add(shop);
            AppContext.AssociatedShops.Add(other);
            // Deletes orders that an earlier run left for these two shops, so Single() below sees
            // only this run's order.
            foreach (var old in OrderDAL.Current.GetOrderList(null, new ChoiceOrderFilter()).Where(o => o.CurrentShop == shop || o.CurrentShop == other))
                OrderDAL.Current.ShiftDelete(old);
            // Of the three orders, only PO-124-1 is both this shop's and PackDelivery. The
            // WaitConfirm order and the other shop's order must be filtered out.
            OrderDAL.Current.AddOrder(Order(shop, "PO-124-1", OrderLocalState.PackDelivery));
            OrderDAL.Current.AddOrder(Order(shop, "PO-124-2", OrderLocalState.WaitConfirm));
            OrderDAL.Current.AddOrder(Order(other, "PO-124-3", OrderLocalState.PackDelivery));

            var order = ShopOrders.AwaitingShipment(shop).Single();

            Assert.Equal("PO-124-1", order.Number);
            Assert.Same(shop, order.CurrentShop);
            Assert.Equal("Warehouse 7", order.Receiver.Name);
            // Each product's SkuCode comes from its Barcode, not from the SKU's K-11.
            Assert.Equal(new[] { "B-11", "B-12" }, order.Products.Select(p => p.SkuCode).ToArray());
            Assert.Equal(3, order.Quantity);
            Assert.Equal(7.5, order.DeclareValue);
            // A shop of another type with no stored orders gives an empty list.
            Assert.Empty(ShopOrders.AwaitingShipment(new OnlineShop { ShopId = 124903, ShopType = ShopType.Jumia }));
        }

        [Fact]
        public void AwaitingShipment_AChoiceOrder_GoesThroughTheCarriersOrderModels_WithEmptyTextWhereItHoldsNone()
        {
            var shop = new OnlineShop { ShopId = 124904, ShopType = ShopType.Choice };
            AppContext.AssociatedShops.Add(shop);
            OrderDAL.Current.AddOrder(Order(shop, "PO-124-4", OrderLocalState.PackDelivery));
            var order = ShopOrders.AwaitingShipment(shop).Single();
            // The stored order is removed before the conversions, so they run on the mapped object
            // alone.
            foreach (var made in OrderDAL.Current.GetOrderList(null, new ChoiceOrderFilter()).Where(o => o.CurrentShop == shop))
                OrderDAL.Current.ShiftDelete(made);
            AppContext.AssociatedShops.Remove(shop);

            var niumen = order.ConverterToNiumenLDO(LogisticsCompany.KuaYue, "无分区");
            var first = new JSON.GTA.Logistics.HualeiSystem.OrderProduct(order.Products[0]);
            var second = new JSON.GTA.Logistics.HualeiSystem.OrderProduct(order.Products[1]);

            Assert.Equal("PO-124-4", niumen.Number);
            // The order holds no phone number, so Tel is empty text, not null.
            Assert.Equal("", niumen.Tel);
            // The two Variation lines are joined with " / " and the barcode is appended after a
            // space. The product without a SKU has an empty variation, hence the leading space.
            Assert.Equal("颜色:红 / 尺码:L B-11", first.ProductMessage);
            Assert.Equal(" B-12", second.ProductMessage);
        }
    }
}
