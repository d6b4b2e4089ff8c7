using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Logistics;
using JSON.GTA.Wish.Entity;

namespace JSON.GTA
{
    /// <summary>
    /// The orders of a shop that await shipment, read by its platform's order DAL and mapped onto
    /// LogisticsOrder2, as the Logistics window hands them to a carrier plug-in's CreateOrders.
    /// One line a platform whose order DAL is in the build.
    /// </summary>
    public static class ShopOrders
    {
        public static readonly Dictionary<ShopType, Func<OnlineShop, IEnumerable<LogisticsOrder2>>> Table = new Dictionary<ShopType, Func<OnlineShop, IEnumerable<LogisticsOrder2>>>
        {
            { ShopType.Wish, Wish },
            { ShopType.Choice, Choice },
        };

        /// <summary>
        /// The shop's orders awaiting shipment; none for a platform without an order DAL in the build.
        /// </summary>
        public static ReadOnlyCollection<LogisticsOrder2> AwaitingShipment(OnlineShop shop)
        {
            Func<OnlineShop, IEnumerable<LogisticsOrder2>> read;
            return new ReadOnlyCollection<LogisticsOrder2>(shop != null && Table.TryGetValue(shop.ShopType, out read) ? read(shop).ToList() : new List<LogisticsOrder2>());
        }

        /// <summary>
        /// Wish invoices of the signed-in member's Wish shops filed under "awaiting shipment"; the DAL keeps no
        /// delivery address, so the receiver is left for the carrier window to fill.
        /// </summary>
        private static IEnumerable<LogisticsOrder2> Wish(OnlineShop shop)
        {
            var wishShops = JSON.GTA.Wish.DAL.DALFactory.CreateShopDAL(shop).GetShop(AppContext.OnlineAccount?.Id ?? 0);
            return JSON.GTA.Wish.DAL.DALFactory.CreateOrderDAL(shop).GetAllInvoice(wishShops, null, DateTime.MinValue)
                .Where(i => i.LocalState == WishOrderLocalStatus.WaitSend)
                .Select(i => Order(shop, i.Orders.Select(o => o.OrderID).FirstOrDefault() ?? i.InvoiceSeqID.ToString(), new Receiver { Country = new Country2() },
                    i.Orders.Select(o => new LogisticsProduct2 { OrderId = o.OrderID, SkuCode = o.SKU, Title = o.ProductName, Quantity = o.Quantity, UnitPrice = o.Price, DeclareValue = o.Price }),
                    new LogisticsResult2(i.TrackingNumber, i.ShippingProvider), i.Weight));
        }

        /// <summary>
        /// Choice purchase orders of the shop to pack and deliver, addressed to the warehouse they go to.
        /// </summary>
        private static IEnumerable<LogisticsOrder2> Choice(OnlineShop shop)
        {
            return JSON.GTA.Choice.DAL.Impl.OrderDAL.Current.GetOrderList(null, new ChoiceOrderFilter())
                .Where(o => o.CurrentShop?.ShopId == shop.ShopId && o.LocalState == OrderLocalState.PackDelivery)
                .Select(o => Order(shop, o.PurchaseOrderNo, new Receiver { Name = o.StoreName, CompanyName = o.StoreName, Country = new Country2() },
                    (o.OrderProducts ?? new ChoiceOrderProduct[0]).Select(p => new LogisticsProduct2 { OrderId = o.PurchaseOrderNo, ProductId = p.ProductId.ToString(), SkuCode = p.Barcode, SkuProperties = p.SelectChoiceSkuProduct?.Variation1, Title = p.ProductName, ImageUri = p.ImageUrl, Quantity = p.Quantity, UnitPrice = p.PurchasePriceDec, DeclareValue = p.PurchasePriceDec }),
                    new LogisticsResult2(null, null), 0));
        }

        /// <summary>
        /// The carrier order; the receiver's name, street, country code and phones and the SKUs' properties and
        /// URLs are empty text where the order holds none.
        /// </summary>
        private static LogisticsOrder2 Order(OnlineShop shop, string number, Receiver receiver, IEnumerable<LogisticsProduct2> products, LogisticsResult2 old, double weight)
        {
            var list = products.ToList();
            receiver.Mobile = receiver.Mobile ?? string.Empty;
            receiver.Tel = receiver.Tel ?? string.Empty;
            receiver.Name = receiver.Name ?? string.Empty;
            receiver.Street = receiver.Street ?? string.Empty;
            receiver.Country.Code = receiver.Country.Code ?? string.Empty;
            list.ForEach(p => { p.SkuProperties = p.SkuProperties ?? string.Empty; p.ProductUrl = p.ProductUrl ?? string.Empty; });
            return new LogisticsOrder2
            {
                Number = number,
                CurrentShop = shop,
                Receiver = receiver,
                Products = list,
                OldLogistics = old,
                Quantity = list.Sum(p => p.Quantity),
                DeclareValue = list.Sum(p => p.UnitPrice * p.Quantity),
                DeclareWeight = weight,
            };
        }
    }
}
