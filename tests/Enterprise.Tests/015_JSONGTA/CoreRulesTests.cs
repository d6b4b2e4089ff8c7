/*
 * Checks the date extension methods and the warehouse order's validation. The date helpers turn
 * Unix timestamps and text into DateTime values. WarehouseOrder reports errors through its string
 * indexer for each property, and through Error for all of them together.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JSON.GTA;
using JSON.GTA.Entity.Warehouse;
using Xunit;

namespace Enterprise.Tests.JSONGTA
{
    public class DateHelperTests
    {
        /// <summary>
        /// A long is read as milliseconds and an int as seconds, so 1714566615000L and 1714566615
        /// give the same local time. A time with whole seconds survives a round trip through
        /// seconds unchanged.
        /// </summary>
        [Fact]
        public void Timestamps_AreMillisecondsForLongAndSecondsForInt()
        {
            var time = new DateTime(2024, 5, 1, 12, 30, 15, DateTimeKind.Local);

            Assert.Equal(DateTimeOffset.FromUnixTimeMilliseconds(1714566615000).LocalDateTime, 1714566615000L.ToDateTime());
            Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(1714566615).LocalDateTime, 1714566615.ToDateTime());
            Assert.Equal(time, time.ToUnixTimeSeconds().ToDateTime());
        }

        /// <summary>
        /// Text that cannot be parsed gives null, and a null object gives the fallback passed in.
        /// </summary>
        [Fact]
        public void ToDateTime_ParsesTextAndFallsBackOnBadInput()
        {
            Assert.Equal(new DateTime(2024, 5, 1, 8, 30, 0), "2024-05-01 08:30".ToDateTime());
            Assert.Null("not a date".ToDateTime());
            Assert.Equal(DateTime.MinValue, ((object)null).ToDateTime(DateTime.MinValue));
        }
    }

    public class WarehouseOrderValidationTests
    {
        /// <summary>
        /// Built from null, empty and zero arguments, so a fresh order fails the receiver and
        /// return-address checks below.
        /// </summary>
        private static WarehouseOrder NewOrder()
        {
            return new WarehouseOrder(1, 2, null, "", "", 0, null, "USD", new List<string>());
        }

        private static DeclareProduct Declared(int count)
        {
            return new DeclareProduct { CategoryEnDesc = "shirt", CategoryCnDesc = "衬衫", ProductNum = count, ProductDeclareAmount = 5, ProductWeight = 0.2 };
        }

        /// <summary>
        /// The pickup address error depends on PickupType: door pickup asks for an address, while
        /// self send needs none.
        /// </summary>
        [Fact]
        public void ValidateIf_RequiresPickupAddressOnlyForDoorPickup()
        {
            var order = NewOrder();

            order.PickupType = PickupType.DOOR_PICKUP;
            Assert.Equal("请选择揽收地址", order["PickupAddress"]);
            order.PickupType = PickupType.SELF_SEND;
            Assert.Equal(string.Empty, order["PickupAddress"]);
        }

        [Fact]
        public void ValidateObject_ReportsTheReceiversOwnErrors()
        {
            var order = NewOrder();

            Assert.Equal("收件人信息不能为空", order["Receiver"]);
            // A full country name in place of a short code makes the receiver's own check fail,
            // and that message appears under Receiver.
            order.Receiver = new Address { Country = "中国", Postcode = "123", Phone = "555" };
            Assert.Contains("国家简称", order["Receiver"]);
            order.Receiver.Country = "CN";
            Assert.Equal(string.Empty, order["Receiver"]);
        }

        [Fact]
        public void ValidateCollection_ChecksEachDeclaredProductAndTheCount()
        {
            var order = NewOrder();

            // A single product with count 0 is enough to fail the list, while an empty list fails
            // the separate rule on the number of products.
            order.DeclareProducts = new ObservableCollection<DeclareProduct> { Declared(1), Declared(0) };
            Assert.Equal("申报数量必须在1到999之间", order["DeclareProducts"]);
            order.DeclareProducts = new ObservableCollection<DeclareProduct> { Declared(1) };
            Assert.Equal(string.Empty, order["DeclareProducts"]);
            order.DeclareProducts = new ObservableCollection<DeclareProduct>();
            Assert.Equal("产品申报信息不能超过20或者为0", order["DeclareProducts"]);
        }

        [Fact]
        public void VerifyObject_ErrorGathersEveryPropertyAndIgnoresUnknownNames()
        {
            var order = NewOrder();

            Assert.Contains("收件人信息不能为空", order.Error);
            Assert.Contains("请选择退件地址", order.Error);
            Assert.Equal(string.Empty, order["NoSuchProperty"]);
        }
    }
}
