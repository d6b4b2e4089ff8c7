/*
 * Drives the order helper and the carrier against a local server on port 18050. It checks the
 * Authorization header on each request, the JSON parcel sent on submit, and the parcel lookup used
 * for tracking. The submit test shows how weight and declared value are totalled from product
 * lines, and how the answer is written onto the source's NewLogistics. The tracking test looks up
 * the parcel by the same package number that submit stores as PostAccountId.
 */
using System.Collections.Generic;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.OneWorld;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.OneWorld
{
    // The carrier's service at OneWorld:Host and its order address OneWorld:SubmitUri (port 18050).
    public class OneWorldTests
    {
        static OneWorldTests()
        {
            // The two saved values, customer and token, reappear in the Authorization header
            // checked by AssertSigned.
            LogisticsClientHelper.Save(LogisticsCompany.OneWorld, new[] { "cust-50", "token-50" });
        }

        static void AssertSigned(LocalServer.Request request)
        {
            // Only the prefix is compared: the scheme, then customer and token separated by
            // semicolons. Anything after the last semicolon is left unchecked.
            Assert.StartsWith("Hc-OweDeveloper cust-50;token-50;", request.Headers["Authorization"]);
        }

        [Fact]
        public void WaybillRequest_FromAnOrder_CarriesWarehouseChannelReceiverTaxAndGoods_AndReadsTheNumber()
        {
            var source = new LogisticsOrder2
            {
                Number = "SO-50",
                CurrentShop = new OnlineShop { ShopId = 5050 },
                Receiver = new Receiver { Name = "Ann", Street1 = "1 Main St", City = "Berlin", Postcode = "10115", Tel = "030", Mobile = "0170", Country = new Country2 { Code = "DE", NameEN = "Germany" } },
                OldLogistics = new LogisticsResult2("", "Standard"),
                IossNum = "IM276",
                AlreadyTaxedType = EUOrderType.第二种,
                Products = new List<LogisticsProduct2> { new LogisticsProduct2 { TradeNameEn = "cup", SkuCode = "SKU1", Quantity = 2, DeclareValue = 3, DeclareWeight = 0.25 } },
            };
            // Warehouse and channel are set on the order object. Their Value fields, SZ and
            // DE-STD, are expected as WarehouseCode and ShippingMethodCode.
            var order = new OneWorldOrder(source)
            {
                Warehouse = new MyTypes { Name = "深圳仓", Value = "SZ" },
                Channel = new MyTypes { Name = "德国专线", Value = "DE-STD" }
            };
            using (var server = new LocalServer(18050, "{\"Succeeded\":true,\"Data\":{\"TrackingNumber\":\"OW50DE\",\"ProcessCode\":\"Success\"}}"))
            {
                Assert.True(Helper.Submit(order));

                var request = server.Received();
                AssertSigned(request);
                Assert.Equal("POST /api/parcels", request.Method + " " + request.Path);
                var body = JObject.Parse(request.Body);
                Assert.Equal("SO-50", (string)body["PackageNumber"]);
                Assert.Equal("SZ", (string)body["WarehouseCode"]);
                Assert.Equal("DE-STD", (string)body["ShippingMethodCode"]);
                Assert.Equal("DE", (string)body["ParcelShipper"]["CountryCode"]);
                // Phone joins Tel and Mobile with a slash, so 030 and 0170 give 030/0170.
                Assert.Equal("030/0170", (string)body["ParcelShipper"]["Phone"]);
                // Weight and declared value are per-unit figures times quantity: 2 × 0.25 = 0.5
                // and 2 × 3 = 6.0.
                Assert.Equal(0.5, (double)body["Weight"], 6);
                Assert.Equal(6.0, (double)body["TotalDeclareValue"]["Amount"], 6);
                // IossNum is carried as Number in the first ParcelShipperTaxation entry.
                Assert.Equal("IM276", (string)body["ParcelShipperTaxations"]["ParcelShipperTaxation"][0]["Number"]);
                Assert.Equal("OW50DE", source.NewLogistics.TrackingNumber);
                // PostAccountId receives the package number, which the tracking test below sends
                // in its path.
                Assert.Equal("SO-50", source.NewLogistics.PostAccountId);
            }
        }

        [Fact]
        public void QueryLogisticsInfo_AsksForTheParcel_AndReadsTheFinalNumber()
        {
            using (var server = new LocalServer(18050, "{\"Succeeded\":true,\"Data\":{\"FinalTrackingNumber\":\"DE123\",\"TrackingNoProcessResult\":{\"Code\":\"Success\"}}}"))
            {
                // PostAccountId SO-50 becomes the last path segment. The reply's
                // FinalTrackingNumber becomes the result's tracking number.
                var result = new OneWorldLogistics().QueryLogisticsInfo(new LogisticsPackage { PostAccountId = "SO-50" }, ShopType.Lazada);

                var request = server.Received();
                AssertSigned(request);
                Assert.Equal("GET /api/parcels/SO-50", request.Method + " " + request.Path);
                Assert.Equal("DE123", result.TrackingNumber);
            }
        }
    }
}
