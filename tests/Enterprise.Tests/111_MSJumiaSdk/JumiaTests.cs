/*
 * Checks the Jumia clients against a LocalServer on port 18111 whose handlers return a status code
 * and a JSON body. Each request is signed as an HMAC-SHA256 of the raw query text before
 * "&Signature=", keyed by the API key and written as lower-case hex. SignedPart cuts that text
 * from the received URL and Hmac recomputes it. The product test serves two replies in turn,
 * because ProductCreate must post the XML feed and then ask FeedStatus with the returned
 * RequestId.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using MS.Cdiscount.Sdk.Enum;
using MS.Jumia.Api;
using MS.Jumia.Sdk;
using MS.Jumia.Sdk.Api;
using MS.Jumia.Sdk.Request;
using System.Collections.Generic;
using System.Xml.Linq;
using Xunit;

namespace Enterprise.Tests.Jumia
{
    /// <summary>
    /// The Jumia client against a local server (appSettings Jumia:Host points at port 18111).
    /// </summary>
    public class JumiaTests
    {
        private const int Port = 18111;

        private static string Hmac(string key, string text)
        {
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
            {
                // BitConverter gives dash-separated upper-case pairs such as "AB-CD", which become
                // "abcd" here.
                return BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLowerInvariant();
            }
        }

        [Fact]
        public void GetAuthor_SendsASignedSortedQueryAndAcceptsASuccessBody()
        {
            using (var server = new LocalServer(Port, r => (200, "{\"SuccessResponse\":{\"Head\":{},\"Body\":{\"ShipmentProviders\":{\"ShipmentProvider\":[{\"Name\":\"DHL\"}]}}}}")))
            {
                var res = new OrderShip("seller@x.example", "key1", CountryCodeEnum.ng).GetAuthor();

                var req = server.Requests.Single();
                Assert.Equal("GET", req.Method);
                Assert.Equal(("GetShipmentProviders", "JSON", "seller@x.example", "1.0"), (req.Query["Action"], req.Query["Format"], req.Query["UserID"], req.Query["Version"]));
                var signed = SignedPart(req);
                // Action, Format and Timestamp lead in that order, which fits parameters sorted by
                // name before signing; UserID and Version follow after Timestamp.
                Assert.StartsWith("Action=GetShipmentProviders&Format=JSON&Timestamp=", signed);
                Assert.Equal(Hmac("key1", signed), req.Query["Signature"]);
                Assert.True(res.Success);
            }
        }

        [Fact]
        public void SetStatusToReadyToShip_SendsTheItemsAndReadsThePurchaseOrders()
        {
            using (var server = new LocalServer(Port, r => (200, "{\"SuccessResponse\":{\"Body\":{\"OrderItems\":[{\"PurchaseOrderId\":7,\"PurchaseOrderNumber\":\"PO7\"}]}}}")))
            {
                var res = new OrderShip("u", "key1", CountryCodeEnum.ke).SetStatusToReadyToShip(new ReadyToShipRequest
                {
                    OrderItemIds = new[] { 1, 2 }, DeliveryType = DeliveryType.dropship, ShippingProvider = "DHL Express", TrackingNumber = "T1"
                });

                var req = server.Requests.Single();
                Assert.Equal("SetStatusToReadyToShip", req.Query["Action"]);
                // Model values are encoded twice (the filter and base-name exceptions aside).
                Assert.Equal(("%5B1%2C2%5D", "dropship", "DHL%20Express", "T1"), (req.Query["OrderItemIds"], req.Query["DeliveryType"], req.Query["ShippingProvider"], req.Query["TrackingNumber"]));
                // SerialNumber was left unset, so the parameter is not sent at all.
                Assert.Null(req.Query["SerialNumber"]);
                Assert.Equal("PO7", res.SuccessResponse.Body.OrderItems.Single().PurchaseOrderNumber);
            }
        }

        [Fact]
        public void GetAuthor_ErrorBodyGivesFailureWithCodeAndDecodedMessage()
        {
            // A 400 status with an ErrorResponse body; the message is URL-encoded, with + standing
            // for a space.
            using (var server = new LocalServer(Port, r => (400, "{\"ErrorResponse\":{\"Head\":{\"ErrorCode\":\"9\",\"ErrorMessage\":\"E009%3A+Access+Denied\"}}}")))
            {
                var res = new OrderShip("u", "bad", CountryCodeEnum.ma).GetAuthor();

                Assert.False(res.Success);
                // The message must come back decoded: %3A becomes a colon and each + a space.
                Assert.Equal(("9", "E009: Access Denied"), (res.ErrorCode, res.ErrorMsg));
            }
        }

        private static string SignedPart(LocalServer.Request req)
        {
            // Takes the text after the first '?' and up to "&Signature=", so Signature must follow
            // at least one other parameter for the cut to work.
            var query = req.RawUrl.Substring(req.RawUrl.IndexOf('?') + 1);
            return query.Substring(0, query.IndexOf("&Signature="));
        }

        [Fact]
        public void ProductCreate_PostsTheXmlPayloadThenReadsTheFeedStatus()
        {
            // Replies are served in turn: the first answers the create post with a RequestId, and
            // the second answers the status query.
            using (var server = LocalServer.InTurn(Port,
                "{\"SuccessResponse\":{\"Head\":{\"RequestId\":\"feed-1\",\"RequestAction\":\"ProductCreate\"}}}",
                "{\"SuccessResponse\":{\"Body\":{\"FeedDetail\":{\"Feed\":\"feed-1\",\"Status\":\"Queued\",\"FeedErrors\":{\"Error\":{\"Message\":\"Bad price\"}}}}}}"))
            {
                var res = new ProductApi("u", "key1", CountryCodeEnum.ng).ProductCreate(new ProductCreateRequest
                {
                    Request = new ProductCreateRequest.Requests
                    {
                        Product = new[] { new ProductCreateRequest.Product { SellerSku = "S1", Price = 12.5, ProductData = new Dictionary<string, string> { ["Color"] = "Red" } } }
                    }
                });

                var create = server.Received(1);
                Assert.Equal(("POST", "/", "ProductCreate"), (create.Method, create.Path, create.Query["Action"]));
                Assert.Equal(Hmac("key1", SignedPart(create)), create.Query["Signature"]);
                // The posted body is XML whose root holds one Product element per product sent.
                var product = XDocument.Parse(create.Body).Root.Element("Product");
                Assert.Equal(("S1", "12.5", "Red"), (product.Element("SellerSku").Value, product.Element("Price").Value, product.Element("ProductData").Element("Color").Value));
                // Quantity was never set, so no element is written for it rather than an empty
                // one.
                Assert.Null(product.Element("Quantity"));

                var status = server.Received(2);
                Assert.Equal(("GET", "FeedStatus", "feed-1"), (status.Method, status.Query["Action"], status.Query["FeedID"]));
                Assert.Equal(("feed-1", "Queued"), (res.SuccessResponse.Body.FeedDetail.Feed, res.SuccessResponse.Body.FeedDetail.Status));
                // FeedErrors is read as a JSON token indexed by name, because here Error is a
                // single object rather than a list.
                Assert.Equal("Bad price", (string)res.SuccessResponse.Body.FeedDetail.FeedErrors["Error"]["Message"]);
            }
        }
    }
}
