/*
 * Checks the JSON that the Hualei helper builds for an order, with Helper.Company set to ANJUN so
 * that the account saved for that company is read. The same order is built twice, differing only
 * in AlreadyTaxedType, to show which tax number and tax type go out. Helper.Company is static and
 * is set before the account is saved and the requests are built.
 */
using System.Collections.Generic;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.HualeiSystem;
using JSON.GTA.LogisticsNew.Model;
using LogisticsCompany = JSON.GTA.Logistics.LogisticsCompany;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.HualeiSystem
{
    // The carrier class itself implements a WPF-typed interface and cannot load under Mono, so the
    // order request is built through the helper it calls, with the company it sets.
    public class HualeiRequestTests
    {
        /// <summary>
        /// Builds an order whose only variable is the tax kind. Products is empty, and the weight
        /// that goes out is 0.5, the order's own DeclareWeight.
        /// </summary>
        static LogisticsOrder2 Order(EUOrderType taxed) => new LogisticsOrder2
        {
            Number = "O-42",
            CurrentShop = new OnlineShop { ShopId = 4242 },
            OldLogistics = new LogisticsResult2("EP-1", null),
            Receiver = new Receiver { Name = "Ann", Street = "1 Main St", City = "Berlin", Country = new Country2 { Code = "DE" } },
            Products = new List<LogisticsProduct2>(),
            ThirdChannel = new ThirdChannel { ChannelCode = "DHL-EU", ChannelName = "DHL EU" },
            DeclareWeight = 0.5,
            IossNum = "IM0001",
            AlreadyTaxedType = taxed,
        };

        [Fact]
        public void GetRequestString_SendsLoginChannelAndTheTaxNumberTheOrderKindNames()
        {
            Helper.Company = LogisticsCompany.ANJUN;
            // The saved values are, by position, user id, customer id and token. The request sends
            // the second as customer_id and the first as customer_userid.
            LogisticsClientHelper.Save(LogisticsCompany.ANJUN, new[] { "user-1", "cust-1", "token-1" });

            var ioss = JObject.Parse(Helper.GetRequestString(new HualeiSystemOrder(Order(EUOrderType.IOSS), ShopType.Lazada)));
            // For OTHER the IossNum IM0001 is not sent: shipper_taxno is empty, while
            // shipper_taxnotype still names the kind.
            var other = JObject.Parse(Helper.GetRequestString(new HualeiSystemOrder(Order(EUOrderType.OTHER), ShopType.Lazada)));

            Assert.Equal("cust-1", (string)ioss["customer_id"]);
            Assert.Equal("user-1", (string)ioss["customer_userid"]);
            Assert.Equal("DHL-EU", (string)ioss["product_id"]);
            Assert.Equal("DE", (string)ioss["country"]);
            Assert.Equal(0.5, (double)ioss["weight"]);
            Assert.Equal("IM0001", (string)ioss["shipper_taxno"]);
            Assert.Equal("IOSS", (string)ioss["shipper_taxnotype"]);
            Assert.Equal("", (string)other["shipper_taxno"]);
            Assert.Equal("OTHER", (string)other["shipper_taxnotype"]);
        }
    }
}
