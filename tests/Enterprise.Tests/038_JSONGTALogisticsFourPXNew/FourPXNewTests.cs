/*
 * Tests the 4PX open-platform plug-in against a local server on port 18038. Tracking and label
 * queries go to one router path, are told apart by the method query parameter and are signed with
 * MD5. The order type is also built with a receiver that has no country. Carrier deletes every
 * saved account for the company before saving one default, so the plug-in sees only that account.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Logistics;
using Xunit;
using LogisticsPlugins = JSON.GTA.LogisticsPlugins;

namespace Enterprise.Tests.FourPXNew
{
    // The 4PX open platform at FourPXNew:Host (port 18038), the plug-in created by the start's loader, with one
    // saved account whose access token is its AccountId.
    public class FourPXNewTests
    {
        /// <summary>
        /// Deleting first keeps accounts from earlier runs out, and the saved AccountId is later
        /// sent as access_token. Single throws unless the loader returns exactly one plug-in for
        /// the company.
        /// </summary>
        private static object Carrier()
        {
            foreach (var old in LogisticsClientHelper.GetAccounts(LogisticsCompany.FOUR_PX_NEW))
                LogisticsClientHelper.DeleteAccount(old.SeqId);
            LogisticsClientHelper.SaveLogistiAccountClient(new LogisticsAccount { LogistCompany = (int)LogisticsCompany.FOUR_PX_NEW, AccountId = "access-38", AccountPassword = "refresh-38", Extend1 = "shop", IsDefault = true });
            return LogisticsPlugins.Load(AppDomain.CurrentDomain.BaseDirectory, new List<string>())
                .Single(p => p.Company == LogisticsCompany.FOUR_PX_NEW).Make();
        }

        /// <summary>
        /// Returns the lower-case hex MD5 of the text's UTF-8 bytes, two digits per byte.
        /// </summary>
        private static string Md5(string text)
        {
            return string.Concat(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }

        [Fact]
        public void QueryLogisticsInfo_CallsTheSignedOrderQuery_AndReadsTheChannelAndTrackingNumbers()
        {
            var carrier = (ILogistics2)Carrier();
            // data is a JSON array encoded as a string inside the reply. Its first
            // consignment_info supplies logistics_channel_no, kept as TrackingNumber, and
            // 4px_tracking_no, kept as PostAccountId.
            using (var server = new LocalServer(18038, "{\"result\":\"1\",\"data\":\"[{\\\"consignment_info\\\":{\\\"logistics_channel_no\\\":\\\"LC0038\\\",\\\"4px_tracking_no\\\":\\\"4PX0038\\\"}}]\"}"))
            {
                var result = carrier.QueryLogisticsInfo(new LogisticsPackage { PackageCode = "P-38" }, ShopType.Lazada);

                var request = server.Received();
                Assert.Equal("/router/api/service", request.Path);
                // The package code is sent as serviceId in a JSON body.
                Assert.Equal("{\"serviceId\":\"P-38\"}", request.Body);
                Assert.Equal("ds.xms.order.get", request.Query["method"]);
                Assert.Equal("access-38", request.Query["access_token"]);
                // The signed text is each parameter name followed by its value, in name order
                // (app_key, format, method, timestamp, v) with no separators, then the body, then
                // the app secret. access_token and sign are left out.
                var signed = "app_key" + request.Query["app_key"] + "formatjsonmethodds.xms.order.gettimestamp" + request.Query["timestamp"] + "v1.0" + request.Body + "YOUR_APP_SECRET";
                Assert.Equal(Md5(signed), request.Query["sign"]);
                Assert.Equal("LC0038", result.TrackingNumber);
                Assert.Equal("4PX0038", result.PostAccountId);
            }
        }

        [Fact]
        public void GetPdfLabel_AsksForTheLabel_AndDownloadsItsAddress()
        {
            var carrier = (ILogistics5)Carrier();
            // The label reply's logistics_label points back at this same server, so the download
            // is answered with the bytes %PDF-.
            using (var server = new LocalServer(18038, request => request.Path == "/label.pdf"
                ? (200, "%PDF-")
                : (200, "{\"result\":\"1\",\"data\":{\"label_url_info\":{\"logistics_label\":\"http://127.0.0.1:18038/label.pdf\"}}}")))
            {
                var label = carrier.GetPdfLabel(new LogisticsPacket { PackageId = "P-38" }, ShopType.Lazada);

                // The request checked is the ds.xms.label.get call, not the download.
                var request = server.Received();
                Assert.Equal("ds.xms.label.get", request.Query["method"]);
                Assert.Contains("\"serviceId\":\"P-38\"", request.Body);
                // GetPdfLabel returns the downloaded bytes as they came.
                Assert.Equal("%PDF-", Encoding.ASCII.GetString(label));
            }
        }

        [Fact]
        public void Order_FromAReceiverWithNoCountry_Builds()
        {
            var order = new JSON.GTA.Logistics.FourPXNew.Order(new LogisticsOrder2 { Number = "SO-38", CurrentShop = new JSON.GTA.Entity.OnlineShop { ShopId = 3838 }, OldLogistics = new LogisticsResult2(null, null), Receiver = new JSON.GTA.Logistics.Receiver { Name = "Ann", City = "Paris" } });

            Assert.Equal("Paris", order.Receiver.City);
            // A missing Country comes out as an empty string, not null.
            Assert.Equal(string.Empty, order.Receiver.Country);
        }
    }
}
