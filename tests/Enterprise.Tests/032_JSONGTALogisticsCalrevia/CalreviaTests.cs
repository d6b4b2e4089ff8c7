/*
 * Builds a Calrevia order model from an order and checks two rules: which tax number fills Duty
 * for the order's tax kind, and the declared weight when the order gives none.
 */
using System.Collections.Generic;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.Calrevia;
using Xunit;

namespace Enterprise.Tests.Calrevia
{
    public class CalreviaTests
    {
        // The carrier class implements a WPF-typed interface (ILogistics4) and cannot load under Mono, so its
        // submit cannot run here: the order model it sends is checked.
        [Fact]
        public void Waybill_OrderModel_TakesTheTaxNumberByKind_AndAWeightWhereTheOrderHasNone()
        {
            // The order has an IOSS number and a CPF number, tax kind Others, and one product of
            // quantity 2 at 0.25 declared weight each.
            var source = new LogisticsOrder2
            {
                Number = "SO-32",
                CurrentShop = new OnlineShop { ShopId = 3232 },
                Receiver = new Receiver { Name = "Ann", Street = "1 Main St", City = "Berlin", Postcode = "10115", Tel = "030", Country = new Country2 { Code = "DE" } },
                OldLogistics = new LogisticsResult2("OLD32", "Standard"),
                AlreadyTaxedType = EUOrderType.Others,
                IossNum = "IM32",
                DutyCpf = "CPF32",
                Products = new List<LogisticsProduct2> { new LogisticsProduct2 { TradeNameEn = "cup", SkuCode = "SKU1", Quantity = 2, DeclareValue = 3, DeclareWeight = 0.25 } },
            };
            var order = new CalreviaOrder(source);
            Assert.Equal("IM32", order.Duty);
            // The model's weight is 0.2, not the products' total of 2 × 0.25 = 0.5.
            Assert.Equal(0.2, order.DeclareWeight);
            source.AlreadyTaxedType = EUOrderType.obvioustax;
            // Reset makes the model read the changed tax kind.
            order.Reset();
            // With obvioustax, neither number is used and Duty is empty.
            Assert.Equal("", order.Duty);
        }
    }
}
